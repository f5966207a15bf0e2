/*
 * Boots the game at launch. It reads the bundled JSON config, loads saved achievements, player
 * data and configs, asks the Android activity to log in, then sends a first-time player to the
 * tutorial and everyone else to the main scene. Both routes pass through LoadingResScene, which
 * learns the real target from GameState.preloadLevelName.
 */
using UnityEngine;
using System.Collections;


public class SplashScene : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        TextAsset json = Resources.Load("UI/config") as TextAsset;
        // Without the config asset Start returns here, so no data is loaded and no scene change
        // happens.
        if (!json)
        {
            return;
        }
        string result = json.text;
        LitJson.JSONNode N = LitJson.JSON.Parse(result);
        Config_info info = ParseJSON.GetInstance().Parse_Config_info(N["config_info"].ToString());
        PlayerConfig.storeInfo = info.store_update_info;

        AchievementsConfig.LoadAchievements();
        GameData.LoadPlayerInfo();
        PlayerConfig.LoadPlayerConfig();
        LibaoConfig.Init();

        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    // Calls the Java method of this name on the current Android activity through
                    // JNI; the using blocks release the Java references.
                    jo.Call("UnityCallLogin");
                }
            }
        }

        if (GameData.IsFirstLogin())
        {
            StartCoroutine(GotoTutorialScene());
            
        }
        else
        {
            StartCoroutine(GotoMainscene());
        }
    }

    IEnumerator GotoMainscene()
    {
        // A zero wait still defers the scene load until after Start has returned.
        yield return new WaitForSeconds(0f);
        GameState.preloadLevelName = "MainScene";
        Application.LoadLevel("LoadingResScene");
    }

    IEnumerator GotoTutorialScene()
    {
        yield return new WaitForSeconds(0f);

        PowerupItemAttribute clearenemyItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY);
        // Each of the two powerups is topped up by calling UpdatePowerupItem with 1 whenever its
        // stored count is below 1.
        if (clearenemyItem.count < 1)
        {
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 1);
        }

        PowerupItemAttribute xuepingItem = PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING);
        if (xuepingItem.count < 1)
        {
            PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
        }
        
        GameState.isTutorialMode = true;
        GameState.isTutorialShowed = true;
        // The tutorial runs in the endless scene with character 0 and both tutorial flags set.
        GameState.iCurrentCharacter = 0;
        GameState.preloadLevelName = "EndlessScene";
		Application.LoadLevel("LoadingResScene");
    }
    // Update is called once per frame
    void Update()
    {

    }
}
