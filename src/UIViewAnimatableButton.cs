/*
 * Replays a button's enter or leave animation by reactivating every object in the matching array;
 * didEnter records which of the two ran last.
 */
using UnityEngine;


public class UIViewAnimatableButton : MonoBehaviour
{
    [Header("按钮进场动画控制对象")]
    [SerializeField]
    GameObject[] EnterAnimationControlObject;

    [Header("按钮离场动画控制对象")]
    [SerializeField]
    GameObject[] EvacuateAnimationControlObject;

    public bool didEnter = false;
    public void Enter()
    {
        foreach (GameObject showTarget in EnterAnimationControlObject)
        {
            // Turning an active object off first makes the following SetActive(true) a real
            // activation.
            if (showTarget.activeSelf)
            {
                showTarget.SetActive(false);
            }
            showTarget.SetActive(true);
        }
        didEnter = true;
    }

    public void Evacuate()
    {
        foreach (GameObject showTarget in EvacuateAnimationControlObject)
        {
            if (showTarget.activeSelf)
            {
                showTarget.SetActive(false);
            }
            showTarget.SetActive(true);
        }
        didEnter = false;
    }
}
