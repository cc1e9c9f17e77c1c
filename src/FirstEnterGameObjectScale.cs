/*
 * Empty component: Start does nothing, so attaching it has no effect.
 */
using UnityEngine;
using DG.Tweening;

public class FirstEnterGameObjectScale : MonoBehaviour
{
    void Start()
    {
    }
}
