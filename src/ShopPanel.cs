/*
 * Runs a four-tab shop: ResetPanel or a tab click sets iCurrentTab, and UpdateTabButtons then
 * shows the matching table and disables that tab's button. Lolipops and energy are bought with
 * gold eggs and powerups with lolipops. Each purchase checks the balance, updates GameData, saves
 * and refreshes the top bar. Gold eggs go through PayToolkit with a callback string. Transforms
 * are looked up once by child path in Awake and reused by every method.
 */
using UnityEngine;
using AnyPaySDK;

public class ShopPanel : MonoBehaviour {

	private Transform shop_lolipopPanel;
	private Transform shop_goldeggPanel;
	private Transform shop_energyPanel;
	private Transform shop_powerupPanel;

	private Transform shop_lolipop_tab_button;
	private Transform shop_goldegg_tab_button;
	private Transform shop_energy_tab_button;
	private Transform shop_powerup_tab_button;

	/// <summary>
	/// Tab ids are 1 lolipop, 2 gold egg, 3 energy and 4 powerup; UpdateTabButtons ignores any
	/// other value.
	/// </summary>
	private int iCurrentTab = 1;

	private Transform kaijuIndicator;
	private Transform siwangIndicator;
	private Transform extraBloodIndicator;

	private Transform lolipopBar;
	private Transform goldeggBar;
	private Transform energyBar;

	private Transform lolipopLabel;
	private Transform goldeggLabel;
	private Transform energyLabel;

	/// <summary>
	/// Found in Awake through the object named GameGUI; only OnBackBtnClick uses it.
	/// </summary>
	private MainSceneUI mainPanel;

	// Use this for initialization
	void Awake () {
		// All paths are relative to this panel, and FindChild returns null for a missing path, so
		// renaming a child in the hierarchy breaks the methods that use it.
		shop_lolipopPanel = transform.FindChild("Board/Lolipop Table");
		shop_goldeggPanel = transform.FindChild("Board/Goldegg Table");
		shop_energyPanel = transform.FindChild("Board/Energy Table");
		shop_powerupPanel = transform.FindChild("Board/Powerup Table");

		shop_lolipop_tab_button = transform.FindChild("Board/Lolipop Tab Button");
		shop_goldegg_tab_button = transform.FindChild("Board/GoldEgg Tab Button");
		shop_energy_tab_button = transform.FindChild("Board/Energy Tab Button");
		shop_powerup_tab_button = transform.FindChild("Board/Powerup Tab Button");

		kaijuIndicator = transform.FindChild("Board/KaijuIndicator");
		siwangIndicator = transform.FindChild("Board/SiwangIndicator");
		extraBloodIndicator = transform.FindChild("Board/ExtraBloodIndicator");

		lolipopBar = transform.FindChild("Lolipop");
		goldeggBar = transform.FindChild("Goldegg");
		energyBar = transform.FindChild("Energy");
		
		// The number labels are searched under their bars, so the bars must be found first.
		lolipopLabel = lolipopBar.FindChild("Lolipop Number");
		goldeggLabel = goldeggBar.FindChild("Goldegg Number");
		energyLabel = energyBar.FindChild("Energy Number");

		mainPanel = GameObject.Find("GameGUI").GetComponent<MainSceneUI>();
	}

	/// <summary>
	/// Full refresh for opening the shop on a given tab. For example, ResetPanel(4) shows the
	/// powerup table, disables the powerup tab and redraws the balances and powerup counts. Tab
	/// clicks redo only the tabs.
	/// </summary>
	public void ResetPanel(int id) {
		iCurrentTab = id;
		UpdateTabButtons();
		UpdateTopBar();
		UpdatePowerupBar();
	}

	/// <summary>
	/// Copies the three GameData balances into their labels; every successful purchase calls it.
	/// </summary>
	public void UpdateTopBar() {
		lolipopLabel.GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		goldeggLabel.GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		energyLabel.GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}

	/// <summary>
	/// Each branch disables the current tab's button and gives it an off sprite, enables the other
	/// three with on sprites, and activates only the matching table.
	/// </summary>
	private void UpdateTabButtons() {
		Debug.Log("iCurrentTab = " + iCurrentTab);
		if(iCurrentTab == 1) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = false;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_loliop_off";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			shop_powerup_tab_button.GetComponent<UIButton>().enabled = true;
			shop_powerup_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_powerup_on";

			shop_lolipopPanel.gameObject.SetActive(true);
			shop_goldeggPanel.gameObject.SetActive(false);
			shop_energyPanel.gameObject.SetActive(false);
			shop_powerupPanel.gameObject.SetActive(false);

			// Invalidate(true) marks each tab sprite and its children as changed so the new sprite
			// names are redrawn.
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_powerup_tab_button.GetComponent<UISprite>().Invalidate(true);
			
		}else if(iCurrentTab == 2) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = false;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_off";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			shop_powerup_tab_button.GetComponent<UIButton>().enabled = true;
			shop_powerup_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_powerup_on";

			shop_lolipopPanel.gameObject.SetActive(false);
			shop_goldeggPanel.gameObject.SetActive(true);
			shop_energyPanel.gameObject.SetActive(false);
			shop_powerupPanel.gameObject.SetActive(false);
			
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_powerup_tab_button.GetComponent<UISprite>().Invalidate(true);
			
		}else if(iCurrentTab == 3) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = false;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_off";
			shop_powerup_tab_button.GetComponent<UIButton>().enabled = true;
			shop_powerup_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_powerup_on";

			shop_lolipopPanel.gameObject.SetActive(false);
			shop_goldeggPanel.gameObject.SetActive(false);
			shop_energyPanel.gameObject.SetActive(true);
			shop_powerupPanel.gameObject.SetActive(false);
			
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_powerup_tab_button.GetComponent<UISprite>().Invalidate(true);
			
		}else if(iCurrentTab == 4) {
			shop_lolipop_tab_button.GetComponent<UIButton>().enabled = true;
			shop_lolipop_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_lolipop_on";
			shop_goldegg_tab_button.GetComponent<UIButton>().enabled = true;
			shop_goldegg_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_goldegg_on";
			shop_energy_tab_button.GetComponent<UIButton>().enabled = true;
			shop_energy_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_energy_on";
			shop_powerup_tab_button.GetComponent<UIButton>().enabled = false;
			shop_powerup_tab_button.GetComponent<UISprite>().spriteName = "shop_switch_powerup_off";

			shop_lolipopPanel.gameObject.SetActive(false);
			shop_goldeggPanel.gameObject.SetActive(false);
			shop_energyPanel.gameObject.SetActive(false);
			shop_powerupPanel.gameObject.SetActive(true);
			
			shop_lolipop_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_goldegg_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_energy_tab_button.GetComponent<UISprite>().Invalidate(true);
			shop_powerup_tab_button.GetComponent<UISprite>().Invalidate(true);
			
		}
	}


	/// <summary>
	/// Both amounts are read from the item's labels. With popcount 50, eggcount 10 and 12 gold
	/// eggs, the player ends with 50 more lolipops and 2 eggs. Convert.ToInt32 throws on
	/// non-numeric label text.
	/// </summary>
	public void BuyLolipop(UILabel popcount, UILabel eggcount) {
		SoundManager.PlaySfxClickButton();
		int eggNum = System.Convert.ToInt32(eggcount.text);
		int popNum = System.Convert.ToInt32(popcount.text);
		// When the player has too few eggs, nothing changes and nothing is saved; only the click
		// sound plays.
		if(GameData.GoldEggNum >= eggNum) {
			GameData.LolipopNum += popNum;
			GameData.GoldEggNum -= eggNum;
			// The balances change in memory first and SavePropsInfo writes them; the purchase and
			// log calls only report the purchase.
			GameData.SavePropsInfo();
			TDGAUtils.GetInstance().OnPurchase("lolipop", popNum, eggNum);
			UpdateTopBar();
			LogClientConnect.GetInstance().LogBuy(8, popNum);
		}else {

		}
	}

	/// <summary>
	/// Same flow as BuyLolipop but for energy. With an energy label of 5, an egg label of 3 and 3
	/// eggs owned, the player ends with 5 more energy and 0 eggs, because the check uses &gt;=.
	/// </summary>
	public void BuyEnergy(UILabel energyNum, UILabel eggNum) {
		SoundManager.PlaySfxClickButton();
		int energy = System.Convert.ToInt32(energyNum.text);
		int eggCount = System.Convert.ToInt32(eggNum.text);
		if(GameData.GoldEggNum >= eggCount) {
			GameData.EnergyNum += energy;
			GameData.GoldEggNum -= eggCount;
			GameData.SavePropsInfo();
			UpdateTopBar();
			TDGAUtils.GetInstance().OnPurchase("energy", energy, eggCount); 
			LogClientConnect.GetInstance().LogBuy(7, energy);
		}else {

		}
	}

	/// <summary>
	/// The powerup is chosen by the item object's name: the text after its first four characters
	/// must be a number, so a name like Item2 gives index 2.
	/// </summary>
	public void BuyPowerUp(UILabel popNum, GameObject item) {
		SoundManager.PlaySfxClickButton();
		int pop = System.Convert.ToInt32(popNum.text);
		string name = item.name;
		string indexStr = name.Substring(4);
		int index = System.Convert.ToInt32(indexStr);
		// With enough lolipops the cost is taken, and index 0, 1 or 2 adds one to
		// POWERUP_KAIJUCHONGCI, POWERUP_SIWANGCHONGCI or POWERUP_EXTRABLOOD. For example, 4
		// lolipops owned and a cost of 4 leaves 0.
		if(GameData.LolipopNum >= pop) {
			GameData.LolipopNum -= pop;
			if(index == 0) {
				PowerupItemAttribute powerupItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
				int count = powerupItem.count + 1;
				PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, count);
			}else if(index == 1) {
				PowerupItemAttribute powerupItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
				int count = powerupItem.count + 1;
				PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, count);
			}else if(index == 2) {
				PowerupItemAttribute powerupItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
				int count = powerupItem.count + 1;
				PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD, count);
			}
			GameData.SavePropsInfo();
			UpdateTopBar();
			// Unlike the other purchases, this one also redraws the powerup indicators, since
			// their counts changed.
			UpdatePowerupBar();
		}else {
			
		}
	}

	/// <summary>
	/// Gold eggs are bought with a real payment. The label text must equal 68, 158, 268 or 468,
	/// each mapped to a product and a code from 101 to 104; any other text does nothing.
	/// </summary>
	public void BuyEgg(UILabel count) {
		SoundManager.PlaySfxClickButton();
		print("BuyEgg");
		// The callback string is an object path, a method name and a code separated by '|'; the
		// code is appended per product.
		string callbackFunction = "GameGUI|OnPaySuccess|";  
		if(count.text.Equals("68")) {
			PayToolkit.GetInstance().Pay(ProductName.GoldEggs01, callbackFunction+"101", string.Empty);
		}else if(count.text.Equals("158")) {
			PayToolkit.GetInstance().Pay(ProductName.GoldEggs02, callbackFunction+"102", string.Empty);
		}else if(count.text.Equals("268")) {
			PayToolkit.GetInstance().Pay(ProductName.GoldEggs03, callbackFunction+"103", string.Empty);
		}else if(count.text.Equals("468")) {
			PayToolkit.GetInstance().Pay(ProductName.GoldEggs04, callbackFunction+"104", string.Empty);
		}
	}
	
	/// <summary>
	/// Tab clicks set the tab and redo only the tabs, not the balances or the powerup bar.
	/// </summary>
	public void OnShopLolipopTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 1;
		UpdateTabButtons();
	}

	public void OnShopGoldeggTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 2;
		UpdateTabButtons();
	}

	public void OnShopEnergyTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 3;
		UpdateTabButtons();
	}

	public void OnShopPowerupTabClick() {
		SoundManager.PlaySfxClickButton();
		iCurrentTab = 4;
		UpdateTabButtons();
	}

	/// <summary>
	/// For each of the three powerups, a positive count shows "X" plus the count and an on sprite,
	/// so a count of 3 shows X3. Otherwise the indicator shows X0 and an off sprite.
	/// </summary>
	private void UpdatePowerupBar() {
		PowerupItemAttribute powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if(powerup.count > 0) {
			kaijuIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_kaijuchongci_on";
			kaijuIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + powerup.count.ToString();
		}else {
			kaijuIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_siwangchongci_off";
			kaijuIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + 0;
		}

		powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if(powerup.count > 0) {
			siwangIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_siwangchongci_on";
			siwangIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + powerup.count.ToString();
		}else {
			siwangIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_siwangchongci_off";
			siwangIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + 0;
		}

		powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if(powerup.count > 0) {
			extraBloodIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_extrablood_on";
			extraBloodIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + powerup.count.ToString();
		}else {
			extraBloodIndicator.GetComponent<UISprite>().spriteName = "shop_bottom_extrablood_off";
			extraBloodIndicator.FindChild("Label").GetComponent<UILabel>().text = "X" + 0;
		}
	}

	/// <summary>
	/// Hands control back to MainSceneUI; when GameGUI had no such component, nothing happens.
	/// </summary>
	public void OnBackBtnClick() {
		if(mainPanel != null) {
			mainPanel.OnShopBackBtnClick();
		}
	}

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
