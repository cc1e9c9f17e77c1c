using UnityEngine;
using UnityEngine.UI;
public class End_Score : MonoBehaviour
{
    public static End_Score end;

    // Start is called before the first frame update
    void Start()
    {
        end = this;
        // Needs Score_keeper.Score_keep set and a Text on this object; reads once.
        this.gameObject.GetComponent<Text>().text = "Score: " + Score_keeper.Score_keep.Score + "\nHiScore: " + Score_keeper.Score_keep.HiScore;
    }
}
