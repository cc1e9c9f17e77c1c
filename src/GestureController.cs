/*
 * Turns primary mouse or touch input into anchor-point events on GameEventController while
 * gestures are enabled. A press adds an anchor, each held frame moves the last anchor, and a
 * release raises FingerLeftScreen; positions are local to targetRect as seen through cam. The
 * disable flag is set by popups, guide views, level completion, view disappearance and
 * DisableButtonFor, and cleared by popup and guide dismissal, the timed re-enable and OnEnable.
 */
using UnityEngine;

public class GestureController : SingleInstance<GestureController> {

	public Camera cam;							//the camera
	public RectTransform targetRect;

	public bool Pressed { get{return _pressed; } set { _pressed = value;} }

	/// <summary>
	/// Serialized so the pressed state shows in the Inspector; OnDisable resets it so a release
	/// missed while disabled does not leave it set.
	/// </summary>
	[SerializeField()]
	private bool _pressed;
	private bool _dg; //diable gesture;
	
	void Awake(){
		SingleInstance<GestureController>.Instance = this;
	}

	bool disableGesture
    {
		get { return _dg; }
		set { _dg = value; }
	}

	void Start(){
		
		SingleInstance<GameEventController>.Instance.onLevelCompleted += () => {
			disableGesture = true;
		};
		
		SingleInstance<PlayGameViewController>.Instance.onViewWillDisAppear += OnViewWillDisappear;
	}

	/// <summary>
	/// OnEnable runs right after this object's Awake, so the UI, guide and event singletons must
	/// already have set Instance; each subscription here is removed in OnDisable so re-enabling
	/// does not add duplicate handlers.
	/// </summary>
	void OnEnable(){
		
		disableGesture = false;
		
		
		SingleInstance<UIViewController>.Instance.onPopupViewClear += onPopupViewClear;
		SingleInstance<UIViewController>.Instance.onPopupViewOnScreen += onPopupViewOnScreen;
		
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent += onGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss += onGuideViewDismiss;
		SingleInstance<GameEventController>.Instance.onWordCollectCompleted +=  disableButtonOnGameComplete;
		
		
	}

	void OnDisable(){

		SingleInstance<UIViewController>.Instance.onPopupViewClear -= onPopupViewClear;
		SingleInstance<UIViewController>.Instance.onPopupViewOnScreen -= onPopupViewOnScreen;
		
		SingleInstance<GuideViewController>.Instance.onGuideViewPresent -= onGuideViewPresent;
		SingleInstance<GuideViewController>.Instance.onGuideViewDismiss -= onGuideViewDismiss;
		SingleInstance<GameEventController>.Instance.onWordCollectCompleted -=  disableButtonOnGameComplete;

		Pressed = false;
	}
	
	void OnViewWillDisappear(){
		disableGesture = true;
	}
	

	// Update is called once per frame
	void Update () {
		if (disableGesture)
		{
			return;
		}

		
		if(Input.GetMouseButtonDown(0)){
			//1.1.2 fixed when popup screen clicked, can also add text character
			if(UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()){
				return;
			}
			
			Pressed = true;
			Vector2 anchorPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRect,Input.mousePosition,cam,out anchorPoint);

			SingleInstance<GameEventController>.Instance.AddAnchorPoint(new Vector3(anchorPoint.x,anchorPoint.y,1) , true);

		}

		// GetMouseButton is also true on the press frame, so a new anchor gets its first update in
		// that same frame.
		if(Input.GetMouseButton(0)){
			Vector2 anchorPoint;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(targetRect,Input.mousePosition,cam,out anchorPoint);
			SingleInstance<GameEventController>.Instance.UpdateLastAnchorPoint(new Vector3(anchorPoint.x,anchorPoint.y,1));
		}
				
		if(Input.GetMouseButtonUp(0)){
			Pressed = false;
			SingleInstance<GameEventController>.Instance.FingerLeftScreen();

		}

	}

	void onPopupViewClear()
	{
		this.disableGesture = false;
	}

	void onPopupViewOnScreen()
	{
		this.disableGesture = true;
	}

	void onGuideViewDismiss(string type)
	{
		// The two first-entry guide types leave the flag unchanged, both when presented and when
		// dismissed.
		if (type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2"))
		{
			return;
		}
		
		disableGesture = false;
	}

	void onGuideViewPresent(string type)
	{
		if (type.Equals("FirstEnterGame1") || type.Equals("FirstEnterGame2"))
		{
			return;
		}
		
		disableGesture = true;
	}

	public void disableButtonOnGameComplete(){
		this.disableGesture = true;
	}

	#region tmp disable
	
	public void DisableButtonFor(float delay){
		disableGesture = true;
		// Invoke looks the method up by name, so renaming EnableButton would stop the re-enable
		// without any compile error.
		Invoke("EnableButton",delay);
	}
	
	void EnableButton()
	{
		disableGesture = false;
	}
	
	#endregion
	
}
