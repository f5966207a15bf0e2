/*
 * Revive prompt that works with keys: focus switches between the reborn and replay buttons, a hand
 * marker follows it, and a center key passes the choice to the scene's GameLogic. Start also sets
 * the prompt text.
 */
using UnityEngine;

public class RebornPanel : UIBasePanel {
	
	Transform rebornBtn;
	Transform replayBtn;
	
	int iCurrentFocusId;
	
	/// <summary>
	/// These direction codes are local to this panel and use different values from the other
	/// panels; up and down reach SetFocus but change nothing.
	/// </summary>
	static int UP_DIR = 1;
	static int DOWN_DIR = 2;
	static int RIGHT_DIR = 3;
	static int LEFT_DIR = 4;
	
	static int BTN_REBORN = 1;
	static int BTN_REPLAY = 2;
	
	GameLogic logic;
	
	Transform content;
	
	// Use this for initialization
	void Start () {
	 rebornBtn = transform.FindChild("RebornTitle/Reborn Button");
	 replayBtn = transform.FindChild("RebornTitle/Replay Button");
	 iCurrentFocusId = BTN_REBORN;
	 UpdatePos();
	 
	 // Needs an object named GameLogic in the scene when Start runs; OnButtonClick uses the
	 // reference kept here.
	 logic = GameObject.Find ("GameLogic").GetComponent<GameLogic>();
	 
	 content = transform.FindChild ("RebornTitle/Content");
	 content.GetComponent<UILabel>().text = "是否1元满血复活";
	}
	
	void SetFocus(int type)
	{
		// Replay sits to the left of reborn: left moves to replay, right moves back to reborn, and
		// other keys keep the current focus.
		if(iCurrentFocusId == BTN_REBORN){
			if(type == LEFT_DIR){
				iCurrentFocusId = BTN_REPLAY;
			}
		}else if (iCurrentFocusId == BTN_REPLAY){
			if(type == RIGHT_DIR){
				iCurrentFocusId = BTN_REBORN;
			}
		}	
	}
	
	void UpdatePos()
	{
		if(iCurrentFocusId == BTN_REBORN){
			handFocus.transform.position = rebornBtn.position;
		} else if (iCurrentFocusId == BTN_REPLAY){
			handFocus.transform.position = replayBtn.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			SetFocus(LEFT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
			SetFocus(RIGHT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (KeyCode.UpArrow)) {
			SetFocus(UP_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (KeyCode.DownArrow)) {
			SetFocus(DOWN_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1)|| Input.GetKeyDown (GameState.DPAD_CENTER2)) {
			OnButtonClick();
		}
	}
	
	void OnButtonClick()
	{
		// Both choices are handed to GameLogic; no code in this panel closes it.
		if(iCurrentFocusId == BTN_REPLAY){
			logic.OnGameSceneReplayClick();
		}else if (iCurrentFocusId == BTN_REBORN){
			logic.OnRebornBtnClick();
		}
	}
}
