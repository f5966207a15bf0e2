/*
 * Wires a back button and an optional tutorial button to one click handler. Back returns to the
 * main panel and destroys this one. Tutorial tops up two powerups, sets the tutorial flags in
 * GameState and loads the Loading scene.
 */
using UnityEngine;

public class AboutPanelV2 : UIBasePanel {
	
	private Transform backBtn;
	private Transform tutorialBtn;
	
	// Use this for initialization
	void Awake () {
		base.Awake();
	}
	
	void Start () {
		backBtn = transform.FindChild("Back Button");
		UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
		tutorialBtn = transform.FindChild("Board/Tutorial");
		// The tutorial button may be absent, so it is only hooked up when it is found.
		if(tutorialBtn != null) {
			UIEventListener.Get(tutorialBtn.gameObject).onClick = OnButtonClick;
		}
	}
	
	void OnButtonClick(GameObject button) {
		if(button.name.Equals(backBtn.name)) {
			mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL, 1);
			Destroy(this.gameObject);
		}else if(button.name.Equals(tutorialBtn.name)) {
			PowerupItemAttribute powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
			// Each powerup is raised to 1 only when it is below 1, so a stock the player already
			// has is kept.
			if(powerup.count < 1) {
				PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
			}
			powerup = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
			if(powerup.count < 1) {
				PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
			}
			GameState.isTutorialMode = true;
			GameState.isTutorialShowed = true;
			GameState.isAdventureMode = true;
			GameState.iCurrentCharacter = 0;
			GameState.preloadLevelName = "EndlessScene";
			Application.LoadLevel("Loading");
			
		}
	}
}
