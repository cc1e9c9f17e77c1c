/*
 * Knight's sword trigger: a Skeleton entering it takes damAttack only while the knight is alive
 * and its base animator layer is in the Attack state; leaving calls ExitAttack.
 */
using UnityEngine;

public class SwordKnightAttack : MonoBehaviour {
    private GameObject knight;
    public float damAttack = 20;
    // Use this for initialization
    void Start () {
        // Found once by tag, so a Knight-tagged object must exist when Start runs.
        knight = GameObject.FindGameObjectWithTag("Knight");
    }

    void OnTriggerEnter(Collider col) {
        if (col.tag == "Skeleton" && knight.GetComponent<KnightController>().GetIsAllive()) {
            if (knight.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack")) {
                col.gameObject.GetComponent<SkeletonController>().BeAttack(damAttack);
            }
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.tag == "Skeleton") {
            col.gameObject.GetComponent<SkeletonController>().ExitAttack();
        }

    }
}
