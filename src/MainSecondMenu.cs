/*
 * Runs a five-button secondary menu moved by the keyboard. Awake finds the background and buttons
 * by child name, sends every pointer click to one handler, and sets the focus to the Tousu button.
 * Each frame, left and right move the focus index along a wrapping row, and UpdatePos moves the
 * shared handFocus over the focused button. Up and down raise a leave event and hide the panel.
 * ShowHideMenu(true) shrinks everything to zero, activates the panel, and tweens it back to full
 * size in a staggered order. A click is matched by name and opens one panel through mainscene.
 */
using UnityEngine;
using Holoville.HOTween;


public class MainSecondMenu : UIBasePanel {

	/// <summary>
	/// Background transform; EntryAnimation scales it in first, ahead of the buttons.
	/// </summary>
	Transform bg;
	
	Transform settingBtn;
	Transform tousuBtn;
	Transform feedbackBtn;
	Transform helpBtn;
	Transform aboutBtn;
	
	
	/// <summary>
	/// Focus index from 0 to 4 in the BTN_ order below; being static, it is shared by every
	/// instance and survives hiding and showing, and each Awake resets it to BTN_TOUSU.
	/// </summary>
	static int iCurrentFocus;
	/// <summary>
	/// The BTN_ values are positions in the left-to-right wrap order, and the bounds 0 and 4 in
	/// Update assume exactly these five.
	/// </summary>
	static int BTN_SETTING = 0;
	static int BTN_TOUSU = 1;
	static int BTN_FEEDBACK = 2;
	static int BTN_HELP = 3;
	static int BTN_ABOUT = 4;
	
	static int LEFT_DIR = 1;
	static int RIGHT_DIR = 2;
	static int UP_DIR = 3;
	static int DOWN_DIR = 4;
	
	// Use this for initialization
	void Awake () {
		base.Awake();
		
		// FindChild matches the exact child name, so a renamed child comes back null and the
		// gameObject access below fails.
		bg = transform.FindChild("Bg");
		
		settingBtn = transform.FindChild("Setting Button");
		tousuBtn = transform.FindChild("Tousu Button");
		feedbackBtn = transform.FindChild("Feedback Button");
		helpBtn = transform.FindChild("Help Button");
		aboutBtn = transform.FindChild("About Button");
		
		
		// All five buttons share one handler, which tells them apart by GameObject name.
		UIEventListener.Get(settingBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(tousuBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(feedbackBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(helpBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(aboutBtn.gameObject).onClick = OnButtonClick;
		
		
		iCurrentFocus = BTN_TOUSU;
	}
	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.LeftArrow)) //盒子左移动
		{
			iCurrentFocus--;
			// Left from Setting gives 0 - 1 = -1, which wraps to 4 (About).
			if(iCurrentFocus < 0) iCurrentFocus = 4;
			UpdatePos();
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow)) //盒子右移动
		{
			iCurrentFocus++;
			// Right from About gives 4 + 1 = 5, which wraps to 0 (Setting).
			if(iCurrentFocus > 4) iCurrentFocus = 0;
			UpdatePos();
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow)) //盒子上移动
		{
			// Up and down leave the focus unchanged; they report the exit as 1 for up or 2 for
			// down, then deactivate the panel, so Update stops running until ShowHideMenu(true).
			GameEventManager.TriggerMoveoutofSecondMenu(1);
			ShowHideMenu(false);
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow)) //盒子下移动
		{
			GameEventManager.TriggerMoveoutofSecondMenu(2);
			ShowHideMenu(false);
		}
	}
	
	/// <summary>
	/// Maps the focus index to its button and reuses OnButtonClick, so a confirm and a pointer
	/// click open the same panel; a focus value with no branch does nothing.
	/// </summary>
	void OnConfirmClick()
	{
		if(iCurrentFocus == BTN_SETTING)
		{
			OnButtonClick(settingBtn.gameObject);
		}
		else if(iCurrentFocus == BTN_TOUSU)
		{
			OnButtonClick(tousuBtn.gameObject);
		}
		else if(iCurrentFocus == BTN_HELP)
		{
			OnButtonClick(helpBtn.gameObject);
		}
		else if(iCurrentFocus == BTN_ABOUT)
		{
			OnButtonClick(aboutBtn.gameObject);
		}
	}
	
	/// <summary>
	/// Places handFocus at the focused button's world position; a value outside 0 to 4 leaves the
	/// hand where it is.
	/// </summary>
	void UpdatePos()
	{
		if(iCurrentFocus == BTN_SETTING)
		{
			handFocus.transform.position = settingBtn.position;
		}
		else if(iCurrentFocus == BTN_TOUSU)
		{
			handFocus.transform.position = tousuBtn.position;
		}
		else if(iCurrentFocus == BTN_FEEDBACK)
		{
			handFocus.transform.position = feedbackBtn.position;
		}
		else if(iCurrentFocus == BTN_HELP)
		{
			handFocus.transform.position = helpBtn.position;
		}
		else if(iCurrentFocus == BTN_ABOUT)
		{
			handFocus.transform.position = aboutBtn.position;
		}
	}
	
	public void ShowHideMenu(bool bShow)
	{
		if(bShow)
		{
			// The reset must run first, so the tweens grow the panel from zero scale and not from
			// whatever scale it was left at.
			ResetToBegin();
			EntryAnimation();	
		}
		else
		{
			gameObject.SetActive(false);			
		}
		
	}
	
	void EntryAnimation()
	{
		// Kill() with no target stops every running HOTween tween, not just this panel's, so a
		// repeated entry does not overlap an earlier one.
		HOTween.Kill();
		
		float a = 0.05f;
		HOTween.To(bg, 0.4f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, a));
                
		float b = 0.2f;
		
		// Each button tweens for 0.35 s, with delays from 0.15 to 0.35 in 0.05 steps, so About
		// finishes at 0.35 + 0.35 = 0.7 s, after the background ends at 0.4 s.
		HOTween.To(settingBtn, 0.35f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, b).Delay(0.15f));
		HOTween.To(tousuBtn, 0.35f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, b).Delay(0.2f));
		HOTween.To(feedbackBtn, 0.35f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, b).Delay(0.25f));
		HOTween.To(helpBtn, 0.35f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, b).Delay(0.3f));
		HOTween.To(aboutBtn, 0.35f, new TweenParms().Prop("localScale", new Vector3(1f, 1f, 1f)).Ease(EaseType.EaseOutBounce, b).Delay(0.35f));
	}
	
	void ResetToBegin()
	{
		// Everything is zero-scaled before activation, so the panel never shows at full size
		// before EntryAnimation grows it back to 1.
		bg.localScale = Vector3.zero;
		settingBtn.localScale = Vector3.zero;
		tousuBtn.localScale = Vector3.zero;
		feedbackBtn.localScale = Vector3.zero;
		helpBtn.localScale = Vector3.zero;
		aboutBtn.localScale = Vector3.zero;
		
		gameObject.SetActive(true);
	}
	
	void OnButtonClick(GameObject button)
	{
		// Matching is by name string, so a GameObject whose name fits no button opens nothing.
		if (button.name.Equals(settingBtn.name))
		{
			mainscene.ShowPanel(MainSceneUIV2.UI_SETTINGPANEL, 1);
		}
		else if(button.name.Equals(tousuBtn.name))
		{
			mainscene.ShowPanel(MainSceneUIV2.UI_TOUSUPANEL, 1);
		}
		else if(button.name.Equals(feedbackBtn.name))
		{
			mainscene.ShowPanel(MainSceneUIV2.UI_FEEDBACKPANEL, 1);
		}
		else if(button.name.Equals(helpBtn.name))
		{
			mainscene.ShowPanel(MainSceneUIV2.UI_HELPPANEL, 1);
		}
		else if(button.name.Equals(aboutBtn.name))
		{
			mainscene.ShowPanel(MainSceneUIV2.UI_ABOUTPANEL, 1);
		}
		
	}
}
