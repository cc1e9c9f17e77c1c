using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;

//飛行單子及其動畫
public class FlyBonusWordController : SingleInstance<FlyBonusWordController>
{
    [SerializeField]
    Text bonusWordText;

    [SerializeField]
    RectTransform bonusWordRect;

    //序列每個定點的延遲時間(目前設定為 0.025s)
    float eachDuration = 0.025f;

    void Awake()
    {
        Instance = this;
    }
    
    //發現新單字時執行飛行、從flyText -> Bonus Text -> wordText
    //Add word effect
    public void OnFoundNewBonusWord(string word, Transform target, Action callback)
    {
        // Paired with the OnWordStopFlying call scheduled below.
        ApplicationSceneManager.Instance.OnWordFlying();
        bonusWordText.text = word.ToUpper();

        Vector3[] path = new Vector3[3];
        //路徑起始點
        path[0] = bonusWordRect.transform.position;
        //路徑終點
        path[2] = target.position;

        //控制點, 兩點中間偏上
        path[1] = new Vector3(
            (Mathf.Min(path[0].x, path[2].x) + (path[0].x + path[2].x)/2)/2,
            (Mathf.Max(path[0].y, path[2].y) + (path[0].y + path[2].y)/2)/2,
            0
        );

        //return segemented path with path order 8 (increasing value would get more fluent, decreasing it get more straight)
        //Return a list of vector3 path(-> cut B_path with path_order+1 vector3 point(new vector when time goes)
        Vector3[] bonusPath = GUIBezierPathTool.bezierPathForPoints(path, 8);

        //緩衝某些因應外因失敗時備案, 保證會飛到終點
        ApplicationSceneManager.Instance.Invoke("OnWordStopFlying", eachDuration * bonusPath.Length);

        Sequence aseq = DOTween.Sequence();

        //Scale animation for target
        //If I add animation for "target", please pay attention for "target" re-scaling
        bonusWordRect.localScale = Vector3.one * 1.25f;
        // Shrinks from 1.25 to 0.75 over the flight minus the 0.15 s delay, so both end together;
        // the scale then snaps back for the next word.
        bonusWordRect.DOScale(Vector3.one * 0.75f, bonusPath.Length * eachDuration - 0.15f).SetDelay(0.15f).OnComplete(()=> {
            bonusWordRect.localScale = Vector3.one * 1.25f;
        });

        //沿着路徑moving words
        for (int i = 0; i < bonusPath.Length; i++)
        {
            aseq.Append(bonusWordRect.transform.DOMove(bonusPath[i], eachDuration));
        }
        aseq.AppendCallback(() => {
            if (callback != null) {
                callback();
            }

            bonusWordText.text = string.Empty;
            // Returns the label to its start so the next word flies from the same point.
            bonusWordRect.anchoredPosition = Vector2.zero;
        });
        aseq.Play();
    }
}
