/*
 * Handles app-wide input and lifecycle events. The Android back key goes to the presented view or
 * to the current scene's state machine, and escape is locked briefly after each scene change.
 * Pausing and resuming drive local notifications and a pause interstitial. Other components
 * subscribe to the quit, pause and escape-lock events.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ApplicationController : SingleInstance<ApplicationController>
{
	public Action onApplicationQuitAction;
    public Action onApplicationPauseAction;

    public static bool AboutToQuit = false;

	public Action onDisableEscapeValueChanged;

	bool _disableEscape;
	public bool disableEscape
	{
		get { return _disableEscape; }
		set { 
			// The change event fires on every assignment, even when the value is unchanged.
			_disableEscape = value;
			if (onDisableEscapeValueChanged != null)
				onDisableEscapeValueChanged();
		}
	}

	GameObject shownView;
	bool didshow;

	void Awake()
	{
		Instance = this;
	}

	void Start ()
	{
		Input.multiTouchEnabled = false;
		ApplicationSceneManager.Instance.onPresentingSceneChange += onPresentingSceneChangeAction;
	}

	void onPresentingSceneChangeAction(SceneType scrScene ,SceneType dstScene)
	{
		// Cancelling first restarts the 0.7-second lock on each scene change, so rapid changes
		// keep escape blocked until 0.7 seconds after the last one.
		CancelInvoke ("EnableEscape");
		disableEscape = true;
		Invoke ("EnableEscape", 0.7f);
    }

    void Update()
    {
		if (disableEscape)
		{
			return;
		}

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			// An open popup view takes the back key first; the key reaches the scene only when no
			// view was hidden.
			if (SingleInstance<UIViewController>.Instance.TryHidePresendingView())
			{
				return;
			}

			// Back is ignored after a level completes. Otherwise it is cast to IBack and passed to
			// the current state machine; every state machine class here implements IBack.
			if (ApplicationSceneManager.Instance.isLevelCompleted)
			{
				return;
			}

			((IBack)ApplicationSceneManager.Instance.PresentingSceneFSM).OnBackBtnTap();
		}
    }

	void EnableEscape()
	{
		disableEscape = false;
	}

    void ShowQuitAlertView()
    {
    }

    void Close()
    {
        Debug.LogError("(CLOSE)");
        Application.Quit();
    }

    void Cancel()
    {
        Time.timeScale = 1;
        didshow = false;
    }

	void OnDestroy()
	{
		if (onApplicationQuitAction != null) 
		{
			onApplicationQuitAction();
		}
	}

	public bool applicationPauseByAd = false;
	/// <summary>
	/// Counts the resumes handled so far; the first resume never shows the pause ad.
	/// </summary>
	int pauseCnt = 0;
    void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus) {
            
            if (onApplicationPauseAction != null)
            {
                onApplicationPauseAction();
            }
			if (SingleInstance<GameConfig>.Instance.Ready) {
				AccessAndroidNotification.Instance.SendNotice ();
			}
		} else {
			AccessAndroidNotification.Instance.CancelNotification ();

			// A resume caused by an ad clears the flag and skips the pause ad, so each time the
			// flag is set it suppresses exactly one pause ad.
			if (!applicationPauseByAd) {
                Debug.Log("PauseAd:false");
                Debug.Log("PauseAd:" + this.pauseCnt);
				if (this.pauseCnt > 0) 
				{
					SingleInstance<AdController>.Instance.TryShowPauseAD ();
				}
			}
			else
            {
                Debug.Log("PauseAd:true");
                applicationPauseByAd = false;
			}
			this.pauseCnt++;
			SingleInstance<AdController>.Instance.ResetBannerPosition ();
		}
	}

    void OnApplicationQuit()
    {
        AboutToQuit = true;
    }
}
