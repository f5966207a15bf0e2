/*
 * Shows one gift pack picked by SetLibao and lets the player either go back or buy it, by clicking
 * the two buttons or by using the arrow keys and D-pad. Clicks arrive through UIEventListener in
 * OnButtonClick. Keys are read in Update, where arrows move iCurrentFocusId through SetFocus and
 * the confirm keys act on it in OnConfirmClick. On either path the panel reactivates prePanel,
 * fires TriggerBuyGiftPack with the stored type when buying, and then destroys itself. SetPrePanel
 * and SetLibao are meant to be called right after creation, before any input.
 */
using UnityEngine;

public class GiftPanelV2 : UIBasePanel{
	
	private static int BTN_BACK = 1;
	private static int BTN_BUY = 2;
	private static int LEFT_DIR = 1;
	private static int RIGHT_DIR = 2;
	private static int UP_DIR = 3;
	private static int DOWN_DIR = 4;
	/// <summary>
	/// Which button the inherited handFocus cursor sits on. It holds BTN_BACK or BTN_BUY and starts
	/// on BTN_BUY.
	/// </summary>
	private int iCurrentFocusId;
	
	private Transform sprite;
	private Transform backBtn;
	private Transform buyBtn;
	private Transform libaoTitle;
	
	private GameObject prePanel;
	
	private int iGiftpackType;
	
	void Awake() {
		base.Awake();
		sprite = transform.Find("Board/Texture");
		backBtn = transform.FindChild("Back Button");
		buyBtn = transform.FindChild("Buy Button");
		libaoTitle = transform.Find("Board/Top/Title");
		UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(buyBtn.gameObject).onClick = OnButtonClick;
		
		iCurrentFocusId = BTN_BUY;
	}
	
	// Use this for initialization
	void Start () {
		iCurrentFocusId = BTN_BUY;
		UpdatePos();
	}
	
	public void SetPrePanel(GameObject panel){
		prePanel = panel;
	}

	/// <summary>
	/// Keeps the type for a later purchase and fills the image and title from LibaoConfig. The
	/// texture is loaded from Resources by the pack's imageName, so a name not found there leaves
	/// the texture null.
	/// </summary>
	public void SetLibao(int type){
		iGiftpackType = type;
		
		LibaoAttribute libao = LibaoConfig.GetLibao(type);
		if(sprite != null){
			sprite.GetComponent<UITexture>().mainTexture = Resources.Load(libao.imageName, typeof(Texture2D))as Texture2D;
		}
		if(libaoTitle != null){
			libaoTitle.GetComponent<UILabel>().text = libao.name;
		}
	}
	
	void OnButtonClick(GameObject button)
	{
		// Buttons are told apart by GameObject name, so the two buttons need distinct names.
		// prePanel is used directly here, so SetPrePanel must have run before any click or Escape
		// press.
		if(button.name.Equals(backBtn.name)){
			prePanel.SetActive(true);
			Destroy(gameObject);
		}else if(button.name.Equals(buyBtn.name)){
			prePanel.SetActive(true);
			GameEventManager.TriggerBuyGiftPack(iGiftpackType);
			Destroy(gameObject);
		}
	}
	
	void OnConfirmClick(){
		if(iCurrentFocusId == BTN_BACK){
			if(prePanel != null){
				prePanel.SetActive(true);
			}
			Destroy(gameObject);
		}else if(iCurrentFocusId == BTN_BUY){
			if(prePanel != null){
				prePanel.SetActive(true);
			}
			GameEventManager.TriggerBuyGiftPack(iGiftpackType);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// There are only two states. From back, down or left moves to buy; from buy, up or right moves
	/// to back. Any other key leaves the focus where it is.
	/// </summary>
	void SetFocus(int type){
		if(iCurrentFocusId == BTN_BACK){
			if(type == DOWN_DIR || type == LEFT_DIR){
				iCurrentFocusId = BTN_BUY;
			}
		}else if(iCurrentFocusId == BTN_BUY){
			if(type == UP_DIR || type == RIGHT_DIR){
				iCurrentFocusId = BTN_BACK;
			}
		}
	}
	
	void UpdatePos(){
		if(iCurrentFocusId == BTN_BUY){
			handFocus.transform.localPosition = buyBtn.localPosition;
		}else if(iCurrentFocusId == BTN_BACK){
			handFocus.transform.localPosition = backBtn.localPosition;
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
		} else if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape acts as the back button by going through the click path.
			OnButtonClick(backBtn.gameObject);
		}
		// Repositions the cursor every frame, so the focus always shows even on frames with no key
		// press.
		UpdatePos();
	}
}
