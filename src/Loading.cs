/*
 * Runs the startup loading screen. Start sets the background, counts a game open, starts the
 * config fetch and begins a self-rescheduling progress loop. Each 0.1-second step adds a fixed
 * amount to the fill. Once completeflag reaches 2 and initflag reaches 1, loadToHome tweens to
 * full and loads the main scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Loading:MonoBehaviour {
	[SerializeField]
	private Image loadingprocess;
	[SerializeField]
	private GameObject canvas;
	[SerializeField]
	private Image bgimg;
	/// <summary>
	/// The static counters outlive this component. initflag is raised by GameConfig's
	/// init-completed callback, which is registered before the fetch starts, so a completion raised
	/// during that call is still counted.
	/// </summary>
	public static float currentprogress=0;
	public static int completeflag=0;
	public static int initflag = 0;
	void Start(){

		bgimg.color = Color.white;
		string path = string.Format("bg/bgi{0}",BackgroundControl.bgIdxByLevel(PlayerPrefs.GetInt(GameData.lastPlayingLevelOrderKey,1)));
		bgimg.sprite = Resources.Load<Sprite>(path);

		var s = SingleInstance<GameConfig>.Instance;
		s.onInitCompleted +=
			() => initflag++;
		GameData.AddGameOpenCount();
		SingleInstance<GameConfig>.Instance.TryFetchConfigFileWithInit();

		Invoke("showProgress",0.1f);
	}
	void showProgress(){
		// Each step adds about 0.0167, so 30 steps reach a fill of about 0.5. The loop stops only
		// when both flags meet their thresholds.
		currentprogress +=0.016666668f;

		loadingprocess.DOFillAmount (currentprogress, 0.1f).OnComplete (() => {
			if(completeflag < 2 || initflag < 1){
				Invoke("showProgress",0.1f);
			}else{
				loadToHome();
			}
		});
	}

	void loadToHome(){
		// Worked example from progress 0.4: the bar tweens to a random value between 0.4 and 1
		// over 0.5 seconds. After a further random delay of 0 to 0.5 seconds, it tweens to 1, and
		// then the scene loads.
		float targetpro = Random.Range (currentprogress,1.0f);
		float randomDelay = Random.Range (0,0.5f);

		loadingprocess.DOFillAmount (targetpro, 0.5f).OnComplete (() => {
			loadingprocess.DOFillAmount (1,0.5f).SetDelay(randomDelay).OnComplete (() => {
				UnityEngine.SceneManagement.SceneManager.LoadScene("Scene/main");
			});
		});
	}

	void ondownload(float progress)
	{
		this.loadingprocess .fillAmount= progress;
	}

	void loadToHomeDelay(){
		ApplicationSceneManager.Instance.SwitchToHomeScene ();
		Destroy (canvas);
	}

}
