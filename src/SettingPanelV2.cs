/*
 * Shows the settings board and toggles sound effects, music and the attack side. From here the
 * player can also open the gacha panel, start the tutorial run or open an Android input dialog.
 * Start finds each button by path, routes all of them to OnButtonClick, and calls UpdateContent to
 * show the current options. Each toggle flips a static flag, saves through GameData.SaveSettings,
 * and calls UpdateContent again so the sprites match the flag.
 */
using UnityEngine;

/****
 * 游戏设置界面
 */
public class SettingPanelV2 : UIBasePanel {
		private Transform backBtn;
		private Transform sfxBtn;
		private Transform musicBtn;
		private Transform operationBtn;
		private Transform tutorialBtn;
		private Transform exchangeBtn;
		private Transform choujiangBtn;

		/// <summary>
		/// Only base setup runs here. The button lookups wait until Start.
		/// </summary>
		private void Awake()
		{

				base.Awake();


		}

		void OnDisable()
		{
				// Disabling the panel destroys it, so a hidden settings panel is not kept for
				// reuse.
				Destroy (gameObject);
		}

		void Start()
		{
				backBtn = 			transform.FindChild ("Back Button");
				sfxBtn = 			transform.FindChild ("Board/Sfx Part/sfx button");
				musicBtn = 			transform.FindChild ("Board/Music Part/music button");
				operationBtn = 		transform.FindChild ("Board/Operation Part/operation button");
				tutorialBtn = 		transform.FindChild ("Board/Bottom Part/tutorial button");
				exchangeBtn = 		transform.FindChild ("Board/Bottom Part/exchange button");
				choujiangBtn = 		transform.FindChild ("Choujiang");


				UIEventListener.Get(backBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(sfxBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(musicBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(operationBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(tutorialBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(exchangeBtn.gameObject).onClick = OnButtonClick;
				UIEventListener.Get(choujiangBtn.gameObject).onClick = OnButtonClick;

				UpdateContent();
		}

		void OnButtonClick (GameObject button)
		{
				// Buttons are told apart by GameObject name, so each of the seven must carry a
				// distinct name.
				if (button.name.Equals (backBtn.name)) {
						mainscene.ShowPanel(MainSceneUIV2.UI_MAINPANEL,1);
						Destroy (gameObject);
				} else if (button.name.Equals (sfxBtn.name)) {
						SoundManager.bEnableSfx=!SoundManager.bEnableSfx;
						GameData.SaveSettings();
						UpdateContent();
				} else if (button.name.Equals (musicBtn.name)) {
						SoundManager.bEnableMusic=!SoundManager.bEnableMusic;
						GameData.SaveSettings();
						UpdateContent();
						// The music toggle also starts or stops playback immediately.
						if(SoundManager.bEnableMusic)
						{
								SoundManager.PlayMainSceneMusic();
						}else
						{	AudioController.StopMusic();
						}
				} else if (button.name.Equals (operationBtn.name)) {
						GameData.bLeftAttackOp=!GameData.bLeftAttackOp;
						GameData.SaveSettings();
						UpdateContent();
				} else if (button.name.Equals (choujiangBtn.name)) {
						mainscene.ShowPanel(MainSceneUIV2.UI_GACHAPANEL,1);
						Destroy(gameObject);
				} else if (button.name.Equals (tutorialBtn.name)) {
						PowerupItemAttribute pitem1 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
						// If the player has none of either tutorial powerup, its count is set to
						// 1. Larger counts are left unchanged.
						if (pitem1.count < 1) 
						{
							PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
						}
						PowerupItemAttribute pitem2 = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
						if (pitem2.count < 1) 
						{
							PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
						}
						GameState.isTutorialMode=true;
						GameState.isTutorialShowed=true;
						GameState.isAdventureMode=true;
						// Sets the tutorial and adventure flags, then loads the Loading scene with
						// EndlessScene recorded as the scene to preload.
						GameState.preloadLevelName="EndlessScene";
						Application.LoadLevel("Loading");
				} else if (button.name.Equals (exchangeBtn.name)) {
						// Calls UnityCallInputDialog on the current Android activity, reached
						// through the Unity player class.
						using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
								using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
										jo.Call("UnityCallInputDialog");
								}
						}
				} 
		}
		
		private void UpdateContent ()
		{
				Transform op = transform.FindChild("Board/Operation Part");
				// Each option sets both the UIButton normal sprite and the UISprite name. NGUI's
				// button restores normalSprite after hover or press, so setting only the sprite
				// name would later be overwritten.
				if (GameData.bLeftAttackOp) {
						UIButton btn = op.FindChild("operation button").GetComponent<UIButton>();
						btn.normalSprite = "main_setting_operation2";
						op.FindChild("operation button").GetComponent<UISprite>().spriteName = "main_setting_operation2";
				} else {
						UIButton btn = op.FindChild("operation button").GetComponent<UIButton>();
						btn.normalSprite = "main_setting_operation1";
						op.FindChild("operation button").GetComponent<UISprite>().spriteName = "main_setting_operation1";
				}
				
				// These paths are the same ones Start used, so music and sfx are the same objects
				// as musicBtn and sfxBtn.
				Transform music = transform.FindChild("Board/Music Part/music button");
				if (SoundManager.bEnableMusic) {
						UIButton btn = music.GetComponent<UIButton>();
						btn.normalSprite = "main_setting_music_on";
						musicBtn.GetComponent<UISprite>().spriteName = "main_setting_music_on";
				} else {
						UIButton btn = music.GetComponent<UIButton>();
						btn.normalSprite = "main_setting_music_off";
						musicBtn.GetComponent<UISprite>().spriteName = "main_setting_music_off";
				}
				Transform sfx = transform.FindChild("Board/Sfx Part/sfx button");
				if (SoundManager.bEnableSfx) {
						UIButton btn = sfx.GetComponent<UIButton>();
						btn.normalSprite = "main_setting_sfx_on";
						sfxBtn.GetComponent<UISprite>().spriteName = "main_setting_sfx_on";
				} else {
						UIButton btn = sfx.GetComponent<UIButton>();
						btn.normalSprite = "main_setting_sfx_off";
						sfxBtn.GetComponent<UISprite>().spriteName = "main_setting_sfx_off";
				}
		}
}
