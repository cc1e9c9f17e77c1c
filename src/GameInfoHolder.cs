/*
 * Holds the level being played and keeps the saved playing-level order in step with it. Start
 * loads the saved level. When a level is completed, saveCompletedLevelInfo snapshots it and
 * advances the saved order, and GoToNextLevel then resets progress and loads the level at that
 * advanced order.
 */
using UnityEngine;

public class GameInfoHolder : SingleInstance<GameInfoHolder> {

    public System.Action onUnlockNewSeries;
    public System.Action onUnlockNewChapter;
	
    private WordLevel _currentLevel;
	
    public WordLevel completedLevel = null;
    public int lastUnlockLevel;

    public string lastSeriesName = null;
    public string lastChapterName = null;

    public System.Action onCurrentLevelChange;

    public void UnlockNewSeries()
    {
        if (this.onUnlockNewSeries != null)
            this.onUnlockNewSeries();
    }

    public void UnlockNewChapter()
    {
        if (this.onUnlockNewChapter != null)
            this.onUnlockNewChapter();
    }

	public WordLevel currentLevel{
		get{
			return this._currentLevel;
		}
		set{
			// The first assignment, and any with the same order, only store the reference.
			// Switching to a different order saves that order, clears matched and bonus words and
			// raises onCurrentLevelChange. value must be non-null once a level is set, since its
			// order is read.
			if(_currentLevel != null && _currentLevel.order != value.order){
				//save current playing level
				SingleInstance<GameData>.Instance.LastPlayingLevelOrder = value.order;
				//reset matchword and dictionaryWord;
				SingleInstance<GameData>.Instance.ResetMatchedWord();
				SingleInstance<GameData>.Instance.ResetDictionaryBonus();
                if (this.onCurrentLevelChange != null)
                    this.onCurrentLevelChange();
			}

			this._currentLevel = value;
		}
	}

	void Awake(){
		
		SingleInstance<GameInfoHolder>.Instance = this;

		
	}


	
	// Use this for initialization
	void Start () {
	
		RestorePlayingLevel();
		
	}
	
	/// <summary>
	/// LastPlayingLevelOrder is 1-based: order 3 loads allLevelsData[2]. When the order is past
	/// the list count the current level is left unchanged.
	/// </summary>
	void RestorePlayingLevel(){
		if(SingleInstance<GameData>.Instance.LastPlayingLevelOrder > SingleInstance<LevelData>.Instance.allLevelsData.Count){
			return;
		}

		currentLevel = SingleInstance<LevelData>.Instance.allLevelsData[SingleInstance<GameData>.Instance.LastPlayingLevelOrder - 1];
	}
	
	public void saveCompletedLevelInfo(){
		
		this.completedLevel = currentLevel;
        this.lastUnlockLevel = SingleInstance<GameData>.Instance.UnlockLevel;



		// Example: finishing order 3 stores 4, so the next RestorePlayingLevel loads
		// allLevelsData[3].
		SingleInstance<GameData>.Instance.LastPlayingLevelOrder++;
	}
	
	public void GoToNextLevel(){
		
		SingleInstance<GameEventController>.Instance.BeforeGoToNextLevel();
		
		RestorePlayingLevel();

	}

	public void GoToChapterSelectAction()
	{
		SingleInstance<GUIEventHandler>.Instance.FinishSeriesAtChapterSelectPage();
	}
	
	

}
