/*
 * Shows five wuling lock buttons, one per character index 0 to 4. Tapping a button that is still
 * locked starts a WulingSuo payment. OnPaySuccess then marks that character's wuling as unlocked,
 * saves and redraws. The close button returns to the main panel and destroys this one.
 */
using UnityEngine;

public class WulingPanel : UIBasePanel {
	
	private Transform[] buttons;
	private Transform zzxBtn;
	private Transform feifeiBtn;
	private Transform bobiBtn;
	private Transform xddBtn;
	private Transform crqBtn;
	private Transform closeBtn;

	/// <summary>
	/// Cached per index by UpdateButton, so a click on an unlocked button returns without paying.
	/// </summary>
	private bool[] bUnlocked;
	private int iWulingIdx;
	
	// Use this for initialization
	void Awake () {
		base.Awake();
		// The payment callback path targets "UI Root/Wuling Panel", so this name must stay in step
		// with it.
		this.gameObject.name = "Wuling Panel";
		buttons = new Transform[5];
		bUnlocked = new bool[5];
		buttons[0] = transform.FindChild("zzxbtn");
		buttons[1] = transform.FindChild("feifeibtn");
		buttons[2] = transform.FindChild("bobibtn");
		buttons[3] = transform.FindChild("xddbtn");
		buttons[4] = transform.FindChild("crqbtn");
		for(int i = 0; i < 5; i++) {
			Debug.Log("name " + buttons[i].name);
			UIEventListener.Get(buttons[i].gameObject).onClick = OnUnlockButton;
		}
		closeBtn = transform.FindChild("CloseBtn");
		UIEventListener.Get(closeBtn.gameObject).onClick = OnCloseButtonClick;
		UpdateButton();

		// Setting values on sharedMaterial changes the material asset that every renderer using it
		// shares, not a copy for this object.
		transform.FindChild("guangshu").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild("guangshu/guangshu2").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild("shanxing").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3250;
	}

	public void SetMainScene(MainSceneUI ui) {
	}
	
	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Only sets the unlocked sprite; a locked button keeps whatever sprite it already has.
	/// </summary>
	public void UpdateButton() {
		for(int i = 0; i < 5; i++) {
			CharacterAttribute attr = PlayerConfig.GetCharacter(i);
			if(attr.isWulingUnLock == true) {
				buttons[i].GetComponent<UISprite>().spriteName = "wuling_unlocked";
				bUnlocked[i] = true;
			}else {
				bUnlocked[i] = false;
			}
		}
	}

	public void OnUnlockButton(GameObject button) {
		SoundManager.PlaySfxClickButton();
		Debug.Log("OnUnlockButton " + button.name);
		for(int i = 0; i < 5; i++) {
			// Buttons are matched by name, so the five names must all differ.
			if(button.name.Equals(buttons[i].name)) {
				if(bUnlocked[i] == true) return;
				Debug.Log("OnUnlockButton " + button.name + " i " + i);
				BuyWulingsuo(i);
			}
		}
	}
	
	private void BuyWulingsuo(int id) {
		string callbackFunction = "UI Root/Wuling Panel|OnPaySuccess|";
		// Only the last requested index is kept, and OnPaySuccess unlocks that index.
		iWulingIdx = id;
		AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingSuo, callbackFunction + "123", string.Empty);
	}
	
	void OnPaySuccess(string id) {
		if(id.Contains("123")) {
			CharacterAttribute attr = PlayerConfig.GetCharacter(iWulingIdx);
			attr.isWulingUnLock = true;
			PlayerConfig.SaveCharactersConfig();
			UpdateButton();
		}
	}

	public void OnCloseButtonClick(GameObject button) {
		if(mainscene != null) {
			mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL,1);
		}
		SoundManager.PlaySfxClickButton();
		Destroy(this.gameObject);
	}
}
