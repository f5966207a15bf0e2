/*
 * Runs a two-tab rewards screen, daily tasks and achievements, driven by mouse clicks or by arrow
 * keys moving a hand cursor. Awake builds both grids from the config classes, then every claim
 * path writes the updated attribute back with SaveAttribute, hides this panel and opens a Reward
 * Panel V2 listing what was granted. Grid rows carry their task or achievement id in their
 * GameObject name, and the click handlers parse it back out with Substring. Hiding the panel also
 * destroys it through OnDisable, so each claim ends this instance's life.
 */
using UnityEngine;
using System.Collections.Generic;
public class AchievementPanelV2  : UIBasePanel {
	
	Transform dailyPanelTopBar, achievePanelTopBar;
	Transform dailyTaskWidget,achieveWidget,activnessProgress;
	/// <summary>
	/// One slot per activeness chest; index i holds child "Box"+(i+1) and matches
	/// ActivenessAttribute(i).
	/// </summary>
	Transform[] activnessbox= new Transform[5];
	Transform dailyGrid, achieveGrid;
	Transform backBtn;
	/// <summary>
	/// True while the daily tab is shown; SwitchTab reads it, and SetFocus uses it to keep the
	/// cursor off Refresh on the achievement tab.
	/// </summary>
	bool bDailyFocus;
	Transform refreshButton,oneClickButton;
	/// <summary>
	/// Ids for the five buttons the keyboard cursor can rest on; iCurrentFocusId holds one of them.
	/// </summary>
	private static int BTN_BACK=1;
	private static int BTN_TOP_DAILY=2;
	private static int BTN_TOP_ACHIEVE=3;
	private static int BTN_REFRESH = 4;
	private static int BTN_ONECLICK = 5;
	/// <summary>
	/// Direction codes passed from Update to SetFocus.
	/// </summary>
	private static int LEFT_DIR=1;
	private static int RIGHT_DIR=2;
	private static int UP_DIR=3;
	private static int DOWN_DIR=4;
	
	private int iCurrentFocusId;
	void Awake () {
		
		base.Awake();
		backBtn = transform.FindChild ("Back Button");
		dailyPanelTopBar = transform.FindChild ("Board/TopLeftFocus");
		achievePanelTopBar = transform.FindChild ("Board/TopRightFocus");
		dailyTaskWidget = transform.FindChild ("DailyTask Widget");
		dailyGrid = dailyTaskWidget.FindChild ("Scroll View/Grid");
		activnessProgress= dailyTaskWidget.FindChild("Level Progress Bar");
		activnessbox[0]= dailyTaskWidget.FindChild("Box1");
		activnessbox[1]= dailyTaskWidget.FindChild("Box2");
		activnessbox[2]= dailyTaskWidget.FindChild("Box3");
		activnessbox[3]= dailyTaskWidget.FindChild("Box4");
		activnessbox[4]= dailyTaskWidget.FindChild("Box5");

		achieveWidget = transform.FindChild ("Achievement Widget");
		achieveGrid = achieveWidget.FindChild ("Scroll View/Grid");
		refreshButton = transform.FindChild("Board/Refresh Button");
		oneClickButton = transform.FindChild ("Board/Oneclick Button");

		// The daily tab is shown first, and both grids are built once here; later rebuilds come
		// from claims, refresh and one-click.
		bDailyFocus = true;
		SwitchTab ();
		UpdatePanel ();

		UIEventListener.Get(dailyPanelTopBar.gameObject).onClick = OnButtonClick; 
		UIEventListener.Get( achievePanelTopBar.gameObject ).onClick = OnButtonClick;
		UIEventListener.Get( backBtn.gameObject ).onClick = OnButtonClick;
		UIEventListener.Get( refreshButton.gameObject ).onClick = OnButtonClick;
		UIEventListener.Get (oneClickButton.gameObject).onClick = OnButtonClick;
	}
	// Use this for initialization
	void Start () {
		// The cursor starts on Back and is moved to it here.
		iCurrentFocusId = BTN_BACK;
		UpdatePos ();
	}
	GameObject rewardGo;
	// Update is called once per frame
	void Update () {
		// While a tip popup or reward object exists, all other keys are ignored this frame;
		// confirm or Escape only closes the tip popup.
		if(tipPopup != null || rewardGo != null){
			if(Input.GetKeyDown(GameState.DPAD_CENTER) ||Input.GetKeyDown(GameState.DPAD_CENTER1) ||Input.GetKeyDown(GameState.DPAD_CENTER2) || Input.GetKeyDown(KeyCode.Escape)){
				Destroy(tipPopup);
			}
			return;
		}
		// Each arrow key first changes iCurrentFocusId, then UpdatePos moves the hand to the
		// matching button.
		if (Input.GetKeyDown (KeyCode.LeftArrow)) {
			SetFocus (LEFT_DIR);
			UpdatePos ();
		} else if (Input.GetKeyDown (KeyCode.RightArrow)) {
			SetFocus (RIGHT_DIR);
			UpdatePos ();
		} else if (Input.GetKeyDown (KeyCode.UpArrow)) {
			SetFocus (UP_DIR);
			UpdatePos ();
		} else if (Input.GetKeyDown (KeyCode.DownArrow)) {
			SetFocus (DOWN_DIR);
			UpdatePos ();
		} else if (Input.GetKeyDown (GameState.DPAD_CENTER) || Input.GetKeyDown (GameState.DPAD_CENTER1) || Input.GetKeyDown (GameState.DPAD_CENTER2)) {		

			// Confirm acts as a click on whichever button the cursor is on.
			OnConfirmClick();

		}else if(Input.GetKeyDown(KeyCode.Escape)){
			// Escape behaves like clicking Back.
			OnButtonClick(backBtn.gameObject);

		}
	}
	
	/// <summary>
	/// Moves the focus id along a fixed map: Daily and Achieve tabs side by side with Back to the
	/// right, Refresh and One-click below them. Directions without an entry leave focus unchanged,
	/// e.g. Up from Back or Left from Daily.
	/// </summary>
	void SetFocus(int type){
		if (iCurrentFocusId == BTN_BACK) {
			if(type == LEFT_DIR){
				iCurrentFocusId = BTN_TOP_ACHIEVE;
			}else if( type == DOWN_DIR){
				iCurrentFocusId = BTN_TOP_ACHIEVE;
			}
		} else if (iCurrentFocusId == BTN_TOP_ACHIEVE) {
			if(type == LEFT_DIR){
				iCurrentFocusId = BTN_TOP_DAILY;
			}else if( type == RIGHT_DIR){
				iCurrentFocusId = BTN_BACK;
			}else if(type == UP_DIR){
				iCurrentFocusId = BTN_BACK;
			}else if(type == DOWN_DIR){
				iCurrentFocusId = BTN_ONECLICK;
			}
		} else if (iCurrentFocusId == BTN_TOP_DAILY) {
			if(type == RIGHT_DIR){
				iCurrentFocusId = BTN_TOP_ACHIEVE;
			}else if( type == DOWN_DIR){
				// Refresh is only active on the daily tab.
				if(bDailyFocus)
					iCurrentFocusId = BTN_REFRESH;
			}
		} else if (iCurrentFocusId == BTN_REFRESH) {
			if(type == RIGHT_DIR){
				iCurrentFocusId = BTN_ONECLICK;
			}else if( type == UP_DIR){
				iCurrentFocusId = BTN_TOP_DAILY;
			}
		} else if (iCurrentFocusId == BTN_ONECLICK) {
			if (type == LEFT_DIR) {
				if(bDailyFocus)
					iCurrentFocusId = BTN_REFRESH;
			}else if (type == UP_DIR) {
				iCurrentFocusId = BTN_TOP_ACHIEVE;
			}else if(type == RIGHT_DIR){
				iCurrentFocusId = BTN_BACK;
			}
		}
	}
	/// <summary>
	/// Places the hand sprite on the focused button's world position; an unknown id leaves it where
	/// it is.
	/// </summary>
	void UpdatePos(){
		if (iCurrentFocusId == BTN_BACK) {
			handFocus.transform.position = backBtn.position;
		} else if (iCurrentFocusId == BTN_TOP_ACHIEVE) {
			handFocus.transform.position = achievePanelTopBar.position;	
		} else if (iCurrentFocusId == BTN_TOP_DAILY) {
			handFocus.transform.position = dailyPanelTopBar.position;
		} else if (iCurrentFocusId == BTN_REFRESH) {
			handFocus.transform.position = refreshButton.position;
		} else if (iCurrentFocusId == BTN_ONECLICK) {
			handFocus.transform.position = oneClickButton.position;
		} 
	}
	/// <summary>
	/// Routes confirm through the same OnButtonClick used by mouse clicks, so both inputs share one
	/// code path.
	/// </summary>
	void OnConfirmClick(){
		if (iCurrentFocusId == BTN_BACK) {
			OnButtonClick(backBtn.gameObject);
		} else if (iCurrentFocusId == BTN_TOP_ACHIEVE) {
			OnButtonClick(achievePanelTopBar.gameObject);
		} else if (iCurrentFocusId == BTN_TOP_DAILY) {
			OnButtonClick(dailyPanelTopBar.gameObject);
		} else if (iCurrentFocusId == BTN_REFRESH) {
			OnButtonClick(refreshButton.gameObject);
		} else if (iCurrentFocusId == BTN_ONECLICK) {
			OnButtonClick(oneClickButton.gameObject);
		} 
	}
		
	void OnEnable(){
		UpdateTopbar ();
	}
	/// <summary>
	/// Rebuilds both grids; the daily rebuild also refreshes the activeness chests.
	/// </summary>
	public void UpdatePanel(){
		UpdateAchieveTaskGrid ();
		UpdateDailyTaskGrid ();
	}

	void UpdateAchieveTaskGrid(){
		UIGrid grid = achieveGrid.GetComponent<UIGrid> ();
		// DestroyImmediate lowers childCount at once; with a deferred Destroy this loop would
		// never end.
		while (grid.transform.childCount > 0) {
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}
		// Shows achievements with ids 1 to 18, one row each, named "achievement item"+id so
		// OnButtonClick can recover the id.
		for (int i=1; i<19; i++) {
			AchievementsAttribute cfg = AchievementsConfig.GetAchievement (i);
			cfg.SetDesp();
			GameObject item = NGUITools.AddChild (achieveGrid.gameObject,Resources.Load("UI/MainsceneV2/AchieveTask Item") as GameObject);
			item.name = "achievement item"+i;
			item.transform.FindChild("Task Name").GetComponent<UILabel>().text = "[b]"+cfg.desp+"[/b]";
			// Levels 0 to 2 index the reward tables; a finished achievement (level 3 or more) is
			// clamped to 2 and shown as full, e.g. level 3 with totalCount[2] = 50 shows "50/50".
			int level = cfg.level;
			if(level>2){
				level = 2;
				item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]"+cfg.totalCount[level]+"/"+cfg.totalCount[level]+"[/b]";
			}else{
			item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]"+cfg.currentCount+"/"+cfg.totalCount[level]+"[/b]";
			}
			// The gold shown is what the next claim will pay, price[level].
			item.transform.FindChild("Gold/Num").GetComponent<UILabel>().text = "[b]x"+cfg.price[level]+"[/b]";
			GameObject button = item.transform.FindChild("Button").gameObject;
			// The claim button routes to OnButtonClick, which finds the achievement by its
			// parent's name "achievement item"+id; a fully claimed one gets no handler.
			if(cfg.level<3)
				UIEventListener.Get(button).onClick =  OnButtonClick; //关键
			// Finished achievements keep a visible but disabled button with the claimed sprite and
			// skip the satisfied check below.
			if(cfg.level>=3){
				item.transform.FindChild("Button").gameObject.SetActive(true);
				item.transform.FindChild("Button").GetComponent<UIButton>().enabled = false;
				item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_yilingqu";
				item.transform.FindChild("Doing").gameObject.SetActive(false);
				continue;
			}
			// Below its target the row shows "Doing" instead of a claim button.
			if(!cfg.IsSatisfied()){
				//隐藏取回按钮
				item.transform.FindChild("Button").gameObject.SetActive(false);
				item.transform.FindChild("Doing").gameObject.SetActive(true);
			}else{
				item.transform.FindChild("Button").gameObject.SetActive(true);
				item.transform.FindChild("Doing").gameObject.SetActive(false);
				
			}
		}
		// Asks the UIGrid to lay out the new rows.
		grid.repositionNow = true;
	}
	void UpdateActivenessPart(){
		// The bar fills at 80 activeness, e.g. 40 gives 0.5; values above 80 are passed through
		// unclamped.
		activnessProgress.GetComponent<UISlider>().value = GameData.ActivenessNum / 80f;
		Debug.Log("GameData.ActivenessNum"+GameData.ActivenessNum);
		for(int i =0;i<5;i++){
			ActivenessAttribute boxattr = new ActivenessAttribute(i);
			// Each chest has three looks: locked (static, not clickable), reached and unopened
			// (pulsing, clickable), and opened (open sprite, not clickable).
			if(boxattr.IsEnableOpen(GameData.ActivenessNum)){
				//可以开启
				if(boxattr.IsBoxOpened()){
					activnessbox[i].GetComponent<TweenScale>().enabled = false;
					activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box"+(i+1)+"_open";
					activnessbox[i].GetComponent<UIButton>().enabled = false;
				}else{
					activnessbox[i].GetComponent<TweenScale>().enabled = true;
					activnessbox[i].GetComponent<TweenScale>().Play();
					activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box"+(i+1);
					activnessbox[i].GetComponent<UIButton>().enabled = true;
					UIEventListener.Get(activnessbox[i].gameObject).onClick = OnActiveBoxClick;
				}
				
			}else{
				activnessbox[i].GetComponent<TweenScale>().enabled = false;
				activnessbox[i].GetComponent<UISprite>().spriteName = "main_achieve_box"+(i+1);
				activnessbox[i].GetComponent<UIButton>().enabled = false;
			}
		}

	}
	void UpdateDailyTaskGrid(){
		UpdateActivenessPart ();
		UIGrid grid = dailyGrid.GetComponent<UIGrid> ();
		// Same immediate clear as the achievement grid, needed for the while loop to end.
		while (grid.transform.childCount > 0) {
			DestroyImmediate(grid.transform.GetChild(0).gameObject);
		}
		int[] ids = DailyTaskConfig.GetDailyTaskIDs ();
		for (int i=0; i<ids.Length; i++) {
			DailyTaskAttribute cfg= DailyTaskConfig.GetDailyTask(ids[i]);
			cfg.SetDesp();
			GameObject item = NGUITools.AddChild (dailyGrid.gameObject,Resources.Load("UI/MainsceneV2/DailyTask Item") as GameObject);
			// Rows are first named "daily item"+id; the claimable ones are renamed below.
			item.name = "daily item"+ids[i];
			item.transform.FindChild("Task Name").GetComponent<UILabel>().text = "[b]"+cfg.desp+"[/b]";
			item.transform.FindChild("Huoyuedu/Num").GetComponent<UILabel>().text = "[b]x"+cfg.activeness+"[/b]";
			item.transform.FindChild("Exp/Num").GetComponent<UILabel>().text = "[b]x"+cfg.exp+"[/b]";
			item.transform.FindChild("ProgressLabel").GetComponent<UILabel>().text = "[b]"+cfg.currentCount+"/"+cfg.totalCount+"[/b]";
			if(!cfg.IsSatisfied()){
				//隐藏取回按钮
				item.transform.FindChild("Button").gameObject.SetActive(false);
				item.transform.FindChild("Doing").gameObject.SetActive(true);
			}else{
				// Claimed rows keep a disabled button with the claimed sprite.
				if(cfg.IsCollected()){
					item.transform.FindChild("Button").GetComponent<UIButton>().enabled = false;
					item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_yilingqu";
				}else{
					// The "A" prefix marks a claimable row, so OnDailyTaskButtonClick can cut the
					// id at index 11, and alphabetic sorting places these rows ahead of the "daily
					// item" ones.
					item.name = "Adaily item"+ids[i];
					item.transform.FindChild("Button").GetComponent<UIButton>().enabled = true;
					item.transform.FindChild("Button").GetComponent<UISprite>().spriteName = "main_achieve_btn_lingqu";
				}

				// The two sprites can differ in size, so the button is resized to the chosen
				// sprite's atlas size.
				int width=item.transform.FindChild("Button").GetComponent<UISprite>().GetAtlasSprite().width;
				int height=item.transform.FindChild("Button").GetComponent<UISprite>().GetAtlasSprite().height;
				item.transform.FindChild("Button").GetComponent<UISprite>().SetDimensions(width,height);
				
				item.transform.FindChild("Doing").gameObject.SetActive(false);
				item.transform.FindChild("Button").gameObject.SetActive(true);
				GameObject button = item.transform.FindChild("Button").gameObject;
				// Only satisfied rows not yet claimed ("Adaily item") get a click handler.
				if(!cfg.IsCollected())
					UIEventListener.Get(button).onClick = OnDailyTaskButtonClick; //关键

			}	
		}
		// Sorting is by name, so ids compare as text, e.g. "daily item10" comes before "daily
		// item2".
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.repositionNow = true;
	}

	void OnActiveBoxClick(GameObject box){
		// Box names are "Box1" to "Box5"; cutting at index 3 gives the digit, so "Box3" becomes 3
		// and maps to ActivenessAttribute(2).
		string sNum = box.name.Substring (3);
		int iNum = System.Convert.ToInt32 (sNum);
		ActivenessAttribute boxAttr = new ActivenessAttribute (iNum -1);
		boxAttr.OpenBox ();
		// The reward panel is added under jf and gets one entry per chest reward.
		GameObject go = NGUITools.AddChild (jf,  Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
		RewardPanelV2 rewardPanel = go.GetComponent<RewardPanelV2> ();
		List<RewardItemAttribute> list= boxAttr.GetRewards ();
		foreach (RewardItemAttribute item  in list) {
			Gacha_Return result = new Gacha_Return();
			result.gacha_type = item.rewardType;
			result.gacha_value = item.rewardCount;
			rewardPanel.AddData (result);
		}
		rewardPanel.UpdatePanel(MainSceneUIV2.UI_AHIEVEPANEL);
		// Hiding the panel also destroys it via OnDisable.
		this.gameObject.SetActive (false);
		
	}
	void OnDailyTaskButtonClick(GameObject button){
		// The handler is on the button, so the id comes from the row, its parent.
		string name = button.transform.parent.gameObject.name;

		if(name.Contains("daily item")){
			// "Adaily item" is 11 characters, so "Adaily item7" yields "7".
			string sNum = name.Substring(11);
			Debug.Log("button "+sNum);
			int iNum = System.Convert.ToInt32(sNum);
			DailyTaskAttribute dailyattr = DailyTaskConfig.GetDailyTask(iNum);
			Gacha_Return expR = new Gacha_Return();
			expR.gacha_type = RewardItemAttribute.DT_REWARD_EXP;
			expR.gacha_value = dailyattr.exp;
			Gacha_Return activeR = new Gacha_Return();
			activeR.gacha_type = RewardItemAttribute.DT_REWARD_ACTIVENESS;
			activeR.gacha_value = dailyattr.activeness;
			// Marking the task collected and saving comes before the rebuild, so the row turns
			// into a claimed one.
			dailyattr.iCollect = 1;
			dailyattr.SaveAttribute();
			UpdateDailyTaskGrid();
			// The reward panel is created after this panel is hidden; Unity's Destroy waits until
			// the end of the frame, so the rest of this method still runs.
			this.gameObject.SetActive(false);
			GameObject go = NGUITools.AddChild (jf,  Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
			RewardPanelV2 rewardPanel = go.GetComponent<RewardPanelV2> ();
			rewardPanel.AddData(expR);
			rewardPanel.AddData(activeR);
			rewardPanel.UpdatePanel(MainSceneUIV2.UI_AHIEVEPANEL);
			// Reports the claimed task's description to TalkingData analytics.
			Dictionary<string ,object> ga = new Dictionary<string, object>();
			ga.Add("taskname", dailyattr.desp);
			TalkingDataGA.OnEvent("DailyTaskReward", ga);
		}
	}
	void OnButtonClick(GameObject button){
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick (button);
		// Buttons are told apart by GameObject name, so renaming a scene object or prefab child
		// changes which branch runs.
		if (button.name.Equals (backBtn.name)) { 
			mainscene.ShowPanel (MainSceneUIV2.UI_MAINPANEL, 1);
			
		}else if (button.name.Equals (dailyPanelTopBar.name)) { 
			bDailyFocus = true;
			SwitchTab ();
		}else if (button.name.Equals (achievePanelTopBar.name)) { 
			bDailyFocus = false;
			SwitchTab ();
		//在Grid中的奖励的按钮
		}else if (button.name.Equals ("Button")) { 
			Debug.Log("button"+button.name);
			GameObject parent = button.transform.parent.gameObject;
			Debug.Log("button parent "+parent.name);
			if(parent.name.Contains("achievement item") ){
				// "achievement item" is 16 characters, so "achievement item12" yields 12.
				string sNum = parent.name.Substring(16);
				Debug.Log("button "+sNum);
				int iNum = System.Convert.ToInt32(sNum);
				AchievementsAttribute attr= AchievementsConfig .GetAchievement(iNum);
				Gacha_Return result = new Gacha_Return();
				result.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
				// Pays the current level's gold, then raises the level and resets progress toward
				// the next level.
				result.gacha_value = attr.price[attr.level];
				attr.level++;
				attr.currentCount =0;
				attr.SaveAttribute();
				
				UpdateAchieveTaskGrid();
				// Claiming any achievement also counts toward the ACH_COMPLETE_ACHTASK
				// achievement.
				AchievementsAttribute attrCompleteTaskAchieve = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COMPLETE_ACHTASK);
				attrCompleteTaskAchieve.currentCount++;
				attrCompleteTaskAchieve.SaveAttribute();
				this.gameObject.SetActive(false);
				GameObject go = NGUITools.AddChild (jf,  Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
				RewardPanelV2 rewardPanel = go.GetComponent<RewardPanelV2> ();
				rewardPanel.AddData(result);
				rewardPanel.UpdatePanel(MainSceneUIV2.UI_AHIEVEPANEL);
				Dictionary<string ,object> ga = new Dictionary<string, object>();
				ga.Add("achievename", attr.desp);
				TalkingDataGA.OnEvent("AchievementskReward", ga);
			}
		}else if (button.name.Equals (refreshButton.name)) { 
			// Refreshing daily tasks costs 5 gold eggs; with fewer, a tip popup is shown and
			// nothing changes.
			if(GameData.GoldEggNum>= 5){
				GameData.GoldEggNum -= 5;
				DailyTaskConfig.ResetDailyTasks();
				UpdatePanel();
				UpdateTopbar();
			}else{
				ShowTipPopup("您的金蛋不足，请购买。",0);
			}
		}else if (button.name.Equals (oneClickButton.name)) { 
			// Both checks are evaluated, since the non-short-circuit | is used.
			if(AchievementsConfig.hasCompleteTasks()| DailyTaskConfig.HasCompleteTasks()){
				List<AchievementsAttribute> listAchieve = AchievementsConfig.GetCompleteAchievemtns();
				List<DailyTaskAttribute> listDaily = DailyTaskConfig.GetCompleteTask();
				GameObject go = NGUITools.AddChild (jf,  Resources.Load("UI/MainsceneV2/Reward Panel V2") as GameObject);
				RewardPanelV2 rewardPanel = go.GetComponent<RewardPanelV2> ();
				Dictionary<string ,object> ga = new Dictionary<string, object>();
				if(listAchieve.Count>0){
					foreach (AchievementsAttribute attr in listAchieve) {
						Gacha_Return result = new Gacha_Return();
						result.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
						result.gacha_value = attr.price[attr.level];
						attr.level++;
						attr.currentCount =0;
						attr.SaveAttribute();
						rewardPanel.AddData(result);
						// Keys carry the id, so repeated descriptions don't clash in
						// Dictionary.Add.
						if(!ga.ContainsKey("achievename"+attr.id))
							ga.Add("achievename"+attr.id, attr.desp);
					}
				}
				if(listDaily.Count>0){
					foreach (DailyTaskAttribute daily in listDaily) {
						Gacha_Return expR = new Gacha_Return();
						expR.gacha_type = RewardItemAttribute.DT_REWARD_EXP;
						expR.gacha_value = daily.exp;
						Gacha_Return activeR = new Gacha_Return();
						activeR.gacha_type = RewardItemAttribute.DT_REWARD_ACTIVENESS;
						activeR.gacha_value = daily.activeness;
						daily.iCollect = 1;
						daily.SaveAttribute();
						rewardPanel.AddData(expR);
						rewardPanel.AddData(activeR);
						if(!ga.ContainsKey("taskname"+daily.id))
							ga.Add("taskname"+daily.id, daily.desp);
					}
					if(ga.Count >0)
						TalkingDataGA.OnEvent("OneClickAchieve",ga);
				}
				// Grids are rebuilt from the saved state before this panel is hidden and
				// destroyed.
				UpdatePanel();
				this.gameObject.SetActive(false);
	
				rewardPanel.UpdatePanel(MainSceneUIV2.UI_AHIEVEPANEL);
			}else{
				ShowTipPopup("您还没有完成一项任务，加油哦！",0);
			}
			
		}else if (button. name.Contains("box") ){
			string sNum = button. name.Substring (3);
			int iNum = System.Convert.ToInt32 (sNum);
		}
		

	}
	
	/// <summary>
	/// The active tab's button is disabled so it can't be clicked again, and Refresh is only shown
	/// on the daily tab.
	/// </summary>
	void SwitchTab(){
		if (bDailyFocus) {
			dailyPanelTopBar.GetComponent<UIButton>().enabled = false;
			dailyPanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_on";
			dailyPanelTopBar.FindChild("TitleOn").gameObject.SetActive(true);
			dailyPanelTopBar.FindChild("TitleOff").gameObject.SetActive(false);
			achievePanelTopBar.GetComponent<UIButton>().enabled = true;
			achievePanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_off";
			achievePanelTopBar.FindChild("TitleOn").gameObject.SetActive(false);
			achievePanelTopBar.FindChild("TitleOff").gameObject.SetActive(true);
			dailyTaskWidget.gameObject.SetActive(true);
			achieveWidget.gameObject.SetActive(false);
			refreshButton.gameObject.SetActive(true);
		} else {
			dailyPanelTopBar.GetComponent<UIButton>().enabled = true;
			dailyPanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_off";
			dailyPanelTopBar.FindChild("TitleOn").gameObject.SetActive(false);
			dailyPanelTopBar.FindChild("TitleOff").gameObject.SetActive(true);
			achievePanelTopBar.GetComponent<UIButton>().enabled = false;
			achievePanelTopBar.GetComponent<UISprite>().spriteName = "main_achieve_panel_top_focus_on";
			achievePanelTopBar.FindChild("TitleOn").gameObject.SetActive(true);
			achievePanelTopBar.FindChild("TitleOff").gameObject.SetActive(false);
			dailyTaskWidget.gameObject.SetActive(false);
			achieveWidget.gameObject.SetActive(true);
			refreshButton.gameObject.SetActive(false);
			
		}
	}
	/// <summary>
	/// Any hide, including the SetActive(false) calls in the claim paths, removes the panel for
	/// good, so it must be instantiated again to reappear.
	/// </summary>
	void OnDisable(){
		Destroy (this.gameObject);
	}
	
}
