/*
 * Button handler that loads the scene named test_Scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Press_Start : MonoBehaviour {

    public void click()
    {
        SceneManager.LoadScene("test_Scene");
    }
}
