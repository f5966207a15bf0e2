/*
 * Collects pending rewards, shows them as cards in a grid, and grants them all when the button is
 * clicked or a confirm key is pressed. Each AddData overload turns its source into one or two
 * RewardItemAttribute entries in itemList. UpdatePanel reads that list to build one card per
 * recognised reward type. OnButtonClick reads the same list to update GameData, PlayerConfig and
 * achievement counters. Data must therefore be added before UpdatePanel runs, and the panel id
 * given to UpdatePanel is where the panel returns after the claim, just before it destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

/****
 * 每天登录奖励界面
 */

public class RewardPanelV2 : UIBasePanel {
	private  Transform rewardGrid;
	private  Transform button;
	/// <summary>
	/// Pending rewards in the order they were added. AddData only appends and nothing here removes
	/// entries, so a claim grants everything added since Awake.
	/// </summary>
	private List<RewardItemAttribute> itemList;
	private int iPrePanelId;

	void  Awake(){
		base.Awake();
		rewardGrid = transform.FindChild("Scroll View/Grid");
		button = transform.FindChild("Button");
		// Both this click handler and the confirm keys checked in Update end in OnButtonClick.
		UIEventListener.Get(button.gameObject).onClick = OnButtonClick;
		itemList = new List<RewardItemAttribute>();
		itemList.Clear();
	}

	void Update(){
		// Any of the three confirm key codes claims the rewards, so the panel can be closed
		// without pointer input.
		if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)) {
			OnButtonClick (button.gameObject);
		}
		// Keeps handFocus over the button every frame, and skips this while handFocus is null.
		if (handFocus!=null) {
			handFocus.transform.position = button.position;
		}
	}
	public void AddData(Gacha_Return o){
		// The gacha type and value are stored unchanged, so a gacha result must already use the
		// type codes that UpdatePanel and OnButtonClick test for.
		RewardItemAttribute attr =new RewardItemAttribute (o.gacha_type, o.gacha_value);
		itemList.Add (attr);
	}
	/// <summary>
	/// A daily task yields two entries, one for its activeness and one for its experience.
	/// </summary>
	public void AddData(DailyTaskAttribute dta){
		RewardItemAttribute a =new RewardItemAttribute (RewardItemAttribute.DT_REWARD_ACTIVENESS, dta.activeness);
		itemList.Add (a);
		RewardItemAttribute b =new RewardItemAttribute (DailyTaskAttribute.DT_REWARD_EXP, dta.exp);
		itemList.Add (b);
	}
	public void AddData(AchievementsAttribute at){
		// The gold amount is read from price at the achievement's current level, so level must be
		// a valid index; at level 2 the amount is price[2].
		RewardItemAttribute attr =new RewardItemAttribute (DailyTaskAttribute.DT_REWARD_GOLD, at.price [at.level]);
		itemList.Add (attr);
	}


	public void UpdatePanel(int iPanel){
		iPrePanelId = iPanel;
		UIGrid  grid = rewardGrid.GetComponent<UIGrid>();
		// Unity's Destroy is deferred to the end of the frame, so childCount stays the same during
		// this loop and every old card is reached.
		for(int i = 0; i < rewardGrid.childCount; i++) {
			GameObject   child = rewardGrid.GetChild(i).gameObject;
			Destroy(child);
			grid.Reposition();
		}

		// A type matched by none of the branches gets no card, but OnButtonClick still processes
		// it.
		foreach (RewardItemAttribute reward in itemList) {
			if(reward.rewardType==RewardItemAttribute.DT_REWARD_GOLD) {
				GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
				// More than 10 gold eggs switches to the larger icon; exactly 10 still shows the
				// single one.
				if(reward.rewardCount>10){
					o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_goldegg_more";
				}else{
					o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_goldegg";
				}
				o.transform.FindChild ("Name").GetComponent<UILabel>().text="金蛋";
				o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X"+reward.rewardCount+"[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_LOLIPOP)
			{
				GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
				// More than 4000 lollipops switches to the larger icon. The name and count lines
				// below run in both cases.
				if(reward.rewardCount>4000)
					o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_lolipop_more";
					else 
						o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_lolipop";
						o.transform.FindChild ("Name").GetComponent<UILabel>().text="棒棒糖";
						o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X"+reward.rewardCount+"[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_POWERUP)
			{
						GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
						// For powerups, rewardCount carries the powerup id rather than an amount,
						// so the card always shows X1.
						PowerupItemAttribute p= PlayerConfig.GetPowerupItem(reward.rewardCount);
						o.transform.FindChild ("Name").GetComponent<UILabel>().text=p.name;
						o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_"+p.imageName;
						o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X1[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_PET)
			{
							GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
							// rewardCount is the pet id, and the name and icon come from the
							// attribute for that pet's current level.
							PetAttribute p = PlayerConfig.GetPet(reward.rewardCount);
							PetAttribute np = PlayerConfig.GetPetAttribute(p.id, p.level);
							o.transform.FindChild ("Name").GetComponent<UILabel>().text=np.displayName;
							o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_"+np.imagename;
							o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X1[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_HUDIEJIE)
			{
				GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
				o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_hudijie";
				o.transform.FindChild ("Name").GetComponent<UILabel>().text="蝴蝶结";
				o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X"+reward.rewardCount+"[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_EXP) {
				GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
				o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_exp";
				o.transform.FindChild ("Name").GetComponent<UILabel>().text="经验";
				o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X"+reward.rewardCount+"[/b]";
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_ACTIVENESS) {
				GameObject o =NGUITools.AddChild(rewardGrid.gameObject, (GameObject)Resources.Load("UI/MainsceneV2/Reward Item"));
				o.transform.FindChild("Icon").GetComponent<UISprite>().spriteName="reward_exp";
				o.transform.FindChild ("Name").GetComponent<UILabel>().text="活跃值";
				o.transform.FindChild ("Count").GetComponent<UILabel>().text="[b]X"+reward.rewardCount+"[/b]";
			}
		}
		
		grid.Reposition();
		
		return;
	}
	void Start(){
		handFocus.transform.position=button.position;
	}
	
	void OnButtonClick (GameObject button){
		// Each entry in itemList is applied in order, and the panel is destroyed afterwards.
		foreach (RewardItemAttribute reward in itemList) {
			if(reward.rewardType==RewardItemAttribute.DT_REWARD_GOLD) {
					GameData.GoldEggNum+=reward.rewardCount;
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_LOLIPOP)
			{
				GameData.LolipopNum+=reward.rewardCount;
				// Lollipops also count toward the lollipop collection achievement, which is saved
				// at once.
				AchievementsAttribute ta =AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_LOLIPOP);
				ta.currentCount+=reward.rewardCount;
				ta.SaveAttribute ();
							}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_POWERUP)
			{
								PowerupItemAttribute pat= PlayerConfig.GetPowerupItem(reward.rewardCount);
								// Adds exactly one to the owned count of the powerup whose id is
								// in rewardCount.
								int iCount = 1 + pat.count;
								PlayerConfig.UpdatePowerupItem(reward.rewardCount, iCount);
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_PET)
			{
				PetAttribute pat = PlayerConfig.GetPet(reward.rewardCount);
								// Unlocks the pet and raises its level by one. It then saves the
								// pet config and adds one to the pet collection achievement.
								pat.isLocked=false;
								pat.level++;
				PlayerConfig.SavePetConfig();
				AchievementsAttribute ta =AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_PETS);
				ta.currentCount++;
				ta.SaveAttribute ();
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_HUDIEJIE)
			{
				GameData.HudiejieNum+=reward.rewardCount;
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_EXP) {
				GameData.ExpNum += reward.rewardCount;
				// Passing the current level's threshold raises the level by one (60 at most) and
				// resets experience to zero.
				if (PlayerConfig.iUserLevel < 60) {
						// Level N reads threshold index N-1, and the test is strict. At level 1
						// with a threshold of 100, a total of exactly 100 leaves the level
						// unchanged. A total of 101 gives level 2 and sets experience to 0, so the
						// surplus is discarded.
						if(GameData.userlevelExpNeed[PlayerConfig.iUserLevel - 1] < GameData.ExpNum)
						{
								PlayerConfig.iUserLevel++;
								PlayerConfig.SavePlayerConfig();
								GameData.ExpNum=0;
						}
				}
			}else if(reward.rewardType==RewardItemAttribute.DT_REWARD_ACTIVENESS){
				GameData.ActivenessNum+=reward.rewardCount;
				Debug.Log("Reward active "+reward.rewardCount);
			}
		}
		// Returns to the panel id recorded by UpdatePanel only when mainscene is set. The panel is
		// destroyed in either case.
		if (mainscene != null) {
			mainscene.ShowPanel(iPrePanelId,1);
		}
		Destroy(gameObject);
	}
}
