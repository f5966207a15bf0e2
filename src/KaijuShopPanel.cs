/*
 * Runs the panel shown before an endless run, where the player picks items for the run. The three
 * stockable items can each use one owned copy or be bought for 300 lolipops, and zhufu always
 * costs 300 and rolls a random bonus. Awake reads each PowerupItemAttribute from PlayerConfig,
 * clears its bUse flag, caches the child transforms and wires NGUI click listeners. The click
 * handlers set bUse and mark the button with the "kaiju_used" sprite, which later clicks check so
 * they ignore repeats. Update lets arrow keys move a focus id through a fixed layout, and the DPAD
 * center keys call the same handlers as a touch. The Go handler starts the runner, saves the
 * powerup config and destroys the panel, so choices must be made before it.
 */
using UnityEngine;

/// <summary>
/// Each item button shows one of three sprites: "kaiju_use" when copies are owned (Price hidden,
/// count shown), "kaiju_jingdan" when none are (Price shown, count hidden), and "kaiju_used" once
/// it has been chosen on this panel. The handlers read the sprite name as the chosen state, so a
/// renamed sprite changes the behavior.
/// </summary>
public class KaijuShopPanel : UIBasePanel {
	private Transform bg;
	private Transform extraBloodButton;
	private Transform extraBloodCount;
	private Transform zhufuButton;
	private Transform kaijuChongciButton;
	private Transform kaijuChongciCount;
	private Transform dieChongciButton;
	private Transform dieChongciCount;
	private Transform shopButton;
	private Transform startButton;
    private Transform uiRoot;
	
	public KaijuShopPanel() {
		
	}

    /// <summary>
    /// Holds one of the BTN_* ids, naming the button the hand marker sits on. Start sets it to
    /// BTN_GO, and only SetFocus changes it after that.
    /// </summary>
    private int iCurrentFocusId;

    /// <summary>
    /// These ids are distinct values compared by SetFocus, UpdatePos and Update. They are static
    /// but never reassigned in this class.
    /// </summary>
    private static int BTN_GO = 1;
    private static int BTN_EXTRABLOOD = 2;
    private static int BTN_ZHUFU = 3;
    private static int BTN_KAIJUCHONGCI = 4;
    private static int BTN_DIECHONGCI = 5;
    private static int BTN_SHOP = 6;

    /// <summary>
    /// Direction codes that Update passes to SetFocus, one per arrow key.
    /// </summary>
    private static int LEFT_DIR = 1;
    private static int RIGHT_DIR = 2;
    private static int UP_DIR = 3;
    private static int DOWN_DIR = 4;

    // 分数加成
    private float[] scoreBuf = new float[] { 0.02f, 0.05f, 0.08f, 0.10f };
    // 棒棒糖加成
    private float[] lolipopBuf = new float[] { 0.2f, 0.5f, 0.8f };
	
	/// <summary>
	/// In adventure mode the panel removes itself at once, before base.Awake runs. In that case no
	/// field is cached and no listener is bound.
	/// </summary>
	private void Awake() {
        if (GameState.isAdventureMode) {
            Destroy(gameObject);
            return;
        }
        base.Awake();
	
		// Clearing bUse on every item makes each one start unselected on this panel. A choice
		// stays only if a handler sets bUse again before Go saves the config.
		PowerupItemAttribute pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);
        pwAtt.bUse = false;
		zhufuButton = transform.FindChild("ZhufuIcon/Button");
		UIEventListener.Get(zhufuButton.gameObject).onClick = OnZhufuButtonClick;
		
		pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
        pwAtt.bUse = false;
		extraBloodButton = transform.FindChild("ExtraBloodIcon/Button");
		extraBloodCount = transform.FindChild("ExtraBloodIcon/count");
		UIEventListener.Get(extraBloodButton.gameObject).onClick = OnExtraBloodButtonClick;
		// Picks the starting sprite from the owned count. For example, a count of 2 gives
		// "kaiju_use" with the Price hidden and the label showing 2. A count of 0 shows the Price
		// and hides the label.
		if (pwAtt.count > 0) {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			extraBloodButton.FindChild("Price").gameObject.SetActive(false);
			extraBloodCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
			extraBloodCount.gameObject.SetActive(true);
		} else {
			extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			extraBloodButton.FindChild("Price").gameObject.SetActive(true);
			extraBloodCount.gameObject.SetActive(false);
		}
		
		pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
        pwAtt.bUse = false;
		kaijuChongciButton = transform.FindChild("KChongciIcon/Button");
		kaijuChongciCount = transform.FindChild("KChongciIcon/count");
		UIEventListener.Get(kaijuChongciButton.gameObject).onClick = OnKaijuButtonClick;
		if (pwAtt.count > 0) {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
			kaijuChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
			kaijuChongciCount.gameObject.SetActive(true);
		} else {
			kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			kaijuChongciButton.FindChild("Price").gameObject.SetActive(true);
			kaijuChongciCount.gameObject.SetActive(false);
		}
		
		
		pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
        pwAtt.bUse = false;
		dieChongciButton = transform.FindChild("SChognciIcon/Button");
		dieChongciCount = transform.FindChild("SChognciIcon/count");
		UIEventListener.Get(dieChongciButton.gameObject).onClick = OnDieButtonClick;
		if (pwAtt.count > 0) {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			dieChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
			dieChongciCount.gameObject.SetActive(true);
		} else {
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
			dieChongciButton.FindChild("Price").gameObject.SetActive(true);
			dieChongciCount.gameObject.SetActive(false);
		}
		
		// The "Container" child acts as the shop button, so its click opens the gift panel.
		shopButton = transform.FindChild("Container");
		UIEventListener.Get(shopButton.gameObject).onClick = OnShopButtonClick;

        startButton = transform.FindChild("Go Button");
        UIEventListener.Get(startButton.gameObject).onClick = OnGoButtonClick;

        // Needs an object named "UI Root" in the scene. The smoke under the pause button stays
        // hidden while this panel is up, and OnGoButtonClick turns it back on.
        uiRoot = GameObject.Find("UI Root").transform;
        uiRoot.FindChild("Pause Button/anniu_smoke").gameObject.SetActive(false);
    }
	
	private void Start() {
        // Focus starts on Go, and UpdatePos puts the hand there before the first frame's input.
        iCurrentFocusId = BTN_GO;
        UpdatePos();
    }

    /// <summary>
    /// Walks a fixed layout: a row that reads zhufu, extra blood, kaiju chongci, die chongci, shop
    /// from left to right, with Go below it. Down from any row button goes to Go. Left or Up from
    /// Go goes to shop. Any direction not listed keeps the current focus. For example, from Go,
    /// pressing Left twice lands on die chongci.
    /// </summary>
    private void SetFocus(int type) {
        if (iCurrentFocusId == BTN_GO) {
            if (type == LEFT_DIR || type == UP_DIR) {
                iCurrentFocusId = BTN_SHOP;
            }
        }else if (iCurrentFocusId == BTN_SHOP) {
            if (type == LEFT_DIR) {
                iCurrentFocusId = BTN_DIECHONGCI;
            }else if (type == RIGHT_DIR || type == DOWN_DIR) {
                iCurrentFocusId = BTN_GO;
            }
        }else if (iCurrentFocusId == BTN_DIECHONGCI) {
            if (type == LEFT_DIR) {
                iCurrentFocusId = BTN_KAIJUCHONGCI;
            }else if (type == RIGHT_DIR) {
                iCurrentFocusId = BTN_SHOP;
            }else if (type == DOWN_DIR) {
                iCurrentFocusId = BTN_GO;
            }
        }else if (iCurrentFocusId == BTN_KAIJUCHONGCI) {
            if (type == LEFT_DIR) {
                iCurrentFocusId = BTN_EXTRABLOOD;
            }else if (type == RIGHT_DIR) {
                iCurrentFocusId = BTN_DIECHONGCI;
            }else if (type == DOWN_DIR) {
                iCurrentFocusId = BTN_GO;
            }
        }else if (iCurrentFocusId == BTN_EXTRABLOOD) {
            if (type == LEFT_DIR) {
                iCurrentFocusId = BTN_ZHUFU;
            }else if (type == RIGHT_DIR) {
                iCurrentFocusId = BTN_KAIJUCHONGCI;
            }else if (type == DOWN_DIR) {
                iCurrentFocusId = BTN_GO;
            }
        }else if (iCurrentFocusId == BTN_ZHUFU) {
            if (type == RIGHT_DIR) {
                iCurrentFocusId = BTN_EXTRABLOOD;
            }else if (type == DOWN_DIR) {
                iCurrentFocusId = BTN_GO;
            }
        }
    }
	
	#region v2 adv

    /// <summary>
    /// Moves handFocus to the world position of the focused button's transform. An id outside the
    /// six BTN_* values leaves it where it is.
    /// </summary>
    private void UpdatePos() {
        if (iCurrentFocusId == BTN_GO) {
            handFocus.transform.position = startButton.position;
        }else if (iCurrentFocusId == BTN_SHOP) {
            handFocus.transform.position = shopButton.position;
        }else if (iCurrentFocusId == BTN_DIECHONGCI) {
            handFocus.transform.position = dieChongciButton.position;
        }else if (iCurrentFocusId == BTN_KAIJUCHONGCI) {
            handFocus.transform.position = kaijuChongciButton.position;
        }else if (iCurrentFocusId == BTN_EXTRABLOOD) {
            handFocus.transform.position = extraBloodButton.position;
        }else if (iCurrentFocusId == BTN_ZHUFU) {
            handFocus.transform.position = zhufuButton.position;
        }
    }

    /// <summary>
    /// Re-finds the three stockable buttons and resets their sprite, Price and count label from the
    /// current PlayerConfig counts. Unlike Awake, it does not clear bUse or bind listeners. It also
    /// overwrites a "kaiju_used" sprite, so the guards in the click handlers stop treating that
    /// item as chosen.
    /// </summary>
    private void UpdateKaijuPanel() {
        PowerupItemAttribute pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);

        extraBloodButton = transform.FindChild("ExtraBloodIcon/Button");
        extraBloodCount = transform.FindChild("ExtraBloodIcon/count");
        if (pwAtt.count > 0) {
            extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
            extraBloodButton.FindChild("Price").gameObject.SetActive(false);
            extraBloodCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
            extraBloodCount.gameObject.SetActive(true);
        } else {
            extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
            extraBloodButton.FindChild("Price").gameObject.SetActive(true);
            extraBloodCount.gameObject.SetActive(false);
        }

        pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);

        kaijuChongciButton = transform.FindChild("KChongciIcon/Button");
        kaijuChongciCount = transform.FindChild("KChongciIcon/count");
        if (pwAtt.count > 0) {
            kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
            kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
            kaijuChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
            kaijuChongciCount.gameObject.SetActive(true);
        } else {
            kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
            kaijuChongciButton.FindChild("Price").gameObject.SetActive(true);
            kaijuChongciCount.gameObject.SetActive(false);
        }


        pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);

        dieChongciButton = transform.FindChild("SChognciIcon/Button");
        dieChongciCount = transform.FindChild("SChognciIcon/count");
        if (pwAtt.count > 0) {
            dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
            dieChongciButton.FindChild("Price").gameObject.SetActive(false);
            dieChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
            dieChongciCount.gameObject.SetActive(true);
        } else {
            dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_jingdan";
            dieChongciButton.FindChild("Price").gameObject.SetActive(true);
            dieChongciCount.gameObject.SetActive(false);
        }
    }
	#endregion

	/// <summary>
	/// Needs at least 300 lolipops, and otherwise does nothing after the click sound. Unlike the
	/// other items it has no owned-copy or "kaiju_used" check, so every click with enough lolipops
	/// charges again and rerolls the bonus.
	/// </summary>
	public void OnZhufuButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
        if (GameData.LolipopNum < 300) {			
			return ;
		}
		
        PowerupItemAttribute powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_ZHUFU);
        powerup.count = 1;

        // With integers, Random.Range excludes its upper bound, so bufType becomes 1 or 2.
        powerup.bufType = Random.Range(1, 3);

        string zhufuDesp = string.Empty;

        // If bufType matches neither zhufu constant, bufValue keeps its old value and the
        // description label is set to an empty string.
        if (powerup.bufType == PowerupItemAttribute.POWERUP_ZHUFU_SCORE) {
            // Picks one of the four score entries with equal odds, using an index from 0 to 3.
            int index = Random.Range(0, scoreBuf.Length);
            powerup.bufValue = scoreBuf[index];


			zhufuDesp = "额外分数加成" + (powerup.bufValue * 100) + "%";

        } else if (powerup.bufType == PowerupItemAttribute.POWERUP_ZHUFU_LOLIPOP) {
            // For example, index 1 gives 0.5, and the label shows 50 followed by a percent sign.
            int index = Random.Range(0, lolipopBuf.Length);
            powerup.bufValue = lolipopBuf[index];

			zhufuDesp = "额外棒棒糖加成" + (powerup.bufValue * 100) + "%";
        }
        powerup.bUse = true;
		transform.FindChild("ZhufuIcon/Desp").GetComponent<UILabel>().text = zhufuDesp;
		
		// The lolipops are taken only after the bonus and the label are set. This branch counts
		// toward DT_USE_2_PRAY, not the lolipop-consumption task the other items update.
		GameData.LolipopNum -= 300;

        LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_ZHUFU);

		TDGAUtils.GetInstance().OnPurchase("zhufu", 1, 6);
        AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
        ach.currentCount++;
        ach.SaveAttribute();
		
		// The daily task may be missing, so it is checked for null. The achievement lookup above
		// has no such check.
		DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USE_2_PRAY);
        if (dt != null) {
            dt.currentCount++;
            dt.SaveAttribute();
        }
	}
	
	
	/// <summary>
	/// Handles the extra blood item in two ways: spend one owned copy, or buy one for 300 lolipops.
	/// Both paths disable the button and set "kaiju_used", so the guard below stops a second use.
	/// </summary>
	public void OnExtraBloodButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
			
		string spriteName = extraBloodButton.GetComponent<UISprite>().spriteName;
		// A button already chosen on this panel ignores further clicks, including DPAD presses
		// routed here from Update.
		if (spriteName.Equals("kaiju_used")) {
			return ;
		}
		
        PowerupItemAttribute powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
        // Owned path: saves count minus one through PlayerConfig and shows it. For example, 3
        // owned becomes 2, and the label reads 2 while the item is marked for use.
        if (powerup.count > 0) {
            extraBloodButton.GetComponent<UIButton>().enabled = false;
            extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_used";
            extraBloodButton.FindChild("Price").gameObject.SetActive(false);

            int count = powerup.count - 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD, count);
            extraBloodCount.GetComponent<UILabel>().text = count.ToString();

            powerup.bUse = true;

        } else {
            // Purchase path: with fewer than 300 lolipops the button stays unchanged and
            // clickable.
            if (GameData.LolipopNum < 300) {			
                return ;
            }
            extraBloodButton.GetComponent<UIButton>().enabled = false;
            extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_used";
            extraBloodButton.FindChild("Price").gameObject.SetActive(false);
            // None are owned, so the count label stays hidden after buying.
            extraBloodCount.gameObject.SetActive(false);

            powerup.bUse = true;

            GameData.LolipopNum -= 300;
			
			// Adds the 300 spent lolipops to the consumption daily task and one to the pre-game
			// purchase task, each only if that task exists.
			DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
	        if (dt != null) {
	            dt.currentCount += 300;
	            dt.SaveAttribute();
	        }
			
			dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_BUY_2_POWER_BEFORE_GAME);
	        if (dt != null) {
	            dt.currentCount += 1;
	            dt.SaveAttribute();
	        }

            LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_EXTRABLOOD);
			
			TDGAUtils.GetInstance().OnPurchase("extrablood", 1, 6);

            AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
            ach.currentCount++;
            ach.SaveAttribute();
        }
	}
	
	/// <summary>
	/// Same two paths as extra blood, for the kaiju chongci item: spend one owned copy, or pay 300
	/// lolipops with the same task, log and achievement updates.
	/// </summary>
	public void OnKaijuButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		
		string spriteName = kaijuChongciButton.GetComponent<UISprite>().spriteName;
		if (spriteName.Equals("kaiju_used")) {
			return ;
		}
		
		PowerupItemAttribute kj = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
			if (kj.count > 0) {
				kaijuChongciButton.GetComponent<UIButton>().enabled = false;
				kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
				kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
				
				int count = kj.count - 1;
                PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI, count);
				kaijuChongciCount.GetComponent<UILabel>().text = count.ToString();
				
                kj.bUse = true;
			}else {
				// Fewer than 300 lolipops leaves the button as it was.
				if (GameData.LolipopNum < 300) {			
					return ;
				}
				kaijuChongciButton.GetComponent<UIButton>().enabled = false;
				kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
				kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
				kaijuChongciCount.gameObject.SetActive(false);
				
                kj.bUse = true;
				
				GameData.LolipopNum -= 300;
				
				DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
		        if (dt != null) {
		            dt.currentCount += 300;
		            dt.SaveAttribute();
		        }
				
				dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_BUY_2_POWER_BEFORE_GAME);
		        if (dt != null) {
		            dt.currentCount += 1;
		            dt.SaveAttribute();
		        }
				
				LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
				TDGAUtils.GetInstance().OnPurchase("kaijuchongci", 1, 6);

                AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
                ach.currentCount++;
                ach.SaveAttribute();
			}
	}
	
	/// <summary>
	/// Same two paths as extra blood, for the die chongci item, applied to the SChognciIcon
	/// buttons.
	/// </summary>
	public void OnDieButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();

		string spriteName = dieChongciButton.GetComponent<UISprite>().spriteName;
		if (spriteName.Equals("kaiju_used")) {
			return ;
		}
		
		PowerupItemAttribute sw = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (sw.count > 0) {
			dieChongciButton.GetComponent<UIButton>().enabled = false;
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			int count = sw.count - 1;
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI, count);
			dieChongciCount.GetComponent<UILabel>().text = count.ToString();
			
            sw.bUse = true;
		} else {
			// Fewer than 300 lolipops leaves the button as it was.
			if (GameData.LolipopNum < 300) {			
				return ;
			}
			dieChongciButton.GetComponent<UIButton>().enabled = false;
			dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_used";
			dieChongciButton.FindChild("Price").gameObject.SetActive(false);
			dieChongciCount.gameObject.SetActive(false);
			 
            sw.bUse = true;
			
			GameData.LolipopNum -= 300;
			
			DailyTaskAttribute dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
	        if (dt != null) {
	            dt.currentCount += 300;
	            dt.SaveAttribute();
	        }
			
			dt = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_BUY_2_POWER_BEFORE_GAME);
	        if (dt != null) {
	            dt.currentCount += 1;
	            dt.SaveAttribute();
	        }

            LogClientConnect.GetInstance().LogBuy(5, PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
			TDGAUtils.GetInstance().OnPurchase("siwangchongci", 1, 6);

            AchievementsAttribute ach = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_BUY_PWOERUP_BEFORE_GAME);
            ach.currentCount++;
            ach.SaveAttribute();
        }
		
	}
	
	/// <summary>
	/// Refreshes the three stockable buttons only for items whose count is above 0. A chosen button
	/// keeps "kaiju_used" and only its count label is refreshed and shown. An unchosen one switches
	/// to "kaiju_use" with the Price hidden. Items with a count of 0 are left unchanged.
	/// </summary>
	public void UpdateButton() {
        PowerupItemAttribute pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_EXTRABLOOD);
		if (pwAtt.count > 0) {
			string spriteName = extraBloodButton.GetComponent<UISprite>().spriteName;
			if (spriteName.Equals("kaiju_used")) {
				extraBloodCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				extraBloodCount.gameObject.SetActive(true);
			}else {
				extraBloodButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				extraBloodButton.FindChild("Price").gameObject.SetActive(false);
				extraBloodCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				extraBloodCount.gameObject.SetActive(true);
			}
		}
	
        pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_KAIJUCHONGCI);
		if (pwAtt.count > 0) {
			string spriteName = kaijuChongciButton.GetComponent<UISprite>().spriteName;
			if (spriteName.Equals("kaiju_used")) {
				kaijuChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				kaijuChongciCount.gameObject.SetActive(true);
			}else {
				kaijuChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				kaijuChongciButton.FindChild("Price").gameObject.SetActive(false);
				kaijuChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				kaijuChongciCount.gameObject.SetActive(true);
			}
		}	
		
		pwAtt = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_SIWANGCHONGCI);
		if (pwAtt.count > 0) {
			string spriteName = dieChongciButton.GetComponent<UISprite>().spriteName;
			if (spriteName.Equals("kaiju_used")) {
				dieChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				dieChongciCount.gameObject.SetActive(true);
			}else {
				dieChongciButton.GetComponent<UISprite>().spriteName = "kaiju_use";
				dieChongciButton.FindChild("Price").gameObject.SetActive(false);
				dieChongciCount.GetComponent<UILabel>().text = pwAtt.count.ToString();
				dieChongciCount.gameObject.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Opens the gift panel under UI Root, set to LIBAO_RES. It hands that panel this panel's
	/// object as the previous panel, then hides this one.
	/// </summary>
	public void OnShopButtonClick(GameObject button) {
		GameObject panelObj = NGUITools.AddChild(uiRoot.gameObject, Resources.Load("UI/MainsceneV2/Libao Panel V2") as GameObject);
        GiftPanelV2 libaoPanel = panelObj.GetComponent<GiftPanelV2>();
		libaoPanel.SetLibao(LibaoAttribute.LIBAO_RES);

        // Needs this panel to be a direct child of UI Root named "Kaiju Shop Panel". If FindChild
        // finds nothing, the GetComponent call throws.
        KaijuShopPanel kspanel = uiRoot.FindChild("Kaiju Shop Panel").GetComponent<KaijuShopPanel>();

        libaoPanel.SetPrePanel(kspanel.gameObject);
        kspanel.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Ignores its argument, which is why Update can pass null.
	/// </summary>
	public void OnGoButtonClick(GameObject button) {
        SoundManager.PlaySfxClickButton();

        // Stores the real time at the start of the run in GameData.timePerEndlessGame.
        GameData.timePerEndlessGame = Time.realtimeSinceStartup;
		// Needs an object tagged as the runner that has an ActionCtrl. If none exists, go is null
		// and the next line throws.
		GameObject go = GameObject.FindWithTag (TagManager.Runner);
		ActionCtrl ac = go.GetComponent<ActionCtrl> ();
		ac.StartRun ();
        if (uiRoot != null) {
            uiRoot.FindChild("Pause Button/anniu_smoke").gameObject.SetActive(true);
        }

        // Saves the powerup config while the bUse flags and counts set on this panel are still
        // current, before the panel is destroyed.
        PlayerConfig.SavePowerupsConfig();

        // Destroy takes effect at the end of the frame, so the UpdatePos call at the end of Update
        // still runs this frame.
        Destroy(gameObject);
	}

    /// <summary>
    /// Destroys the cached child references and sets the fields to null when the panel goes away.
    /// </summary>
    private void OnDestroy() {
        Destroy(bg);
        Destroy(extraBloodButton);
        Destroy(extraBloodCount);
        Destroy(zhufuButton);
        Destroy(kaijuChongciButton);
        Destroy(kaijuChongciCount);
        Destroy(dieChongciButton);
        Destroy(dieChongciCount);
        Destroy(shopButton);
        Destroy(startButton);
        bg = null;
        extraBloodButton = null;
        extraBloodCount = null;
        zhufuButton = null;
        kaijuChongciButton = null;
        kaijuChongciCount = null;
        dieChongciButton = null;
        dieChongciCount = null;
        shopButton = null;
        startButton = null;
    }

    /// <summary>
    /// Filled each frame by Update and used only to block keyboard input there.
    /// </summary>
    GameObject confirmPanel = null;

    /// <summary>
    /// Handles keyboard and DPAD input. The else-if chain handles at most one key per frame,
    /// checked in the order left, right, up, down, center.
    /// </summary>
    void Update() {
        // While a confirm popup exists, all input here is ignored, so keys go only to the popup.
        // The lookup runs by name on every frame.
        confirmPanel = GameObject.Find("Confirm Popup V2(Clone)");
        if (confirmPanel != null) {
            return;
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            SetFocus(LEFT_DIR);
            UpdatePos();
        }else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            SetFocus(RIGHT_DIR);
            UpdatePos();
        }else if (Input.GetKeyDown(KeyCode.UpArrow)) {
            SetFocus(UP_DIR);
            UpdatePos();
        }else if (Input.GetKeyDown(KeyCode.DownArrow)) {
            SetFocus(DOWN_DIR);
            UpdatePos();
        }else if (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)) {
            if (iCurrentFocusId == BTN_GO) {
                OnGoButtonClick(null);
            }else if (iCurrentFocusId == BTN_SHOP) {
                OnShopButtonClick(shopButton.gameObject);
            }else if (iCurrentFocusId == BTN_DIECHONGCI) {
                OnDieButtonClick(dieChongciButton.gameObject);
            }else if (iCurrentFocusId == BTN_KAIJUCHONGCI) {
                OnKaijuButtonClick(kaijuChongciButton.gameObject);
            }else if (iCurrentFocusId == BTN_EXTRABLOOD) {
                OnExtraBloodButtonClick(extraBloodButton.gameObject);
            }else if (iCurrentFocusId == BTN_ZHUFU) {
                OnZhufuButtonClick(zhufuButton.gameObject);
            }
        }

        // Runs on every frame with no key press as well, so the hand follows its button even if
        // the button moves.
        UpdatePos();
    }
}
