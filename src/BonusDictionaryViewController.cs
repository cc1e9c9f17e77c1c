/*
 * Popup that lists the player's discovered bonus words. Enabling it restarts the show animation,
 * fades the shadow to 0.7 alpha over 0.5 s, rebuilds one BonusDictionaryItem per word and pushes
 * itself onto UIViewController's presenting stack. CloseView plays the hide animation and, once
 * the 0.3 s shadow fade ends, pops itself and deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class BonusDictionaryViewController : MonoBehaviour, IPopupView
{
    [SerializeField]
    private Image backgroundShadow;
    [SerializeField]
    private Transform wordItemTransform;
    [SerializeField]
    private GameObject itemPrefab;

    [SerializeField]
    private GameObject showAnimationObj;
    [SerializeField]
    private GameObject hideAnimationObj;
    [SerializeField]
    private GameObject detailObject;

    void OnEnable() {
        // Turning both animation objects off before turning the show object on makes its animation
        // start over on every opening.
        showAnimationObj.SetActive(false);
        hideAnimationObj.SetActive(false);
        showAnimationObj.SetActive(true);
        backgroundShadow.DOFade(0.7f, 0.5f);
        layoutBonusWord();
        SingleInstance<UIViewController>.Instance.PushViewToPresendingStack(gameObject);
    }

    void OnDisable()
    {
        showAnimationObj.SetActive(false);
        hideAnimationObj.SetActive(false);
    }


    void layoutBonusWord()
    {
        // Rows from an earlier opening are destroyed first, so the list is rebuilt without
        // duplicates.
        foreach (Transform oldItem in wordItemTransform)
        {
            Destroy(oldItem.gameObject);
        }
        for (int i = 0; i < SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord.Count; i++)
        {
            GameObject wordObj = GameObject.Instantiate(itemPrefab);
            wordObj.transform.SetParent(wordItemTransform, false);
            wordObj.transform.localScale = Vector3.one;
            BonusDictionaryItem item = wordObj.GetComponent<BonusDictionaryItem>();
            // vc is set before SetWord so the row can report taps back to this controller.
            item.vc = this;
            item.SetWord(SingleInstance<WordDictionary>.Instance.playerDiscoveredBonusWord[i]);
        }
    }
    public void CloseView()
    {
        showAnimationObj.SetActive(false);
        hideAnimationObj.SetActive(false);
        hideAnimationObj.SetActive(true);
        backgroundShadow.DOFade(0, 0.3f).OnComplete(() =>
        {
            SingleInstance<UIViewController>.Instance.PopPresendingViewMatchGameObject(gameObject);
            gameObject.SetActive(false);
        }
        );
    }

    public void CheckDetailForWord(string word)
    {
    }
}
