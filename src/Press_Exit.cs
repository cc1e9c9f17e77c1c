/*
 * Button handler that quits the application through Application.Quit.
 */
using UnityEngine;

public class Press_Exit : MonoBehaviour {


    public void quit()
    {
        Application.Quit();
    }
}
