/*
 * Waits for each add-word animation to finish and, when MatchedWordHandler reports the level
 * complete, raises LevelCompleted and switches to the complete scene half a second later.
 */
using UnityEngine;

public class GameController : SingleInstance<GameController> {
	void Awake()
    {
        SingleInstance<GameController>.Instance = this;
    }

    // Use this for initialization
    void Start () {
        SingleInstance<GameEventController>.Instance.afterAddWordAnimation += checkCompletedWord;
    }

    public void checkCompletedWord()
    {
        if(SingleInstance<MatchedWordHandler>.Instance.levelCompleted)
        {
            SingleInstance<GameEventController>.Instance.LevelCompleted();
            ApplicationSceneManager.Instance.Invoke("SwitchToCompleteGameScene", 0.5f);
        }  
    }
}
