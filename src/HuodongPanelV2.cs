/*
 * Shows an event carousel of two or three pages, one sprite at a time in Content, with a matching
 * row of dots and a Back button. SetDotNumber sets the page count, the sprite list and the visible
 * dot group, and resets to the first page. Keys read in Update move iCurrentFocusId among Back and
 * the left and right arrows via SetFocus, and UpdatePos puts the inherited handFocus cursor on the
 * focused control. The confirm keys run OnConfirmClick, which either steps iCurIndex with
 * wraparound and refreshes the sprite and dots, or returns to the main panel and destroys this
 * one.
 */
using UnityEngine;

public class HuodongPanelV2 : UIBasePanel {

	private Transform backBtn;
	private Transform content;
	
	private Transform leftArrow;
	private Transform rightArrow;
	
	private Transform dot2Group;
	private Transform dot3Group;
	private Transform[] dot2Array;
	private Transform[] dot3Array;
	
	private int iDotCount;
	private int iCurIndex;
	
	/// <summary>
	/// The focused control: BTN_BACK, BTN_LEFTKEY or BTN_RIGHTKEY. Awake starts it on the left
	/// arrow.
	/// </summary>
	private int iCurrentFocusId;
	private int BTN_BACK = 1;
	private int BTN_LEFTKEY = 2;
	private int BTN_RIGHTKEY = 3;
	
	private int LEFT_DIR = 1;
	private int RIGHT_DIR = 2;
	private int UP_DIR = 3;
	private int DOWN_DIR = 4;
	
	/// <summary>
	/// Sprite names per page, indexed by iCurIndex. SetDotNumber uses strGroup2 for a count of 2
	/// and strGroup3 for a count of 3.
	/// </summary>
	private string[] strGroup2 = {"huodong1", "huodong2"};
	private string[] strGroup3 = {"huodong1", "huodong2", "huodong3"};
	
	void Awake(){
		base.Awake();
		backBtn = transform.FindChild("Back Button");
		content = transform.FindChild("Content");
		leftArrow = transform.FindChild("LeftArrow");
		rightArrow = transform.FindChild("RightArrow");
		dot2Group = transform.FindChild("Dot 2 Group");
		dot3Group = transform.FindChild("Dot 3 Group");
		
		dot2Array = new Transform[2];
		dot3Array = new Transform[3];
		
		dot2Array[0] = dot2Group.FindChild("1");
		dot2Array[1] = dot2Group.FindChild("2");
		
		dot3Array[0] = dot3Group.FindChild("1");
		dot3Array[1] = dot3Group.FindChild("2");
		dot3Array[2] = dot3Group.FindChild("3");
		
		iCurrentFocusId = BTN_LEFTKEY;
	}
	// Use this for initialization
	void Start () {
	
	}

	/// <summary>
	/// Only 2 and 3 are handled. Any other count is stored but shows no dot group, and both
	/// UpdateIndicator and the arrow actions in OnConfirmClick then do nothing.
	/// </summary>
	public void SetDotNumber(int count){
		iCurIndex = 0;
		iDotCount = count;
		if(count == 2){
			dot2Group.gameObject.SetActive(true);
			dot3Group.gameObject.SetActive(false);
			content.GetComponent<UISprite>().spriteName = strGroup2[0];
		}else if(count == 3){
			dot2Group.gameObject.SetActive(false);
			dot3Group.gameObject.SetActive(true);
			content.GetComponent<UISprite>().spriteName = strGroup3[0];
		}
		UpdateIndicator();
	}

	/// <summary>
	/// Gives the dot at iCurIndex the focus_on sprite and the rest focus_off. It then sets each
	/// dot's size to the width and height of its atlas sprite, so every dot takes the size of its
	/// new sprite.
	/// </summary>
	void UpdateIndicator(){
		if(iDotCount == 2){
			for(int index=0; index<dot2Array.Length; index++){
				if(index == iCurIndex){
					dot2Array[index].GetComponent<UISprite>().spriteName = "focus_on";
				}else{
					dot2Array[index].GetComponent<UISprite>().spriteName = "focus_off";
				}
				int width = dot2Array[index].GetComponent<UISprite>().GetAtlasSprite().width;
				int height = dot2Array[index].GetComponent<UISprite>().GetAtlasSprite().height;
				dot2Array[index].GetComponent<UISprite>().SetDimensions(width,height);
			}
		}else if(iDotCount == 3){
			for(int index=0; index<dot3Array.Length; index++){
				if(index == iCurIndex){
					dot3Array[index].GetComponent<UISprite>().spriteName = "focus_on";
				}else{
					dot3Array[index].GetComponent<UISprite>().spriteName = "focus_off";
				}
				int width = dot3Array[index].GetComponent<UISprite>().GetAtlasSprite().width;
				int height = dot3Array[index].GetComponent<UISprite>().GetAtlasSprite().height;
				dot3Array[index].GetComponent<UISprite>().SetDimensions(width,height);
			}
		}
	}

	/// <summary>
	/// Left and right both swap between the two arrows, so pressing left on the left arrow wraps to
	/// the right one. Up from either arrow goes to Back. From Back, down goes to the right arrow
	/// and left goes to the left arrow. Other keys leave the focus unchanged.
	/// </summary>
	void SetFocus(int type){
		if(iCurrentFocusId == BTN_LEFTKEY){
			if(type == LEFT_DIR || type == RIGHT_DIR){
				iCurrentFocusId = BTN_RIGHTKEY;	
			}else if(type == UP_DIR){
				iCurrentFocusId = BTN_BACK;
			}
		}else if(iCurrentFocusId == BTN_RIGHTKEY){
			if(type == LEFT_DIR || type == RIGHT_DIR){
				iCurrentFocusId = BTN_LEFTKEY;	
			}else if(type == UP_DIR){
				iCurrentFocusId = BTN_BACK;
			}
		}else if(iCurrentFocusId == BTN_BACK){
			if(type == DOWN_DIR){
				iCurrentFocusId = BTN_RIGHTKEY;
			}else if(type == LEFT_DIR){
				iCurrentFocusId = BTN_LEFTKEY;	
			}
		}
	}
	
	void UpdatePos(){
		if(iCurrentFocusId == BTN_BACK){
			// Uses world positions, unlike local ones, so the cursor lands on the control whatever
			// parent it has.
			handFocus.transform.position = backBtn.position;
		}else if(iCurrentFocusId == BTN_LEFTKEY){
			handFocus.transform.position = leftArrow.position;
		}else if(iCurrentFocusId == BTN_RIGHTKEY){
			handFocus.transform.position = rightArrow.position;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.LeftArrow)) {
			SetFocus(LEFT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(KeyCode.RightArrow)) {
			SetFocus(RIGHT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(KeyCode.UpArrow)) {
			SetFocus(UP_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(KeyCode.DownArrow)) {
			SetFocus(DOWN_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)) {
			OnConfirmClick();
			// Skips the trailing UpdatePos for this frame. If the panel stays, the next frame's
			// call repositions the cursor.
			return;
		}
		UpdatePos();
	}
	
	void OnConfirmClick(){
		if(iCurrentFocusId == BTN_BACK){
			OnBackButtonClick();
		}else if(iCurrentFocusId == BTN_LEFTKEY){
			// Steps back one page and wraps around. With two pages, 0 becomes -1 and then 1; with
			// three, 0 becomes -1 and then 2.
			if(iDotCount == 2){
				iCurIndex--;
				if(iCurIndex < 0){
					iCurIndex = 1;
				}
				content.GetComponent<UISprite>().spriteName = strGroup2[iCurIndex];
				UpdateIndicator();
			}else if(iDotCount == 3){
				iCurIndex--;
				if(iCurIndex < 0){
					iCurIndex = 2;
				}
				content.GetComponent<UISprite>().spriteName = strGroup3[iCurIndex];
				UpdateIndicator();
			}
		}else if(iCurrentFocusId == BTN_RIGHTKEY){
			// Steps forward and wraps past the last page. With three pages, 2 becomes 3 and then
			// 0; with two, 1 becomes 2 and then 0.
			if(iDotCount == 2){
				iCurIndex++;
				if(iCurIndex > 1){
					iCurIndex = 0;
				}
				content.GetComponent<UISprite>().spriteName = strGroup2[iCurIndex];
				UpdateIndicator();
			}else if(iDotCount == 3){
				iCurIndex++;
				if(iCurIndex > 2){
					iCurIndex = 0;
				}
				content.GetComponent<UISprite>().spriteName = strGroup3[iCurIndex];
				UpdateIndicator();
			}
		}
	}
	
	/// <summary>
	/// Shows the main panel again through the inherited mainscene before this panel destroys
	/// itself.
	/// </summary>
	void OnBackButtonClick(){
		mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL,1);
		Destroy(gameObject);
	}
}
