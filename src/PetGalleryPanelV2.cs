/*
 * Drives a pet gallery panel: it builds one grid item per pet in PlayerConfig.pets, shows the
 * selected pet's art, level, skill value and action buttons, and carries out level upgrades paid
 * in lollipops or gold eggs, or a paid jump to max level. Mouse clicks and keyboard or D-pad input
 * both end in OnButtonClick, which dispatches on the clicked object's name. Keyboard focus is a
 * small state machine: SetFocus picks the next button from the arrow direction and which buttons
 * UpdateContent left active, UpdatePos moves handFocus onto it, and OnConfirmClick presses it.
 * iPetId is the shared selection that UpdatePetGrid, UpdateContent and both upgrade paths read.
 */
using UnityEngine;
using System.Collections.Generic;

////////////////////////////
//  PetGalleryPanelV2.cs  //
////////////////////////////
public class PetGalleryPanelV2 : UIBasePanel
{
	/// <summary>
	/// Focus ids held in iCurrentFocusId; they are compared by value and are not grid or child
	/// indices.
	/// </summary>
	private static int BTN_BACK = 1;
	private static int BTN_UPGRADE = 2;
	private static int BTN_MAXUPGRADE = 3;
	private static int BTN_HUOQU = 4;
	private static int BTN_CHOUJIANG = 5;
	
	/// <summary>
	/// Direction codes passed to SetFocus.
	/// </summary>
	private static int LEFT_DIR = 1;
	private static int RIGHT_DIR = 2;
	private static int UP_DIR = 3;
	private static int DOWN_DIR = 4;
	
	Transform gachaBtn;
    Transform petGrid;
    Transform backBtn;

    /// <summary>
    /// Id of the selected pet. It is compared with PetAttribute.id and with the number after the
    /// last underscore in grid item names.
    /// </summary>
    int iPetId;
    Transform petContent;
    Transform petContentClass;
    Transform petContentName;
    Transform petContentLevelProgress;
    Transform petContentLevelLabel;
    Transform petContentSkillProgress;
    Transform petContentSkillLabel;
    Transform petContentSkillDesp;
    Transform petContentUpgradeBtn;
    Transform petContentMaxUpgradeBtn;
    Transform petContentUseBtn;
    Transform petContentHuoquBtn;
    Transform petContentMaxStamp;

    ParticleSystem[] particles;
   
	/// <summary>
	/// Which BTN_ button has keyboard focus.
	/// </summary>
	int iCurrentFocusId;
	/// <summary>
	/// Grid child index for Up and Down arrow browsing, kept between 0 and 12.
	/// </summary>
	int iPetFocusId;
	
	void Awake()
    {
        // iPetId is set here, before Start, so InitPetGrid and UpdateContent already see pet 0 as
        // selected.
        base.Awake();     
        iPetId = 0;
    }

    // Use this for initialization
    void Start()
    {
        gachaBtn = transform.FindChild("Choujiang");
        petGrid = transform.FindChild("Scroll View/Grid");
        backBtn = transform.FindChild("Back Button");

        // Every transform is looked up before InitPetGrid and UpdateContent run, because both use
        // these fields at once.
        petContent = transform.FindChild("Content");
        petContentClass = petContent.FindChild("Class");
        petContentName = petContent.FindChild("Name");
        petContentLevelProgress = petContent.FindChild("Level Container/Level Progress Bar");
        petContentLevelLabel = petContent.FindChild("Level Container/Level Text");
        petContentSkillProgress = petContent.FindChild("Skill Container/Skill Progress Bar");
        petContentSkillLabel = petContent.FindChild("Skill Container/Skill Text");
        petContentSkillDesp = petContent.FindChild("Skill Desp");
        petContentUpgradeBtn = petContent.FindChild("Upgrade Button");
        petContentMaxUpgradeBtn = petContent.FindChild("Max Button");
        petContentUseBtn = petContent.FindChild("Use Button");
        petContentHuoquBtn = petContent.FindChild("Choujiang Button");
        petContentMaxStamp = petContent.FindChild("Max Stamp");

        petContentMaxUpgradeBtn.FindChild("Label").GetComponent<UILabel>().text = "4[b]元 满级[/b]";

        UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(gachaBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(petContentUpgradeBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(petContentMaxUpgradeBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(petContentUseBtn.gameObject).onClick = OnButtonClick;
        UIEventListener.Get(petContentHuoquBtn.gameObject).onClick = OnButtonClick;

        // The grid is built before UpdateContent, so the selected item's highlight and the details
        // show the same pet.
        InitPetGrid();
        UpdateContent();

        particles = petContent.FindChild("chongwushengji_fx").GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in particles)
        {
            // Setting this on sharedMaterial changes the material for every renderer that shares
            // it, not only this effect.
            particle.renderer.sharedMaterial.renderQueue = 3000;
        }

        shengjiParticle = petContent.FindChild("chongwushengji_fx").gameObject;
      
        // The upgrade effect stays hidden until a paid upgrade in OnPetUpgradeBtnClick turns it
        // on.
        shengjiParticle.SetActive(false);
		
		iPetFocusId = 0;
	    // Focus starts on the back button, and UpdatePos puts handFocus there before any key is
	    // pressed.
	    iCurrentFocusId = BTN_BACK;
		UpdatePos();
    }

    void OnEnable()
    {
        UpdateTopbar();
    }

    void OnDisable()
    {
        // The panel destroys itself when disabled, so showing it again needs a new instance, which
        // then rebuilds the grid in Start.
        Destroy(gameObject);
    }

    GameObject shengjiParticle;
    				
	void Update()
	{
		// While a tip popup is open, all other input is swallowed. Confirm or Escape only closes
		// the popup and does not go back.
		if(tipPopup !=null)
		{
			if(Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2) || Input.GetKeyDown(KeyCode.Escape))
				Destroy(tipPopup);
			return;
		}
		
		if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			SetFocus(LEFT_DIR);
			UpdatePos();
		}
		else if(Input.GetKeyDown(KeyCode.RightArrow))
		{
			SetFocus(RIGHT_DIR);
			UpdatePos();
		}
		
		else if(Input.GetKeyDown(KeyCode.UpArrow))
		{
			// Up and Down pick a grid child by index, center the scroll view on it and reuse the
			// item-click path. For example, from index 12, Down stays at 12 and clicks that item
			// again.
			iPetFocusId --;
			if(iPetFocusId < 0)
				iPetFocusId = 0;
			Transform tChild = petGrid.GetComponent<UIGrid>().GetChild(iPetFocusId);
			petGrid.GetComponent<UICenterOnChild>().CenterOn(tChild);
			OnButtonClick(tChild.gameObject);
		}
		else if(Input.GetKeyDown(KeyCode.DownArrow))
		{
			iPetFocusId ++;
			if(iPetFocusId > 12)
				iPetFocusId = 12;
			Transform tChild = petGrid.GetComponent<UIGrid>().GetChild(iPetFocusId);
			petGrid.GetComponent<UICenterOnChild>().CenterOn(tChild);
			OnButtonClick(tChild.gameObject);
		}
		
		else if(Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2))
		{
			// Confirm presses whichever button holds keyboard focus. Pet selection never goes
			// through focus.
			OnConfirmClick();
        }
		else if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnButtonClick(backBtn.gameObject);
		}
	}
	
	/// <summary>
	/// Moves focus from the current button in the given direction, skipping buttons that
	/// UpdateContent hid. If no case matches, focus stays where it is. For example, from BTN_BACK
	/// with Left on a locked pet, only the Huoqu button is active, so focus goes to BTN_HUOQU.
	/// </summary>
	void SetFocus(int type)
	{
		
		if(iCurrentFocusId == BTN_BACK)
		{
			if(type == LEFT_DIR)
			{
				if(petContentMaxUpgradeBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_MAXUPGRADE;
					return;
				}
				
				if(petContentUpgradeBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_UPGRADE;
					return;
				}
				
				if(petContentHuoquBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_HUOQU;
					return;
				}
			}
		}
		
		else if(iCurrentFocusId == BTN_MAXUPGRADE)
		{
			if(type == LEFT_DIR)
			{
				// No activity check is made here. UpdateContent shows the Max button only together
				// with the Upgrade button.
				iCurrentFocusId = BTN_UPGRADE;
				return;
			}
			
			if(type == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_BACK;
				return;
			}
		}
		
		else if(iCurrentFocusId == BTN_UPGRADE)
		{
			if(type == LEFT_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
				return;
			}
			if(type == RIGHT_DIR)
			{
				if(petContentMaxUpgradeBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_MAXUPGRADE;
					return;
				}
				if(petContentHuoquBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_HUOQU;
					return;
				}
			}
		}
		else if(iCurrentFocusId == BTN_CHOUJIANG)
		{
			if(type == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_BACK;
				return;
			}
			if(type == DOWN_DIR)
			{
				if(petContentUpgradeBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_UPGRADE;
					return;
				}
				if(petContentMaxUpgradeBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_MAXUPGRADE;
					return;
				}
				if(petContentHuoquBtn.gameObject.activeSelf)
				{
					iCurrentFocusId = BTN_HUOQU;
					return;
				}
			}
		}
		else if(iCurrentFocusId == BTN_HUOQU)
		{
			if(type == LEFT_DIR)
			{
				iCurrentFocusId = BTN_CHOUJIANG;
			}
			else if(type == RIGHT_DIR)
			{
				iCurrentFocusId = BTN_BACK;
			}
		}
	}
	
	/// <summary>
	/// Only moves the hand marker. It must follow every SetFocus call, or the marker and the
	/// confirm target drift apart.
	/// </summary>
	void UpdatePos()
	{
		if (iCurrentFocusId ==BTN_BACK)
		{
			handFocus.transform.position = backBtn.position;
		}
		else if (iCurrentFocusId == BTN_CHOUJIANG)
		{
			handFocus.transform.position = gachaBtn.position;
		}
		else if(iCurrentFocusId == BTN_UPGRADE)
		{
			handFocus.transform.position = petContentUpgradeBtn.position;
		}
		else if(iCurrentFocusId == BTN_MAXUPGRADE)
		{
			handFocus.transform.position = petContentMaxUpgradeBtn.position;
		}
		else if (iCurrentFocusId == BTN_HUOQU)
		{
			handFocus.transform.position = petContentHuoquBtn.position;
		}
	}
	
	/// <summary>
	/// Sends the focused button through the same OnButtonClick path as a mouse click, so the
	/// keyboard needs no separate handling.
	/// </summary>
	void OnConfirmClick()
	{
		if (iCurrentFocusId ==BTN_BACK)
		{
			OnButtonClick(backBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_CHOUJIANG)
		{
			OnButtonClick(gachaBtn.gameObject);
		}
		else if(iCurrentFocusId == BTN_UPGRADE)
		{
			OnButtonClick(petContentUpgradeBtn.gameObject);
		}
		else if(iCurrentFocusId == BTN_MAXUPGRADE)
		{
			OnButtonClick(petContentMaxUpgradeBtn.gameObject);
		}
		else if (iCurrentFocusId == BTN_HUOQU)
		{
			OnButtonClick(petContentHuoquBtn.gameObject);
		}
	}

    /// <summary>
    /// Each item is named "Pet Gallery Item_" plus the pet id. OnButtonClick and UpdatePetGrid read
    /// the id back from that name, so the naming must stay in step with both.
    /// </summary>
    void InitPetGrid()
    {
        UIGrid uigrid = petGrid.GetComponent<UIGrid>();

        foreach (PetAttribute petItem in PlayerConfig.pets)
        {
            GameObject go = NGUITools.AddChild(petGrid.gameObject,
                Resources.Load("UI/MainsceneV2/Pet Gallery Item") as GameObject);
            go.name = "Pet Gallery Item_" + petItem.id;
            if (iPetId == petItem.id)
            {
                go.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_on";
            }
            else
            {
                go.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_off";
            }
            go.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = "reward_" + petItem.imagename;
            go.transform.FindChild("Level").GetComponent<UISprite>().spriteName = petItem.GetClassStr();
            go.transform.FindChild("Name").GetComponent<UILabel>().text = petItem.displayName;

            UIEventListener.Get(go).onClick = OnButtonClick;
        }

        // repositionNow asks the NGUI grid to lay out the new children on its next update, not
        // right away.
        uigrid.repositionNow = true;
	}
	
	/// <summary>
	/// Only swaps each item's background between the on and off sprite. For example, "Pet Gallery
	/// Item_7" splits on '_' to the last part "7", and that item lights up when iPetId is 7.
	/// </summary>
	void UpdatePetGrid()
    {
        UIGrid uigrid = petGrid.GetComponent<UIGrid>();
        List<Transform> uigridChildList = uigrid.GetChildListEx();
        foreach (Transform child in uigridChildList)
        {
            string name = child.name;
            string[] val = name.Split('_');
            int temp;
            int.TryParse(val[val.Length - 1], out temp);
            if (iPetId == temp)
            {
                child.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_on";
            }
            else
            {
                child.transform.FindChild("Bg").GetComponent<UISprite>().spriteName = "chongwu_gallery_item_off";
            }
        }
    }
	
	/// <summary>
	/// Turns on only the selected pet's art child under Content, found by its imagename, for pet
	/// ids 0 to 12. It then fills in the details and chooses the buttons: a locked pet shows only
	/// the Huoqu button, a pet at max level shows only the max stamp, and any other pet shows
	/// Upgrade and Max. The Use button is hidden in every case.
	/// </summary>
	void UpdateContent()
    {
        for (int i = 0; i < 13; i++)
        {
            PetAttribute petItem = PlayerConfig.GetPet(i);
            string path = "Content/" + petItem.imagename;
            if (i == iPetId)
            {
                transform.FindChild(path).gameObject.SetActive(true);
            }
            else
            {
                transform.FindChild(path).gameObject.SetActive(false);
            }
        }

        PetAttribute petAttribute = PlayerConfig.GetPet(iPetId);
      
        petContentClass.GetComponent<UISprite>().spriteName = petAttribute.GetClassStr();
        petContentName.GetComponent<UILabel>().text = "[b]" + petAttribute.displayName + "[/b]";
        // Fill ratio of level to maxLevel, for example level 3 of 10 gives 0.3.
        petContentLevelProgress.GetComponent<UISlider>().value = (float)petAttribute.level / (float)petAttribute.maxLevel;
        petContentLevelLabel.GetComponent<UILabel>().text = "Lv " + petAttribute.level + "/" + petAttribute.maxLevel;
        float curBuf = petAttribute.getcurBufValue(petAttribute.bufType);

        // Values under 1 are shown as percentages. For example, 0.15 with maxbuf 0.3 reads
        // "15%/30%", while 2 with maxbuf 5 reads "2/5".
        if (curBuf < 1)
        {
            petContentSkillLabel.GetComponent<UILabel>().text = petAttribute.getcurBufValue(petAttribute.bufType)*100 + "%" + "/" + petAttribute.maxbuf*100 + "%";
        }
        else
        {
            petContentSkillLabel.GetComponent<UILabel>().text = petAttribute.getcurBufValue(petAttribute.bufType) + "/" + petAttribute.maxbuf;
        }

        petContentSkillProgress.GetComponent<UISlider>().value = petAttribute.getcurBufValue(petAttribute.bufType) / petAttribute.maxbuf;

        petContentSkillDesp.GetComponent<UILabel>().text = "技能描述: " + petAttribute.bufDesp;

        
        if (petAttribute.isLocked)
        {
            petContentUpgradeBtn.gameObject.SetActive(false);
            petContentMaxUpgradeBtn.gameObject.SetActive(false);
            petContentMaxStamp.gameObject.SetActive(false);
            petContentUseBtn.gameObject.SetActive(false);
            petContentHuoquBtn.gameObject.SetActive(true);
        }
        else if (petAttribute.level >= petAttribute.maxLevel)
        {
            petContentUpgradeBtn.gameObject.SetActive(false);
            petContentMaxUpgradeBtn.gameObject.SetActive(false);
            petContentMaxStamp.gameObject.SetActive(true);
            petContentUseBtn.gameObject.SetActive(false);
            petContentHuoquBtn.gameObject.SetActive(false);
        }
        else
        {
            petContentUpgradeBtn.gameObject.SetActive(true);
            petContentMaxUpgradeBtn.gameObject.SetActive(true);
            petContentMaxStamp.gameObject.SetActive(false);
            petContentUseBtn.gameObject.SetActive(false);
            petContentHuoquBtn.gameObject.SetActive(false);

            petContentUpgradeBtn.GetComponent<UIButton>().enabled = true;

            // The upgrade button's sprite and price label follow the currency that
            // OnPetUpgradeBtnClick will charge.
            if (petAttribute.upgradePriceType == ConsumeType.LOLIPOP)
            {
                petContentUpgradeBtn.GetComponent<UIButton>().normalSprite =
                    "chongwu_gallery_upgrade_lolipop";
                petContentUpgradeBtn.GetComponent<UISprite>().spriteName =
                    "chongwu_gallery_upgrade_lolipop";
                petContentUpgradeBtn.FindChild("Price").GetComponent<UILabel>().text =
                    petAttribute.upgradPrice.ToString(); ;
            }
            else if (petAttribute.upgradePriceType == ConsumeType.GOLDEGG)
            {
                petContentUpgradeBtn.GetComponent<UIButton>().normalSprite =
                    "chongwu_gallery_upgrade_goldegg";
                petContentUpgradeBtn.GetComponent<UISprite>().spriteName =
                    "chongwu_gallery_upgrade_goldegg";
                petContentUpgradeBtn.FindChild("Price").GetComponent<UILabel>().text =
                    petAttribute.upgradPrice.ToString(); ;
            }

            petContentUpgradeBtn.FindChild("Price").gameObject.SetActive(true);
        }
    }

    void OnButtonClick(GameObject button)
    {
        SoundManager.PlaySfxClickButton();
        // The base handler runs first, before this panel's own dispatch by name.
        base.OnButtonClick(button);

        if (button.name.Equals(backBtn.name))
        {
            mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL, 1);                            
        }
        else if (button.name.Equals(gachaBtn.name))
        {
            mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
        }
        else if (button.name.StartsWith("Pet Gallery Item"))
        {
            Debug.Log("pet gallery item click "  + button.name);
            string value = button.name.Substring("Pet Gallery Item_".Length);
            int temp;
            int.TryParse(value, out temp);
            iPetId = temp;
            UpdatePetGrid();
            UpdateContent();
        }
        else if (button.name.Equals(petContentUpgradeBtn.name))
        {
            OnPetUpgradeBtnClick(button);            
        }
        else if (button.name.Equals(petContentMaxUpgradeBtn.name))
        {
            // The task string names this panel's scene path and OnPaySuccess. The "112" suffix is
            // what OnPaySuccess looks for in the id it gets back.
            string inTaskName = "UI Root/Pet Gallery Panel V2(Clone)|OnPaySuccess|";
            AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetMaxUpgrade,  inTaskName+"112","");                                                                            
        }
        else if (button.name.Equals(petContentHuoquBtn.name))
        {
            mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL, 1);
        }
    }

    /// <summary>
    /// Result of the max-level purchase. Any id containing "112" puts the selected pet at maxLevel,
    /// saves the pet config and redraws the panel, which then shows the max stamp.
    /// </summary>
    void OnPaySuccess(string id)
    {
        if (id.Contains("112"))
        {
            PetAttribute petAttribute = PlayerConfig.GetPet(iPetId);
            petAttribute.level = petAttribute.maxLevel;
            PlayerConfig.GetPetAttribute(petAttribute.id, petAttribute.level);
            PlayerConfig.SavePetConfig();
            UpdateContent();
        }
    }
		
	/// <summary>
	/// Charges one level of upgrade. A pet already at max is clamped and redrawn with no charge. If
	/// the player has too little of the needed currency, a tip popup opens and nothing changes.
	/// Otherwise the price is deducted, the spending is recorded in the purchase, achievement and
	/// daily-task counters, the level rises by one and the player config is saved.
	/// </summary>
	void OnPetUpgradeBtnClick(GameObject button)
    {
        SoundManager.PlaySfxClickButton();
        
        PetAttribute petAttribute = PlayerConfig.GetPet(iPetId);

        Debug.Log("pet attribut " + petAttribute.level);

        if (petAttribute.level >= petAttribute.maxLevel)
        {
            petAttribute.level = petAttribute.maxLevel;
            UpdateContent();

            UpdatePetGrid(); 
            return;
        }

        // pay only becomes false for the two known currencies when the price is more than the
        // balance. An equal balance is enough.
        bool pay = true;

        if (petAttribute.upgradePriceType == ConsumeType.LOLIPOP)
        {
            if (petAttribute.upgradPrice > GameData.LolipopNum)
            {
                pay = false;
            }
        }
        else if (petAttribute.upgradePriceType == ConsumeType.GOLDEGG)
        {
            if (petAttribute.upgradPrice > GameData.GoldEggNum)
            {
                pay = false;
            }
        }

        if (pay == true)
        {
            if (petAttribute.upgradePriceType == ConsumeType.LOLIPOP)
            {
                GameData.LolipopNum -= petAttribute.upgradPrice;

                // Lollipop spending is passed to OnPurchase divided by 50, for example a price of
                // 200 becomes 4.0. Gold eggs are passed at face value.
                TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, petAttribute.upgradPrice / 50d);

                AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
                ach.currentCount += petAttribute.upgradPrice;
                ach.SaveAttribute();

                DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
                // The daily task can be missing, so it is only counted when GetDailyTask returns
                // one.
                if (dt != null)
                {
                    dt.currentCount += petAttribute.upgradPrice;
                    dt.SaveAttribute();
                }     
       
                shengjiParticle.SetActive(true);
            }
            else if (petAttribute.upgradePriceType == ConsumeType.GOLDEGG)
            {
                GameData.GoldEggNum -= petAttribute.upgradPrice;
                
                TDGAUtils.GetInstance().OnPurchase("pet upgrade", 1, petAttribute.upgradPrice);

                shengjiParticle.SetActive(true);
            }

            UpdateTopbar();

            DailyTaskAttribute dt2 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_UPGRADE_PET);
            if (dt2 != null)
            {
                dt2.currentCount += 1;
                dt2.SaveAttribute();
            }   
        }
        else
        {
            // ShowTipPopup sets the popup that Update then waits on, so input stays blocked until
            // the player dismisses it.
            ShowTipPopup("您的棒棒糖不足，请到商店购买。", 0);
            return;
        }
                        
        // The level goes up only after payment succeeds, and UpdateContent then refreshes the bar
        // and switches to the max stamp once maxLevel is reached.
        petAttribute.level += 1;
        PlayerConfig.GetPetAttribute(petAttribute.id, petAttribute.level);
        UpdateContent();

        PlayerConfig.SavePlayerConfig();
    }
}
