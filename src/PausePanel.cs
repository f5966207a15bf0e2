/*
 * Runs the in-game pause panel for keyboard or D-pad input. Five buttons sit on a fixed neighbour
 * map, where Continue, Restart and Main menu stack vertically and Main menu, Sound and Sfx form a
 * row. Each arrow key calls SetFocus to pick the neighbour, then UpdatePos to move handFocus onto
 * it. A confirm key runs the focused button's action. Continue, Restart and Main menu hand off to
 * GameGUI or GameLogic, which Start finds by name. Sound and Sfx flip a SoundManager flag, save
 * the settings, and swap the button sprite.
 */
using UnityEngine;

public class PausePanel : UIBasePanel {
	
	Transform continueBtn;
	Transform restartBtn;
	Transform mainBtn;
	Transform soundBtn;
	Transform sfxBtn;
	
	/// <summary>
	/// Holds one BTN_ id from 1 to 5, starting at Continue after Start.
	/// </summary>
	int iCurrentFocusId;
	
	private GameGUI gui;
	private GameLogic logic;

	/// <summary>
	/// These direction codes are compared only inside SetFocus, so their numbers matter only within
	/// this class.
	/// </summary>
	static int UP_DIR = 1;
	static int DOWN_DIR = 2;
	static int RIGHT_DIR = 3;
	static int LEFT_DIR = 4;
	
	static int BTN_CONTINUE = 1;
	static int BTN_RESTART = 2;
	static int BTN_MAIN = 3;
	static int BTN_SOUND = 4;
	static int BTN_SFX = 5;
	
	// Use this for initialization
	void Awake () {
		base.Awake();
		
	}
	
	void Start () {
		// Buttons are found in Start rather than Awake, so UpdatePos and the click handlers depend
		// on Start having run.
		continueBtn = transform.FindChild("Continue Button");
		restartBtn = transform.FindChild("Restart Button");
		mainBtn = transform.FindChild("MainMenu Button");
		soundBtn = transform.FindChild("Sound Button");
		sfxBtn = transform.FindChild("Sfx Button");
		
		iCurrentFocusId = BTN_CONTINUE;
		UpdatePos();
		
		// Relies on active scene objects named exactly GameGUI and GameLogic when Start runs.
		gui = GameObject.Find("GameGUI").GetComponent<GameGUI>();
        logic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
		
		// handFocus is looked up under jf only when nothing has set it already.
		if(handFocus == null)
			handFocus = jf.transform.FindChild("Guide Panel/Guide hand").gameObject;
	}

	/// <summary>
	/// Moves the focus along the neighbour map; a direction with no neighbour leaves it unchanged.
	/// For example, from Continue the keys Down, Down, Right, Right give Restart, Main, Sound, Sfx,
	/// and Up from Sound or Sfx returns to Restart.
	/// </summary>
	void SetFocus(int type)
	{
		if(iCurrentFocusId == BTN_CONTINUE)
		{
			 if(type == DOWN_DIR)
			 {
			 	iCurrentFocusId = BTN_RESTART;
			 }
		}
		else if(iCurrentFocusId == BTN_RESTART)
		{
			 if (type == UP_DIR)
			 {
			 	iCurrentFocusId = BTN_CONTINUE;
			 }
			 else if(type == DOWN_DIR)
			 {
			 	iCurrentFocusId = BTN_MAIN;
			 }
		}
		else if(iCurrentFocusId == BTN_MAIN)
		{
			 if (type == UP_DIR)
			 {
			 	iCurrentFocusId = BTN_RESTART;
			 }
			 else if(type == RIGHT_DIR)
			 {
			 	iCurrentFocusId = BTN_SOUND;
			 }
		}
		else if (iCurrentFocusId == BTN_SOUND) 
        {
            if (type == UP_DIR) 
            {
                iCurrentFocusId = BTN_RESTART;
            }
            else if (type == LEFT_DIR) 
            {
                iCurrentFocusId = BTN_MAIN;
            }
            else if (type == RIGHT_DIR) 
            {
                iCurrentFocusId = BTN_SFX;
            }
		}
		else if (iCurrentFocusId == BTN_SFX) 
        {
            if (type == UP_DIR) 
            {
                iCurrentFocusId = BTN_RESTART;
            }
            else if (type == LEFT_DIR) 
            {
                iCurrentFocusId = BTN_SOUND;
            }
		}
	}
	
	/// <summary>
	/// Moves handFocus onto the focused button's world position; an id outside 1 to 5 leaves the
	/// hand where it is.
	/// </summary>
	void UpdatePos()
	{
		if (iCurrentFocusId == BTN_CONTINUE) 
		{
			handFocus.transform.position = continueBtn.position;
		}
		else if(iCurrentFocusId == BTN_RESTART)
		{
			handFocus.transform.position = restartBtn.position;
		}
		else if(iCurrentFocusId == BTN_MAIN)
		{
			handFocus.transform.position = mainBtn.position;
		}
		else if(iCurrentFocusId == BTN_SOUND)
		{
			handFocus.transform.position = soundBtn.position;
		}
		else if(iCurrentFocusId == BTN_SFX)
		{
			handFocus.transform.position = sfxBtn.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Because of the else-if chain, only one key is handled per frame, in the order left,
		// right, up, down, confirm.
		if (Input.GetKeyDown(KeyCode.LeftArrow)) //盒子左移动
		{
			SetFocus(LEFT_DIR);
			UpdatePos();
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow)) //盒子右移动
		{
			SetFocus(RIGHT_DIR);
			UpdatePos();
		}
		else if (Input.GetKeyDown(KeyCode.UpArrow)) //盒子上移动
		{
			SetFocus(UP_DIR);
			UpdatePos();
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow)) //盒子下移动
		{
			SetFocus(DOWN_DIR);
			UpdatePos();
		}
		else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2))//确认
		{
			OnButtonClick();
		}
	}
	
	/// <summary>
	/// Runs the action of the focused button only; the focus itself does not change.
	/// </summary>
	void OnButtonClick()
	{
		if(iCurrentFocusId == BTN_CONTINUE)
		{
			OnContinueBtnClick();
		}
		else if(iCurrentFocusId == BTN_RESTART)
		{
			OnRestartBtnClick();
		}
		else if(iCurrentFocusId == BTN_MAIN)
		{
			OnMainBtnClick();
		}
		else if (iCurrentFocusId == BTN_SOUND) 
        {
            OnSoundBtnClick();
		}
		else if (iCurrentFocusId == BTN_SFX) 
        {
			OnSfxBtnClick();
		}
	}

	
	void OnContinueBtnClick()
	{
		// Resuming is left to GameGUI; this panel does not hide itself here.
		gui.OnContinueBtnClick();
	}
	void OnRestartBtnClick()
	{		
		// Restart ends the run, to its result, as the revive offer's Replay does; Main menu leaves it for the menu.
		logic.OnGameSceneReplayClick();
	}
	void OnMainBtnClick()
	{
		// Leaving for the main menu is left to GameLogic.
		logic.OnGameSceneMenuBtnClick();
	}
	void OnSoundBtnClick()
	{
		// The flag flips first and is saved before the audio changes, so the stored setting
		// matches the new state.
		SoundManager.bEnableMusic = !SoundManager.bEnableMusic;
		GameData.SaveSettings();

		if (SoundManager.bEnableMusic)
		{
			SoundManager.PlayMainSceneMusic();
		}
		else
		{
			AudioController.StopMusic();
		}

		// The sprite shows the state after the flip: on after enabling, off after disabling.
		if(SoundManager.bEnableMusic)
			soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_on";
		else
			soundBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sound_off";
	}
	
	void OnSfxBtnClick()
	{
		// Unlike the sound button, no audio is started or stopped here; only the flag, the saved
		// settings and the sprite change.
		SoundManager.bEnableSfx = !SoundManager.bEnableSfx;
		GameData.SaveSettings();
		
		if(SoundManager.bEnableSfx)
			sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_on";
		else
			sfxBtn.GetComponent<UISprite>().spriteName = "gameui_btn_sfx_off";
	}
	
}
