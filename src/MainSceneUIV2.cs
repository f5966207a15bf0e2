/*
 * Switches the main scene between its UI panels and handles replies from the store and from gift
 * codes. ShowPanel builds a panel from a Resources prefab under UI Root the first time its id is
 * asked for and reactivates it on later calls. It then hides every other panel tracked in
 * panelList. Start runs the daily reset, opens the daily panel after 0.2 s and sets the main
 * panel's task button after 0.3 s. BuyLibao starts purchases through the pay SDK, and OnPaySuccess
 * acts on the reply for the pet pack.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class MainSceneUIV2 : MonoBehaviour
{
	/// <summary>
	/// This is static, so it keeps counting across scene loads; Start adds one each time this
	/// scene's UI starts.
	/// </summary>
	public static int iEnterMainCount   = 0;

	public const int UI_DAILYPANEL      = 0;
	public const int UI_MAINPANEL       = 1;
	public const int UI_PETPANEL        = 2;
	public const int UI_PETGALLERYPANLE = 3;
	public const int UI_SHOPPANEL       = 4;
	public const int UI_AHIEVEPANEL     = 5;
	public const int UI_GACHAPANEL 		= 6;

	public const int UI_SETTINGPANEL    = 7;
	public const int UI_TOUSUPANEL      = 8;
	public const int UI_FEEDBACKPANEL   = 9;
	public const int UI_HELPPANEL       = 10;
	public const int UI_ABOUTPANEL      = 11;
	public const int UI_WULINGPANEL     = 12;

	// main panel
	private Transform mainPanel;

	// pet menu
	private Transform petPanel;

	// daily panel
	private Transform dailyPanel;

	// pet gallery
	private Transform petGalleryPanel;

	// shop
	private Transform shopPanel;

	// gacha
	private Transform gachaPanel;

	// setting
	private Transform settingPanel;

	// tousu
	private Transform tousuPanel;

	// about panel
	private Transform aboutPanel;

	// feedback panel
	private Transform feedbackPanel;

	// help panel
	private Transform helpPanel;

	// achievement panel
	private Transform achievementPanel;

	// wuling panel
	private Transform wulingPanel;

	GameObject uiRoot;
	Transform currentPanel;
	int iCurrentPanelId;
	int iLastPanelId;
	Transform lastPanel;
	/// <summary>
	/// Holds every panel shown so far, so ShowPanel can hide all but the current one; ShowPanel
	/// also prunes destroyed panels from it.
	/// </summary>
	List<Transform> panelList = new List<Transform>();

	int currentday;

	void Awake()
	{
		// UI Root and its Main Panel child must already be in the scene, because the main panel is
		// the only one not built from a prefab. Seeding panelList with it lets ShowPanel hide it
		// when another panel opens.
		uiRoot = GameObject.Find("UI Root");
		mainPanel = uiRoot.transform.FindChild("Main Panel");
		panelList.Add(mainPanel);

		iCurrentPanelId = UI_MAINPANEL;
		currentPanel = mainPanel;
		lastPanel = mainPanel;
		iLastPanelId = UI_MAINPANEL;
	}
	
	void Start () 
	{
		AndroidPlugin.SetScreenRotation();

		// WaitForSeconds counts scaled time, so a timeScale left at 0 would stall the delayed
		// coroutines below. fixedDeltaTime is set back to 0.02 s as well.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;

		currentday = GameData.GetDay();

		// On day 0 all seven daily award flags, indices 0 to 6, are cleared.
		if( currentday == 0)
		{
			for(int i = 0;i<7;i++)
				GameData.ResetDailyAwardCollected(i);
		}

		// Any day of 0 or more resets the daily tasks and opens the daily panel. A negative day
		// reloads the saved tasks instead and opens no daily panel.
		if ( currentday >= 0 )
		{
			DailyTaskConfig.ResetDailyTasks();

			// load daily award panel
			StartCoroutine(ShowDailyPanel());

			// play maion scene music
			SoundManager.PlayMainSceneMusic();
		}
		else
		{
			DailyTaskConfig.LoadDailyTasks();

			// play maion scene music
			SoundManager.PlayMainSceneMusic();
		}

		// This starts in both branches; its 0.3 s wait lets it run after the daily panel's 0.2 s
		// coroutine.
		StartCoroutine(UpdateTaskState());

		iEnterMainCount++;
	}

	IEnumerator ShowDailyPanel()
	{
		// delay a moment to show daily panel
		yield return new WaitForSeconds(0.2f);

		// show daily panel
		ShowPanel(UI_DAILYPANEL);
	}

	/// <summary>
	/// Lights the main panel's task button when any achievement or daily task is complete and
	/// clears it otherwise. ShowPanel repeats this check each time the main panel is shown.
	/// </summary>
	IEnumerator UpdateTaskState()
	{
		yield return new WaitForSeconds(0.3f);

		if (AchievementsConfig.hasCompleteTasks() ||
			DailyTaskConfig.HasCompleteTasks())
		{
			mainPanel.GetComponent<MainPanel>().UpdateTaskBtnState(true);
		}
		else
		{
			mainPanel.GetComponent<MainPanel>().UpdateTaskBtnState(false);
		}
	}

	/// <summary>
	/// Each known pack index maps to one SDK product and two event strings. The strings name the
	/// GameGUI object and this class's OnPaySuccess or OnPayFail, followed by a per-pack suffix. An
	/// index matching none of them only plays the click sound and logs.
	/// </summary>
	public void BuyLibao(int index)
	{
		SoundManager.PlaySfxClickButton();

		Debug.Log("Buy libao " + index);

		var successEvt ="GameGUI|OnPaySuccess|";
		var failEvt ="GameGUI|OnPayFail|";
		
		if (index == LibaoAttribute.LIBAO_SUPER)              // 全部解锁宝物
		    AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.SuperUnlockBags,successEvt+"115",failEvt+"115");
        else if (index == LibaoAttribute.LIBAO_RES)     // 资源大礼包
                AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.ResourceBags,successEvt+"116",failEvt+"116");
		else if (index == LibaoAttribute.LIBAO_XINSHOU)       // 新手大礼包
				AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.XinShouBags,successEvt+"117",failEvt+"117");
		else if (index == LibaoAttribute.LIBAO_PETS)          // 宠物大礼包
				AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.PetsBags,successEvt+"119",failEvt+"119");
		else if (index == LibaoAttribute.LIBAO_POWERUPS)      // 能力大礼包
				AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.PowerBags,successEvt+"120",failEvt+"120");
		else if (index == LibaoAttribute.LIBAO_DAIMENG)       // 歹萌大礼包
				AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.DaimengBags,successEvt+"121",failEvt+"121");
		else if (index == LibaoAttribute.LIBAO_ZHUANGB)       // 装备大礼包
				AnyPaySDK.PayToolkit.GetInstance().Pay (AnyPaySDK.ProductName.ZhuangbBags,successEvt+"122",failEvt+"122");
		
	}

	private void OnPayFail(string id)
	{
	}

	/// <summary>
	/// Acts only on an id containing "119", the suffix BuyLibao gives LIBAO_PETS. It grants the
	/// pack, and if the pet panel is open its list is rebuilt.
	/// </summary>
	private void OnPaySuccess(string id)
	{
		if (id.Contains("119"))
		{
			LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			libao.OnLibaoRecieved();

			if(petPanel != null &&	petPanel.gameObject.activeSelf)
			{
				petPanel.GetComponent<PetPanelV2>().InitPetList();
			}
		}
	}

	// The native gift-code dialog answers here (UnitySendMessage "GameGUI", "OnGameCode"):
	// "ok|<code>" when its server accepts the code, anything else when it refuses it.
	private void OnGameCode(string result)
	{
		// Substring(3) drops the "ok|" prefix. A code already saved is treated like a refusal, so
		// each code grants its gift only once.
		if (result.StartsWith("ok|") && !GameData.IsGameCodeUsed(result.Substring(3)))
		{
			GameData.SaveGameCode(result.Substring(3));
			GameEventManager.TriggerShowGamecodeGift();
		}
		else
		{
			GameEventManager.TriggerShowGamecodeError();
		}
	}
	
	public int GetCurrentPanelID()
	{
		return iCurrentPanelId;
	}

	/// <summary>
	/// param defaults to 1 and is read only by the shop's SetPanel and by the gacha panel;
	/// UIBasePanel's plus buttons pass 1, 2 and 3. An id with no case here, such as
	/// UI_FEEDBACKPANEL, still becomes iCurrentPanelId while currentPanel stays the panel shown
	/// before.
	/// </summary>
	public void ShowPanel(int id, int param = 1)
	{
		iCurrentPanelId = id;

		switch(id)
		{
		case UI_DAILYPANEL:

			// On the first call only, the daily panel is built, placed at y 1100, renamed, filled
			// for currentday and told to show itself. Later calls just reactivate it without
			// refilling it.
			if (dailyPanel == null)
			{
				GameObject dailyPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/DailyAward Panel V2"));
		        dailyPanel = dailyPanelObj.transform;
				DailyawardPanel dailypanel = dailyPanel.GetComponent<DailyawardPanel>();
				dailyPanel.name = "DailyAward Panel";
				dailyPanel.transform.localPosition = new Vector3(0, 1100, 0);
				dailypanel.UpdateDailyPanel(currentday);

				dailypanel.ShowPanel();
			}
			else
			{			
				dailyPanel.gameObject.SetActive(true);
			}

			currentPanel = dailyPanel;

			break;

		case UI_MAINPANEL:
			// The task button is refreshed on every return to the main panel, not only at start.
			mainPanel.gameObject.SetActive(true);
			currentPanel = mainPanel;

			if (AchievementsConfig.hasCompleteTasks() ||
				DailyTaskConfig.HasCompleteTasks())
			{
				mainPanel.GetComponent<MainPanel>().UpdateTaskBtnState(true);
			}
			else
			{
				mainPanel.GetComponent<MainPanel>().UpdateTaskBtnState(false);
			}

			break;

			case UI_PETPANEL:

			if (petPanel == null)
			{
				GameObject petPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Pet Panel V2"));
		        petPanel = petPanelObj.transform;
			}
			else
			{
				petPanel.gameObject.SetActive(true);
			}

			currentPanel = petPanel;

			break;

		case UI_PETGALLERYPANLE:

			if (petGalleryPanel == null)
			{
					GameObject petGalleryPanelObj = NGUITools.AddChild(
			        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Pet Gallery Panel V2"));
			        petGalleryPanel = petGalleryPanelObj.transform;			
			}
			else
			{
				petGalleryPanel.gameObject.SetActive(true);
			}

			currentPanel = petGalleryPanel;
			break;

		case UI_SHOPPANEL:

			if (shopPanel == null)
			{
				GameObject shopPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Shop Panel V2"));
		        shopPanel = shopPanelObj.transform;
			}
			else
			{
				shopPanel.gameObject.SetActive(true);
			}

			// SetPanel runs both on first build and on every reopen, so each call's param takes
			// effect.
			shopPanel.GetComponent<ShopPanelV2>().SetPanel(param);

			currentPanel = shopPanel;

			break;

		case UI_AHIEVEPANEL:

			if (achievementPanel == null)
			{
				GameObject achievementPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Achievement Panel V2"));
				achievementPanel = achievementPanelObj.transform;
			}
			else
			{
				achievementPanel.gameObject.SetActive(true);
			}

			achievementPanel.GetComponent<AchievementPanelV2>().UpdatePanel();

			currentPanel = achievementPanel;

			break;

		case UI_GACHAPANEL:
			if (gachaPanel == null)
			{
				GameObject gachaPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Gacha Panel V2"));
		        gachaPanel = gachaPanelObj.transform;
		    }
		    else
		    {
		    	gachaPanel.gameObject.SetActive(true);
		    }

		    // The default of 1 leaves the gacha panel as it was; any other value goes to
		    // SetPrePanel.
		    if(param !=1)// from gacha preview
		    {
		    	gachaPanel.GetComponent<GachaPanelV2>().SetPrePanel(param);
		    }

		    currentPanel = gachaPanel;

			break;

		case UI_SETTINGPANEL:

			if (settingPanel == null)
			{
				GameObject settingPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Setting Panel V2"));
		        settingPanel = settingPanelObj.transform;
			}
			else
			{
				settingPanel.gameObject.SetActive(true);
			}

			currentPanel = settingPanel;

			break;

		case UI_TOUSUPANEL:
			if (tousuPanel == null)
			{
				GameObject tousuPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Tousu Panel"));
		        tousuPanel = tousuPanelObj.transform;
			}
			else
			{
				tousuPanel.gameObject.SetActive(true);
			}

			currentPanel = tousuPanel;

			break;

		case UI_ABOUTPANEL:
			if (aboutPanel == null)
			{
				GameObject aboutPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/About Panel V2"));
		        aboutPanel = aboutPanelObj.transform;
			}
			else
			{
				aboutPanel.gameObject.SetActive(true);
			}

			currentPanel = aboutPanel;

			break;

		case UI_HELPPANEL:
			if (helpPanel == null)
			{
				GameObject helpPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Help Panel V2"));
		        helpPanel = helpPanelObj.transform;
			}
			else
			{
				helpPanel.gameObject.SetActive(true);
			}

			currentPanel = helpPanel;

			break;

		case UI_WULINGPANEL:

			if (wulingPanel == null)
			{
				GameObject wulingPanelObj = NGUITools.AddChild(
		        	uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Wuling Panel"));
		        wulingPanel = wulingPanelObj.transform;
			}
			else
			{
				wulingPanel.gameObject.SetActive(true);
			}

			currentPanel = wulingPanel;

			break;
		}

		// Counts down, so removing a destroyed panel skips none of the others.
		for (int i = panelList.Count - 1; i >= 0; i--)
		{
			// Unity's overloaded == makes a destroyed panel compare equal to null, which is how
			// panels destroyed elsewhere are found.
			if (panelList[i] == null)
			{
				panelList.RemoveAt(i);			
			}
		}

		if (panelList.IndexOf(currentPanel) == -1)
		{
			panelList.Add(currentPanel);
		}

		// Deactivates every listed panel except currentPanel, leaving it the only active panel in
		// the list.
		foreach (Transform t in panelList)
		{
			if (currentPanel != t)
			{
				t.gameObject.SetActive(false);
			}
		}
	}
}
