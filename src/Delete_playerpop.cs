/*
 * Destroys any object whose collider enters this object's 2D trigger.
 */
using UnityEngine;

public class Delete_playerpop : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
