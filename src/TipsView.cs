/*
 * Removes the tips popup when the player confirms it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipsView: MonoBehaviour
{
    public void GotIt(){
        Destroy(gameObject);
    }
}
