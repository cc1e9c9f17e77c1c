/*
 * One row of the bonus word list: SetWord stores and shows a word, and checkDetail hands that
 * stored word back to the controller in vc.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class BonusDictionaryItem : MonoBehaviour {

    [SerializeField]
    Text WordText;
    [SerializeField]
    string Word;

    public BonusDictionaryViewController vc;

    public void SetWord(string str)
    {
        Word = str;
        WordText.text = str;
    }

    public void checkDetail()
    {
        vc.CheckDetailForWord(Word);
    }
}
