/*
 * Quit prompt that works with keys: left and right move focus between confirm and cancel, with the
 * hand marker following, and a center key quits the application on confirm or destroys this panel
 * on cancel.
 */
using UnityEngine;
public class QuitPanelV2 : UIBasePanel
{

	static int LEFT_DIR = 1;
	static int RIGHT_DIR = 2;
	
	Transform confirmBtn;
	Transform cancelBtn;
	
	int iCurrentFoucsId;
	
	static int BTN_CONFIRM = 1;
	static int BTN_CANCEL = 2;
	
	void Start ()
	{
	  confirmBtn = transform.FindChild("Tip Widget/Confirm");
	  cancelBtn = transform.FindChild("Tip Widget/Cancel");
	  
	  // Focus starts on confirm; SetFocus only moves right from confirm and left from cancel, and
	  // any other key press leaves focus as it is.
	  iCurrentFoucsId = BTN_CONFIRM;
	  UpdatePos();
	}
	
	
	void UpdatePos()
	{
		if(iCurrentFoucsId == BTN_CONFIRM){
			handFocus.transform.position = confirmBtn.position;
		} else if (iCurrentFoucsId == BTN_CANCEL){
			handFocus.transform.position = cancelBtn.position;
		}
	}
	
	void SetFocus(int type)
	{
		if(iCurrentFoucsId == BTN_CONFIRM){
			if(type == RIGHT_DIR){
				iCurrentFoucsId = BTN_CANCEL;
			}
		}else if (iCurrentFoucsId == BTN_CANCEL){
			if(type == LEFT_DIR){
				iCurrentFoucsId = BTN_CONFIRM;
			}
		}
	}
	
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			SetFocus(LEFT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
			SetFocus(RIGHT_DIR);
			UpdatePos();
		} else if (Input.GetKeyDown (GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1)|| Input.GetKeyDown (GameState.DPAD_CENTER2)) {
			OnButtonClick();
		}
	}
	
	void OnButtonClick()
	{
	   if(iCurrentFoucsId == BTN_CONFIRM){
			Application.Quit ();
	   }else if (iCurrentFoucsId == BTN_CANCEL){
			// Cancel removes only this panel's object; the game carries on underneath.
			Destroy (gameObject);
	   }
	}
	
}
