/*
 * Flies the letters of an answered word from a row of text containers into their grid cells.
 * AnimationWordToCell fills one container per cell and tweens each to its cell's view with a small
 * stagger. As each letter lands it fills the cell. When the last one lands, it hides the
 * containers, runs the optional completion, and tells the scene manager and GameEventController
 * that the flight is over.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

//回答擊中時產生的字母(隸屬於FlyWordController環境), 也是飛行中動畫產生的effect
public class FlyWordController : SingleInstance<FlyWordController> {
    [SerializeField]
    GameObject[] wordContainers;

    [SerializeField]
    Text[] wordText;

    [SerializeField]
    RectTransform[] wordTextRect;

    [SerializeField]
    GridLayoutGroup LayoutGroup;

    void Awake() {
        Instance = this;
    }

    void OnEnable() {
        // Containers are hidden whenever this object is enabled or disabled.
        DisableAllWordContainers();
    }

    void OnDisable() {
        DisableAllWordContainers();
    }

    //把單字陣列的物件都關閉
    void DisableAllWordContainers() {
        foreach (GameObject container in wordContainers) {
            container.SetActive(false);
        }
    }

    //飛字動畫時調用的函數(單字透過cellList決定起始點)EX :
    //第一顆於cellList[0], 第二顆於cellList[1], 最後一顆於cellList[cellList.Count - 1]
    public void AnimationWordToCell(List<GameLetterGridCell> cellList, System.Action completion = null) {
        ResetWordText();
        ApplicationSceneManager.Instance.OnWordFlying();

        // Container i carries letter i, so the cell list must be no longer than the container,
        // text and rect arrays.
        for (int i = 0; i < cellList.Count; ++i) {
            //對每個cell都需要Set UP View
            wordContainers[i].SetActive(true);
            wordText[i].text = cellList[i].Letter.ToUpper();
        }

        // Toggling the layout group off and on marks it for a rebuild so the newly shown
        // containers get laid out.
        LayoutGroup.enabled = false;
        LayoutGroup.enabled = true;

        int cnt = cellList.Count;
        for (int i = 0; i < cellList.Count; ++i) {
            //變數時間差(因為funcions體或onComplete return function)
            int closure_i = i;
            // Letter i waits 0.03·i s and then flies for 0.4 s, so four letters land at 0.4, 0.43,
            // 0.46 and 0.49 s.
            GameLetterGridCell cell = cellList[i];

            //飛字動畫時先調取tile用的原物件, 第二參數時間延遲(依照陣列index做y軸變化) 所以飛行動畫時間相加
            //第二個參數是OnComplete時要必執行的step.
            wordTextRect[i].DOMove(cellList[i].View.position, 0.4f).SetDelay(i * 0.03f).OnComplete(() => {
                //Set up cell/ text animator
                cell.SetViewToFillLetter();
                wordTextRect[closure_i].anchoredPosition = Vector2.zero;
                wordText[closure_i].text = string.Empty;

                // After the increment, only the last index equals cnt. It has the largest delay,
                // so cleanup runs once all letters have landed. An empty list starts no tween, so
                // this never runs.
                if (++closure_i == cnt) {
                    DisableAllWordContainers();

                    if (completion != null) {
                        completion();
                    }

                    ApplicationSceneManager.Instance.OnWordStopFlying();
                    SingleInstance<GameEventController>.Instance.OnAddWordAnimationComplete(0.5f);
                }
            });
        }
    }

    //清空wordText file
    void ResetWordText() {
        foreach (GameObject obj in wordContainers) {
            obj.SetActive(false);
        }

        foreach (Text text in wordText) {
            text.text = string.Empty;
        }

        foreach (RectTransform rt in wordTextRect) {
            rt.anchoredPosition = Vector2.zero;
        }
    }
}
