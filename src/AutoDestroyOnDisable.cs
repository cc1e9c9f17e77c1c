/*
 * Destroys its GameObject whenever this component is disabled, so deactivation is permanent.
 */
using UnityEngine;

public class AutoDestroyOnDisable : MonoBehaviour 
{
    void OnDisable()
    {
        Destroy(gameObject);
    }
}
