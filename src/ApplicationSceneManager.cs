/*
 * Owns the current scene state machine and switches between the home, chapter select, level
 * select, gameplay and level-complete scenes. Each state machine is created lazily and paired with
 * its scene object in SceneObjects. Assigning PresentingSceneFSM performs the transition: it
 * activates the target scene object, lets the old machine leave to the new one, and raises
 * onPresentingSceneChange, which ApplicationController uses to lock the back key. Transitions are
 * refused while a word animation runs or within 0.6 seconds of the previous change.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class ApplicationSceneManager : MonoBehaviour
{
	public GameObject BackgroundCanvas;
	/// <summary>
	/// Indexed by (int)SceneType, so the array order must match the enum.
	/// </summary>
	[SerializeField]
	GameObject[] SceneObjects;

	public static ApplicationSceneManager Instance;

	public Action<SceneType, SceneType> onPresentingSceneChange;

	/// <summary>
	/// Static; only SwitchToPlayGameScene sets it to true, and every other switch clears it.
	/// </summary>
	public static bool inGameFlag = false;

    UISceneStateMachine _currentFSM;
    
    public UISceneStateMachine PresentingSceneFSM
	{
		get{return _currentFSM;} 
		private set{
			UISceneStateMachine lastFSM = null;
			if (_currentFSM != null)
			{
				lastFSM = _currentFSM;	
			}

			// Assigning the current machine again re-enters it from null so its view appears
			// again, and raises no change event.
			if (lastFSM == value) 
			{
				Debug.LogError("what the fuck??");
				_currentFSM.EnterFrom(null);
				return;
			}
			
			// While a word is flying or a change is in progress, the new machine is dropped
			// without any callback.
			if (this.isWordFlying) 
			{
				return;
			}

			if (isChangingScene)
			{
				return;
			}

			// Starts the 0.6-second change lock before the swap, so assignments made during the
			// transition are ignored.
			OnSceneChanging();
			_currentFSM = value;
			if (lastFSM != null) 
			{
				if (_currentFSM.type != SceneType.IAP || _currentFSM.type != SceneType.Undefined) //if it's not IAP scene, active current scene
				{
					SceneObjects[(int)_currentFSM.type].SetActive(true);
				}
				// LeaveTo hides the old view and enters the new machine, so the change event fires
				// after the new view has been asked to appear.
				lastFSM.LeaveTo(_currentFSM);
				PresentingSceneChangeAction(lastFSM.type, _currentFSM.type);
				lastFSM = null;
			} 
			else 
			{
				// The first assignment has no previous machine, so the event reports Undefined as
				// the source.
				_currentFSM.EnterFrom(null);
				PresentingSceneChangeAction(SceneType.Undefined, _currentFSM.type);
			}
		} 
	}

    bool isWordFlying = false;
    public bool isLevelCompleted = false;
	public bool isChangingScene = false;

	[SerializeField]
	CanvasGroup backgroundCanvasGroup;

	public void OnWordFlying()
	{
		this.isWordFlying = true;
	}

	public void OnWordStopFlying()
	{
		this.isWordFlying =  false;
	}

	public void OnLevelCompleted()
	{
        this.isLevelCompleted = true;
	}
    
	public void IsLevelCompletedSetToFalse()
	{
        this.isLevelCompleted = false;
	}

	void OnSceneChanging()
	{
		this.isChangingScene = true;
		this.Invoke ("ResetIsChangingScene", 0.6f);
	}

	void ResetIsChangingScene()
	{
		this.isChangingScene = false;
	}

	void PresentingSceneChangeAction(SceneType scrScene, SceneType dstScene)
	{
		if (onPresentingSceneChange != null) 
		{
			onPresentingSceneChange(scrScene, dstScene);
		}
	}

    HomeStateMachine _home;
	public  HomeStateMachine HomeFSM
	{
		get{
			if (_home == null) 
			{
				// If the constructor found no view-controller instance yet, the scene object is
				// activated and the instance is read again; the other lazy getters below follow
				// the same pattern.
				_home = new HomeStateMachine();
				if (_home.viewController == null) 
				{
					SceneObjects[(int)_home.type].SetActive(true); //only in awake first time
					_home.viewController = SingleInstance<HomeViewController>.Instance;
				}
			}
			return _home;
		}
	}


	PlayStateMachine _play;
	public PlayStateMachine PlayFSM
	{
		get{
			if (_play == null) 
			{
				_play = new PlayStateMachine();
				if (_play.viewController == null) 
				{
					SceneObjects[(int)_play.type].SetActive(true); //only in awake first time
					_play.viewController = SingleInstance<PlayGameViewController>.Instance;
				}
			}
			return _play;
		}
	}
	
	CompleteGameStateMachine _completeGame;
	public CompleteGameStateMachine CompleteGameFSM
	{
		get{
			if (_completeGame == null) 
			{
				_completeGame = new CompleteGameStateMachine();
				if (_completeGame.viewController == null) 
				{
					SceneObjects[(int)_completeGame.type].SetActive(true); //only in awake first time
					_completeGame.viewController = SingleInstance<CompleteLevelViewController>.Instance;
				}
			}
			return _completeGame;
		}
	}
	
	ChapterStateMachine _chapter;
	public ChapterStateMachine ChapterFSM
	{
		get{
			if (_chapter == null) 
			{
				_chapter = new ChapterStateMachine();
				if (_chapter.viewController == null) 
				{
					SceneObjects[(int)_chapter.type].SetActive(true); //only in awake first time
					_chapter.viewController = SelectChapterViewController.Instance;
				}
			}
			return _chapter;
		}
	}

	LevelStateMachine _level;
	public LevelStateMachine LevelFSM
	{
		get{
			if (_level == null) 
			{
				_level = new LevelStateMachine();
				if (_level.viewController == null) 
				{
					SceneObjects[(int)_level.type].SetActive(true); //only in awake first time
					_level.viewController = SelectLevelViewController.Instance;
				}
			}
			return _level;
		}
	}
	
	IAPStateMachine _iap;
	public IAPStateMachine IapFSM
	{
		get{
			if (_iap == null) 
			{
				// The IAP machine gets no view controller and no scene object activation.
				_iap = new IAPStateMachine();
			}
			return _iap;
		}
	}
	void Awake()
	{
		Instance = this;
		// Keeps the manager alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	} 
    
    void Start()
    {
        // Home is the first scene presented.
        SwitchToHomeScene();
    }

    public void SwitchToPlayGameScene()
	{
        // Falls back to home near the end of the level list. With 100 levels, order 98 gives 100
        // >= 100 and returns home, while order 97 gives 99 and proceeds.
        if(SingleInstance<GameData>.Instance.LastPlayingLevelOrder + 2 >= SingleInstance<LevelData>.Instance.allLevelsData.Count)
        {
            SwitchToHomeScene();
            return;
        }
		PresentingSceneFSM = PlayFSM;
		inGameFlag = true;

		// The coin-animation references are looked up by tag only while unset; if no tagged object
		// exists, the lookup line throws.
		if (SingleInstance<PlayerCoinManager>.Instance.coinGeneratePlace == null) {
			SingleInstance<PlayerCoinManager>.Instance.coinGeneratePlace = GameObject.FindGameObjectWithTag ("CoinGenerationPlace").transform as RectTransform;
		}
		if (SingleInstance<PlayerCoinManager>.Instance.playViewPlace == null) {
			SingleInstance<PlayerCoinManager>.Instance.playViewPlace = GameObject.FindGameObjectWithTag ("PlayView").transform as RectTransform;
		}
		if (SingleInstance<PlayerCoinManager>.Instance.coinTarget == null) {
			SingleInstance<PlayerCoinManager>.Instance.coinTarget = GameObject.FindGameObjectWithTag ("CoinTarget").transform;
		}
		if (SingleInstance<PlayerCoinManager>.Instance.coinPrefab == null) {
			SingleInstance<PlayerCoinManager>.Instance.coinPrefab = Resources.Load ("CompleteLevel/Prefabs/coinPrefab");
		}

        if (SingleInstance<FacebookModel>.Instance != null)
        {
            SingleInstance<FacebookModel>.Instance.SynchronizeData();
        }
    }

	public void SwitchToCompleteGameScene()
	{
		PresentingSceneFSM = CompleteGameFSM;
		inGameFlag = false;
		SingleInstance<SoundManager>.Instance.PlayAudioEffect("gamewin", false);
		SingleInstance<AdManager>.Instance.hideVideoBtn ();
	}

    public void SwitchToSelectChapterScene()
    {
		PresentingSceneFSM = ChapterFSM;
		inGameFlag = false;
		SingleInstance<AdManager>.Instance.hideVideoBtn ();
    }

    public void SwitchToSelectLevelScene()
    {
		PresentingSceneFSM = LevelFSM;
		inGameFlag = false;
		SingleInstance<AdManager>.Instance.hideVideoBtn ();
    }

    public void SwitchToHomeScene()
	{
		PresentingSceneFSM = HomeFSM;
		inGameFlag = false;
		SingleInstance<AdManager>.Instance.hideVideoBtn ();
    }

    public void HideBackgroundCanvas()
	{
	}
	
	public void ShowBackgroundCanvas()
	{
		// Only an inactive canvas is activated and faded to full opacity over 0.5 seconds; an
		// active one is left as it is.
		if (!BackgroundCanvas.activeSelf) 
		{
			BackgroundCanvas.SetActive(true);
			backgroundCanvasGroup.DOFade(1f, 0.5f);
		}
	}
}
