/*
 * Presents one-time tutorial and promotion popups by loading prefabs from resource paths into
 * "Guide/GuideCanvas", and relays present and dismiss notices to subscribers. Start hooks three
 * GUIEventHandler events. Those handlers, and onBonusWordReveal, check a PlayerPrefs key, write it
 * and then show the matching popup. Each trigger therefore shows its guide at most once until the
 * key is removed. Invoke calls the Show methods by name, here and in the first guide view, so
 * renaming one breaks scheduling without a compile error.
 */
using UnityEngine;

public class GuideViewController : SingleInstance<GuideViewController>
{
	private const string useShuffleOrHintGuideViewPath = "GuideView/Prefabs/UseShuffleOrHintGuide";
	private const string rewardVideoViewPath = "GuideView/Prefabs/FreeCoinsRewardVideoPanel";
	private const string firstMeetStarWordViewPath = "GuideView/Prefabs/ChallengeWordFirstFoundGuide";
	private const string firstFoundBonusWordViewPath = "GuideView/Prefabs/BonusWordFirstFoundGuide";
	private const string PlayGuideView_1Path = "GuideView/Prefabs/FirstEnterGame";
	private const string PlayGuideView_2Path = "GuideView/Prefabs/FirstEnterGame_2";
	private const string FirstCompleteOneSeriesViewPath = "GuideView/Prefabs/FirstCompleteOneSeries";
	private const string RemoveAdViewPath = "GuideView/Prefabs/RemoveAdPanel";

	/// <summary>
	/// Cached by ShowRewardVideoPanel: the prefab is loaded on the first call, and later calls
	/// reactivate the same object.
	/// </summary>
	public GameObject rewardVideoPanel;

	public System.Action<string> onGuideViewPresent;
	public System.Action<string> onGuideViewDismiss;

	/// <summary>
	/// Lets guide views report their type string to listeners; nothing is raised when no handler is
	/// attached.
	/// </summary>
	public void GuideViewPresent(string type)
	{
		if (onGuideViewPresent != null)
			onGuideViewPresent(type);
	}

	public void GuideViewDismiss(string type)
	{
		if (onGuideViewDismiss != null)
			onGuideViewDismiss(type);
	}

	// -= MonoBehaviour life cycle =-

	void Awake()
	{
		SingleInstance<GuideViewController>.Instance = this;
	}

	void Start()
	{
		SingleInstance<GUIEventHandler>.Instance.onEnterPlayGameView += onEnterPlayGameView;
		SingleInstance<GUIEventHandler>.Instance.onInterstitialCompleted += onInterstitialCompleted;
		SingleInstance<GUIEventHandler>.Instance.onFinishSeriesAtChapterSelectPage += onFinishSeriesAtChapterSelectPage;
	}

	/// <summary>
	/// Removes only the first child of this transform, and does nothing when there are no children.
	/// </summary>
	public void DestroyGuideView()
	{
		if (transform.childCount > 0)
		{
			Destroy(transform.GetChild(0).gameObject);
		}
	}

	// -= present item =-

	public void ShowUseShuffleOrHintGuideView()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", useShuffleOrHintGuideViewPath);
	}

	public void ShowRewardVideoPanel()
	{
		if (rewardVideoPanel == null)
			rewardVideoPanel = GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", rewardVideoViewPath);
		else
			rewardVideoPanel.SetActive(true);
	}

	public void ShowFirstMeetStarWordView()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", firstMeetStarWordViewPath);
	}

	public void ShowFirstFoundBonusWordView()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", firstFoundBonusWordViewPath);
	}

	public void ShowPlayGuideView_1()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", PlayGuideView_1Path);
	}
	public void ShowPlayGuideView_2()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", PlayGuideView_2Path);
	}

	public void ShowFirstCompleteOneSeriesView()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", FirstCompleteOneSeriesViewPath);
	}

	public void ShowRemoveAdView()
	{
		GUI.View.GUIView.PresentPopoverViewFormPath("Guide/GuideCanvas", RemoveAdViewPath);
	}

	// -= event handler =-

	private void onEnterPlayGameView()
	{
		// Only the level whose order is 1 triggers this. The key is written when the guide is
		// scheduled, not when it appears, so it is recorded even if the 0.6-second delayed call
		// never runs.
		if (SingleInstance<GameInfoHolder>.Instance.currentLevel.order == 1)
		{
			if (PlayerPrefs.HasKey("First_Play_Level_1"))
				return;
			Invoke("ShowPlayGuideView_1", 0.6f);

			PlayerPrefs.SetInt("First_Play_Level_1", 1);
		}
	}

	private void onInterstitialCompleted()
	{
		if (PlayerPrefs.HasKey("First_Close_interstitial_ad"))
			return;

		PlayerPrefs.SetInt("First_Close_interstitial_ad", 1);
		// The flag is saved before the 0.2-second delay, so the remove-ad view is offered after
		// the first interstitial only.
		Invoke("ShowRemoveAdView", 0.2f);
	}

	public void onBonusWordReveal()
	{
		if (PlayerPrefs.HasKey("First_onBonusWordReveal"))
			return;

		PlayerPrefs.SetInt("First_onBonusWordReveal", 1);
		ShowFirstFoundBonusWordView();
	}

	public void onFinishSeriesAtChapterSelectPage()
	{
		if (PlayerPrefs.HasKey("first_FinishSeries_AtChapterSelectPage"))
			return;

		// if first come in game is after level 5 (ex:from an update) finish the flag make no sense
		if (SingleInstance<GameData>.Instance.UnlockLevel > 5)
		{
			PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);
			return;
		}

		// Reached only when UnlockLevel is 5 or less, for example 3. At 6 the earlier branch
		// writes the same key and returns without scheduling the view.
		PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);
		Invoke("ShowFirstCompleteOneSeriesView", 0.5f);
	}

	private void SetFinishSeriesAtChapterSelectPageFlag()
	{
		PlayerPrefs.SetInt("first_FinishSeries_AtChapterSelectPage", 1);
	}
}
