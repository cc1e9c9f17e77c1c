using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Change_scene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Four seconds of splash before the menu loads.
        StartCoroutine(Wait_for(4));
    }

    // wait the given number of seconds and then change scene
    IEnumerator Wait_for(int sec){
    	// WaitForSeconds counts scaled time, so a timeScale of 0 stalls the switch.
    	yield return new WaitForSeconds(sec);
    	// "Menu" must be in the build's scene list or loading fails.
    	SceneManager.LoadScene("Menu");       
    }
}
