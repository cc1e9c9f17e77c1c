/*
 * On every enable, asks the shared WordDictionary to FetchLastRecordBonusWord.
 */
using UnityEngine;

public class AccessWordDictionary : MonoBehaviour {

    void OnEnable()
    {
        SingleInstance<WordDictionary>.Instance.FetchLastRecordBonusWord();
    }
}
