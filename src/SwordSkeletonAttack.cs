/*
 * Skeleton's sword trigger, mirroring the knight's: a Knight entering takes damAttack while this
 * skeleton lives and attacks.
 */
using UnityEngine;

public class SwordSkeletonAttack : MonoBehaviour {
    /// <summary>
    /// Assigned in the Inspector, so each sword refers to its own skeleton.
    /// </summary>
    public GameObject skeleton;
    public float damAttack = 10;
    void OnTriggerEnter(Collider col) {
        if (col.tag == "Knight" && skeleton.GetComponent<SkeletonController>().GetIsAllive()) {

            // Enter fires once per contact, so contact begun outside Attack never deals damage.
            if (skeleton.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Attack")) {
                col.gameObject.GetComponent<KnightController>().BeAttack(damAttack);
            }
        }
    }

    void OnTriggerExit(Collider col) {
        if (col.tag == "Knight") {
            col.gameObject.GetComponent<KnightController>().ExitAttack();
        }
    }
}
