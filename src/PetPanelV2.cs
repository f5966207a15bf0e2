/*
 * Runs a pet screen that works with arrow keys and a center key as well as clicks. A focus id, set
 * either to one of the buttons or to the pet list, decides where a hand marker sits, and the
 * center key replays the matching click. InitPetList rebuilds the grid from the unlocked pets and
 * puts each pet's id in its item name, so a click can read the id back, store it as the pet in use
 * and rebuild. A BuyGiftPack event starts a payment, and its success callback grants the pack and
 * rebuilds the list.
 */
using System;
using UnityEngine;
public class PetPanelV2 : UIBasePanel
{
    /// <summary>
    /// Focus ids shared by SetFocus, UpdatePos and OnConfirmClick; BTN_PET means focus is inside
    /// the pet grid rather than on a button.
    /// </summary>
    static int BTN_BACK = 1;
	static int BTN_HUOQU = 2;
	static int BTN_CHOUJIANG = 3;
	static int BTN_GALLERY = 4;
	static int BTN_BUY = 5;
	static int BTN_PET = 6;
	static int BTN_LIBAO = 7;
	
	/// <summary>
	/// Direction codes passed from Update to SetFocus; they only need to differ from one another.
	/// </summary>
	static int LEFT_DIR = 1;
	static int RIGHT_DIR = 2;
	static int UP_DIR = 3;
	static int DOWN_DIR = 4;
	
	private Transform backBtn;
	private Transform libaoBtn;
	private Transform huoquBtn;
	private Transform gachaBtn;
	private Transform galleryBtn;
	private Transform buyInstantBtn;
	
	private Transform petGrid;
	
	/// <summary>
	/// Index of the focused item in the pet grid; Update wraps it, and InitPetList does not reset
	/// it when the list is rebuilt.
	/// </summary>
	private int icurrentPetFocus = 0;
	
	private int iCurrentFocus = 1;
	
	
	void Awake()
	{
		base.Awake ();
	}

	void Start()
	{
		// Child paths must match the prefab; a name that is not found leaves a null field, and the
		// listener setup below then fails.
		backBtn = transform.FindChild ("Back Button");
		libaoBtn = transform.FindChild ("Libao Button");
		huoquBtn = transform.FindChild ("Chongwu Button");
		gachaBtn = transform.FindChild ("Choujiang");
		galleryBtn = transform.FindChild ("Gallery Button");
		buyInstantBtn = transform.FindChild ("Buy Instant");
		petGrid = transform.FindChild ("Scroll View/Grid");
		
		UIEventListener.Get (backBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (libaoBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (huoquBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (gachaBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (galleryBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get (buyInstantBtn.gameObject).onClick = OnButtonClick;
		
		InitPetList ();
		
		// Focus starts on the back button, and UpdatePos moves the hand marker there.
		iCurrentFocus = BTN_BACK;
		UpdatePos ();
		
		// Subscribed here and removed in OnDestroy, so the static event stops calling into this
		// panel once it is destroyed.
		GameEventManager.BuyGiftPack += BuyLibao;
	}
	
	public void BuyLibao(int index){
		SoundManager.PlaySfxClickButton ();
		Debug.Log("Buy libao "+index);
		// Each string names an object path and a method to call back; the success one names
		// OnPaySuccess on this panel's instance, so renaming the instance or that method means
		// updating these strings. A "119" tag is appended to both.
		string successFunctionPath = "UI Root/Pet Panel V2(Clone)|OnPaySuccess|";
		string failFunctionPath = "UI Root/Pet Panel V2(Clone)|OnPayFail|";
		// Only the pets gift pack starts a payment; any other index just plays the click sound and
		// logs.
		if(index == LibaoAttribute.LIBAO_PETS){
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, successFunctionPath+"119", failFunctionPath+"119");
		} 
	}
	
	void OnPaySuccess(string id){
		// Matches the tag appended in BuyLibao; on success the pack is granted first, then the
		// grid is rebuilt so it reflects what was granted.
		if (id.Contains ("119")) {
			LibaoAttribute currentLibao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			currentLibao.OnLibaoRecieved();
			
			InitPetList();
		}
	}
	
	void OnEnable(){
		// Runs each time the object is activated, including after OnButtonClick hid it for the
		// gift panel.
		UpdateTopbar ();
	}
	
	void OnDisable(){
	}
	
	void OnDestroy(){
		GameEventManager.BuyGiftPack -= BuyLibao;	
	}
	
	/// <summary>
	/// Moves focus one step per key press using a fixed map of neighbours; a key with no entry for
	/// the current focus leaves it unchanged. Entering the pet list from the gallery, buy or HUOQU
	/// button also centres the grid on the remembered pet, and the centring callback places the
	/// hand marker, because UpdatePos does nothing for BTN_PET. Left and right inside the list keep
	/// focus there, and Update moves the pet index itself.
	/// </summary>
	void SetFocus(int type)
	{
		
		if (iCurrentFocus == BTN_BACK) {
			if(type == LEFT_DIR){
				iCurrentFocus = BTN_GALLERY;
			}else if(type == DOWN_DIR){
				iCurrentFocus = BTN_GALLERY;
			}
		} else if (iCurrentFocus == BTN_GALLERY) {
			if(type == LEFT_DIR){
				iCurrentFocus = BTN_HUOQU;
			}else if(type == RIGHT_DIR || type == UP_DIR){
				iCurrentFocus = BTN_BACK;
			}else if (type == DOWN_DIR){
				iCurrentFocus = BTN_PET;
				
				Transform currentChild = GetChildInPetList (icurrentPetFocus);
	          
				petGrid.GetComponent<UICenterOnChild> ().onCenter = OnPetCenter;
				petGrid.GetComponent<UICenterOnChild> ().CenterOn (currentChild);
			}
		} else if (iCurrentFocus == BTN_PET) {
			if(type == UP_DIR){
				iCurrentFocus = BTN_GALLERY;
			}else if (type == DOWN_DIR){
				iCurrentFocus = BTN_BUY;
			}else if (type == LEFT_DIR){
				iCurrentFocus = BTN_PET;
			}else if (type == RIGHT_DIR){
				iCurrentFocus = BTN_PET;
			}
		}else if (iCurrentFocus == BTN_BUY) {
			if(type == UP_DIR){
				iCurrentFocus = BTN_PET;
				Transform currentChild = GetChildInPetList (icurrentPetFocus);
				petGrid.GetComponent<UICenterOnChild> ().onCenter = OnPetCenter;
				petGrid.GetComponent<UICenterOnChild> ().CenterOn (currentChild);
			}else if (type == LEFT_DIR){
				iCurrentFocus = BTN_LIBAO;
			}else if (type == RIGHT_DIR){
				iCurrentFocus = BTN_BACK;
			}
		}else if (iCurrentFocus == BTN_LIBAO) {
			if(type == LEFT_DIR){
				iCurrentFocus = BTN_CHOUJIANG;
			}else if (type == RIGHT_DIR){
				iCurrentFocus = BTN_PET;
			}else if (type == UP_DIR){
				iCurrentFocus = BTN_HUOQU;
			}else if (type == DOWN_DIR){
				iCurrentFocus = BTN_BUY;
			}
		}else if (iCurrentFocus == BTN_HUOQU) {
			if(type == LEFT_DIR || type == UP_DIR){
				iCurrentFocus = BTN_CHOUJIANG;
			}else if (type == RIGHT_DIR){
				iCurrentFocus = BTN_PET;
				
				Transform currentChild = GetChildInPetList(icurrentPetFocus);
	            petGrid.GetComponent<UICenterOnChild> ().onCenter = OnPetCenter;
				petGrid.GetComponent<UICenterOnChild> ().CenterOn (currentChild);
				
			}else if (type == DOWN_DIR){
				iCurrentFocus = BTN_LIBAO;
			}
		}else if (iCurrentFocus == BTN_CHOUJIANG) {
			if(type == RIGHT_DIR || type == DOWN_DIR){
				iCurrentFocus = BTN_HUOQU;
			}
		}
	}
	
	/// <summary>
	/// Centre callback of the grid's UICenterOnChild; it is the only code that moves the hand
	/// marker onto a pet item.
	/// </summary>
	void OnPetCenter(GameObject go){
		handFocus.transform.position = go.transform.position;
	}
	
	
	/// <summary>
	/// Moves the hand marker to the focused button; for BTN_PET it does nothing, so the marker
	/// stays on the pet that OnPetCenter centred.
	/// </summary>
	void UpdatePos()
	{
		if (iCurrentFocus == BTN_BACK) {
			handFocus.transform.position = backBtn.position;
		} else if (iCurrentFocus == BTN_GALLERY) {
			handFocus.transform.position = galleryBtn.position;
		} else if (iCurrentFocus == BTN_HUOQU) {
			handFocus.transform.position = huoquBtn.position;
		} else if (iCurrentFocus == BTN_LIBAO) {
			handFocus.transform.position = libaoBtn.position;
		} else if (iCurrentFocus == BTN_BUY) {
			handFocus.transform.position = buyInstantBtn.position;
		} else if (iCurrentFocus == BTN_CHOUJIANG) {
			handFocus.transform.position = gachaBtn.position;
		} else if (iCurrentFocus == BTN_PET) {
		}
		
		
	}
	
	/// <summary>
	/// Center-key counterpart of a click, routed to the same handlers a mouse click uses; in the
	/// pet list it selects the focused pet, which rebuilds the grid.
	/// </summary>
	void OnConfirmClick(){
		if (iCurrentFocus == BTN_BACK) {
			OnButtonClick (backBtn.gameObject);
		} else if (iCurrentFocus == BTN_GALLERY) {
			OnButtonClick (galleryBtn.gameObject);
		} else if (iCurrentFocus == BTN_PET) {
			Transform current = GetChildInPetList(icurrentPetFocus);
			OnPetItemClick (current.gameObject);
			UpdatePos ();
		} else if (iCurrentFocus == BTN_BUY) {
			OnButtonClick (buyInstantBtn.gameObject);
		} else if (iCurrentFocus == BTN_HUOQU) {
			OnButtonClick (huoquBtn.gameObject);
		} else if (iCurrentFocus == BTN_LIBAO) {
			OnButtonClick (libaoBtn.gameObject);
		} else if (iCurrentFocus == BTN_CHOUJIANG) {
			OnButtonClick (gachaBtn.gameObject);
		}
	}
	
	Transform GetChildInPetList(int id){
		// The index counts only the current items, because InitPetList detaches the old ones
		// before adding new ones.
		Transform child = petGrid.GetComponent<UIGrid> ().GetChild (id);
		return child;
	}
	
	void Update()
	{
		// While a tip popup is open it takes all input: a center key or Escape closes it, and
		// nothing else is handled that frame.
		if(tipPopup != null){
			if (Input.GetKeyDown (GameState.DPAD_CENTER) || Input.GetKeyDown (GameState.DPAD_CENTER1) || Input.GetKeyDown (GameState.DPAD_CENTER2) || Input.GetKeyDown(KeyCode.Escape)) {
				Destroy (tipPopup);
			}
			return;
		}
		
		// Captured before SetFocus, so the key that enters or leaves the list is not also applied
		// to the pet index in the same frame; for example, down from the gallery sets BTN_PET, but
		// bInPetList stays false and the index keeps its value.
		bool bInPetList = iCurrentFocus == BTN_PET;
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
		} else if (Input.GetKeyDown (GameState.DPAD_CENTER) || Input.GetKeyDown (GameState.DPAD_CENTER1) || Input.GetKeyDown (GameState.DPAD_CENTER2)) {
			OnConfirmClick();
			// Returning here skips the trailing UpdatePos; confirming a pet has already called it.
			return;
		}
		
		// Left and right wrap around the list: with 5 pets, left from index 0 gives 4 and right
		// from 4 gives 0. Any other key still re-centres on the current pet.
		if (iCurrentFocus == BTN_PET && bInPetList) {
            if (Input.GetKeyDown (KeyCode.LeftArrow)) {
				icurrentPetFocus--;
				if(icurrentPetFocus < 0){
					icurrentPetFocus = petGrid.GetComponent<UIGrid>().GetChildList().Count-1;
				}
			} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
				icurrentPetFocus++;
				if(icurrentPetFocus > petGrid.GetComponent<UIGrid>().GetChildList().Count-1){
					icurrentPetFocus = 0;
				}
			} 
             
			Transform currentChild = GetChildInPetList (icurrentPetFocus);
          
			petGrid.GetComponent<UICenterOnChild> ().onCenter = OnPetCenter;
			petGrid.GetComponent<UICenterOnChild> ().CenterOn (currentChild);
		}
		
		// Runs every frame; it only places the marker on a button and leaves it where OnPetCenter
		// put it while focus is BTN_PET.
		UpdatePos ();
		
	}
	
	/// <summary>
	/// Buttons are told apart by name, so renaming a child breaks its branch. The HUOQU, CHOUJIANG
	/// and buy buttons all open the same gacha panel, and the upgrade button inside each pet item
	/// opens the gallery.
	/// </summary>
	void OnButtonClick (GameObject button)
	{
		SoundManager.PlaySfxClickButton ();
		base.OnButtonClick (button);
		if (button.name.Equals (backBtn.name)) {
			mainscene.ShowPanel (MainSceneUIV2.UI_MAINPANEL, 1);
		}else if (button.name.Equals (libaoBtn.name)) {
			GameObject libaoGO = NGUITools.AddChild (jf, Resources.Load ("UI/MainsceneV2/Libao Panel V2") as GameObject);
			GiftPanelV2 gift = libaoGO.GetComponent<GiftPanelV2>();
			gift.SetLibao(LibaoAttribute.LIBAO_PETS);
			gift.SetPrePanel(gameObject);
			// The gift panel receives this panel as its previous panel, and this one stays hidden
			// in the meantime.
			gameObject.SetActive (false);
			
		}else if (button.name.Equals (huoquBtn.name)) {
		   mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
		}else if (button.name.Equals (gachaBtn.name)) {
		   mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
		}else if (button.name.Equals (galleryBtn.name)) {
		   mainscene.ShowPanel(MainSceneUIV2.UI_PETGALLERYPANLE, 1);
		}else if (button.name.Equals (buyInstantBtn.name)) {
		   mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
		}else if (button.name.Equals ("Upgrade Button")){
			mainscene.ShowPanel (MainSceneUIV2.UI_PETGALLERYPANLE, 1);
		}
	}
	
	/// <summary>
	/// Rebuilds the grid from PlayerConfig.pets in list order, adding an item only for unlocked
	/// pets, and turns on the Ticker only for the pet in use.
	/// </summary>
	public void InitPetList(){
		
		UIGrid grid = petGrid.GetComponent<UIGrid> ();
		
		foreach(Transform child in petGrid.transform){
			Destroy(child.gameObject);
		}
		// The old items go at the frame's end; detached now, the grid counts only the new ones.
		petGrid.transform.DetachChildren();
		
		foreach(PetAttribute pet in PlayerConfig.pets){
			if(pet.isLocked == false){
				GameObject item = NGUITools.AddChild(petGrid.gameObject, Resources.Load("UI/MainsceneV2/Pet Item") as GameObject);
				// The id must stay the last underscore-separated part, because OnPetItemClick
				// reads it from there.
				item.name = "PetItem_"+pet.imagename+"_"+pet.id;
				item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_"+pet.imagename;
				item.transform.FindChild("Name").GetComponent<UILabel>().text = pet.displayName;
				item.transform.FindChild("Level").GetComponent<UILabel>().text = "Lv "+pet.level+"/"+pet.maxLevel;
				item.transform.FindChild("Desp").GetComponent<UILabel>().text = pet.bufDesp;
				// The value is a fraction shown as a percent, so 0.15 becomes 15%.
				item.transform.FindChild("Buf").GetComponent<UILabel>().text = "当前数值: "+pet.getcurBufValue(pet.bufType)*100f+"%";
				GameObject upgradeBtn = item.transform.FindChild("Upgrade Button").gameObject;
				
				item.transform.FindChild("Class").GetComponent<UISprite>().spriteName = pet.GetClassStr();
				// Level 3 of 10 fills the bar to 0.3.
				item.transform.FindChild("Progress Bar").GetComponent<UISlider>().value = ((float)pet.level)/((float)pet.maxLevel);
				
				UIEventListener.Get(upgradeBtn).onClick = OnButtonClick;
				UIEventListener.Get(item).onClick = OnPetItemClick;
				if(PlayerConfig.iCurUsedPet == pet.id){
					item.transform.FindChild("Ticker").gameObject.SetActive(true);
				}else{
					item.transform.FindChild("Ticker").gameObject.SetActive(false);
				}
			}
		}
		
		// Asks the grid to lay out the new items on its next update.
		grid.repositionNow = true;
	}
	
	void UpdatePetList(){
		UIGrid grid = petGrid.GetComponent<UIGrid> ();
		
	}
	
	void OnPetItemClick (GameObject button)
	{
		Debug.Log ("button is "+button.name);
		// The last piece is taken as the id, so an image name with underscores still works:
		// "PetItem_a_b_7" gives 7. A last piece that is not a number makes Convert.ToInt32 throw.
		string[] nameArray = button.name.Split(new Char[]{'_'});
		
		string idStr = nameArray[nameArray.Length-1];
		int id = System.Convert.ToInt32(idStr);
		// Saves the choice, then rebuilds the grid so the Ticker moves to the new pet.
		PlayerConfig.iCurUsedPet = id;
		PlayerConfig.SavePetConfig();
		InitPetList();
	}
	
}
