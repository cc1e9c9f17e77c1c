/*
 * On 2D trigger contact, spawns a splash at the intruder's x on a fixed ground height, then
 * destroys the intruder.
 */
using UnityEngine;

public class Delete_Poop : MonoBehaviour
{
    public GameObject Poopsplash;
    private void OnTriggerEnter2D(Collider2D other)
    {
        Instantiate(Poopsplash, new Vector2(other.transform.position.x, -3.888f), Quaternion.identity);
        Destroy(other.gameObject);

    }
}
