/*
 * Shrinks this button to zero scale over 0.15 s when the home view raises onViewWillDisAppear,
 * subscribed in Start.
 */
using UnityEngine;
using DG.Tweening;


public class StarBtn : MonoBehaviour {

    RectTransform rt;
	// Use this for initialization
	void Start () {
        rt = GetComponent<RectTransform>();
        SingleInstance<HomeViewController>.Instance.onViewWillDisAppear += onViewDisappear;
    }
	void onViewDisappear()
    {
        rt.DOScale(Vector3.zero, 0.15f);
    }
}
