/*
 * Debug panel shown only when GameConfig.TestMode is set; its public methods act on shared
 * singletons to grant coins, show an ad, unlock levels, cycle backgrounds, reveal a word, step
 * between levels, destroy selected objects and toggle an IAP test flag.
 */
using UnityEngine;

public class TestMode : MonoBehaviour {
    [SerializeField]
    private GameObject[] selection;
	// Use this for initialization
	void Awake () {
        if(GameConfig.TestMode){
            this.gameObject.SetActive(true);
        }else{
            this.gameObject.SetActive(false);
        }
    }
	
	public void Add100000Coin(){
        // Passes 500 to GetCoin, the same amount NextLevel gives.
        SingleInstance<GameData>.Instance.GetCoin(500f);
    }
    
    public void PlayInterisitalAD(){
        // The readiness check keeps showInterstitialAd from being called with no ad loaded.
        if(SingleInstance<AdManager>.Instance.isInterstitialADReady())
        {
            SingleInstance<AdManager>.Instance.showInterstitialAd();
        }
    }
    
    public void UnlockToLastLevel(){
        // Sets the unlock to the level count, e.g. 120 levels gives 120.
        SingleInstance<GameData>.Instance.UnlockLevel = SingleInstance<LevelData>.Instance.allLevelsData.Count;
    }
    
    public void ChangeBackground(){
        GameConfig.bgindex++;
        // Wraps the index, e.g. with MAX_BG_NUM 5, index 4 goes to 5 and then to 0.
        GameConfig.bgindex = GameConfig.bgindex%BackgroundControl.MAX_BG_NUM;
        GameData.TrySetIAPCount(1);
        AdController.TrySetDontShowADEveryAgain(true);
    }
    public void HintAWord(){
        SingleInstance<LetterGridLayout>.Instance.RandomRevealOneWord();
    }
    public void NextLevel(){
        // LastPlayingLevelOrder is 1-based: this guard stops at the last level, and the list index
        // is order-1, so order 3 loads allLevelsData[2].
        if(SingleInstance<GameData>.Instance.LastPlayingLevelOrder >= SingleInstance<LevelData>.Instance.allLevelsData.Count){
            return;
        }
        SingleInstance<GameData>.Instance.LastPlayingLevelOrder += 1;
        SingleInstance<GameInfoHolder>.Instance.currentLevel = SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder-1];
        SingleInstance<GameData>.Instance.GetCoin(500f);
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }
    
    public void PreviousLevel(){
        // Order 1 is the first level, so it goes no lower; no coins are granted here.
        if(SingleInstance<GameData>.Instance.LastPlayingLevelOrder <= 1){
            return;
        }
        SingleInstance<GameData>.Instance.LastPlayingLevelOrder -= 1;
        SingleInstance<GameInfoHolder>.Instance.currentLevel = SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder-1];
        ApplicationSceneManager.Instance.SwitchToPlayGameScene();
    }
    
    public void RemoveSelection(){
        foreach(GameObject go in selection){
            // Each object is destroyed after half a second.
            Destroy(go, 0.5f);
        }
    }
    
    public void TestIAP(){
        SingleInstance<GUIIAPHandler>.Instance.testIAP = !SingleInstance<GUIIAPHandler>.Instance.testIAP;
    }
}
