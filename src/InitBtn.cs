using UnityEngine;

/// <summary>
/// A button of the level map (prefab UI Elements/Guanka Scroll View in NewGuanka): starts the level it
/// stands for when it is tapped, or when the D-pad centre is pressed while LevelScene's arrows have
/// chosen it (GameState.iCurrentLevelSelectionId).
/// </summary>
public class InitBtn : MonoBehaviour {
    public int level = 1;           // the level this button stands for, set per button in the map prefab

    // Scene (1 forest .. 6 snow) of each run of four levels, as ResultAdventureSceneUI.OnVsNextBtnClick maps them.
    private static int[] sceneOfLevels = new int[] { 1, 6, 2, 5, 3, 4 };
    private static bool bStarting;
    private Transform focus;

    void Start() {
        bStarting = false;
        focus = transform.FindChild("Focus");
        UIEventListener.Get(gameObject).onClick = OnButtonClick;
    }

    void Update() {
        bool chosen = GameState.iCurrentLevelSelectionId == level;
        if (focus != null) {
            focus.gameObject.SetActive(chosen);
        }
        if (chosen && (Input.GetKeyDown(GameState.DPAD_CENTER) || Input.GetKeyDown(GameState.DPAD_CENTER1) || Input.GetKeyDown(GameState.DPAD_CENTER2)) && !IsTipShown()) {
            StartLevel();
        }
    }

    void OnButtonClick(GameObject button) {
        // Levels past the highest one reached stay locked.
        if (level <= GameData.iCurrentMaxGuanka && !IsTipShown()) {
            GameState.iCurrentLevelSelectionId = level;
            StartLevel();
        }
    }

    // While LevelScene's tip dialogue is up the map takes no choice (LevelScene.MobilePick does the same).
    private static bool IsTipShown() {
        return GameObject.Find("Tip Widget(Clone)") != null;
    }

    private void StartLevel() {
        if (bStarting) {
            return;
        }
        bStarting = true;
        SoundManager.PlaySfxClickButton();
        int idx = (level - 1) / 4;
        // SetLevel also sets the adventure flags (isAdventureMode, and isEndlessInAdventrue from level 27 on).
        AdventureLevelData.SetLevel(level, sceneOfLevels[idx < sceneOfLevels.Length ? idx : sceneOfLevels.Length - 1]);
        GameState.isPKMode = false;
        GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "EndlessScene";
    }

    /// <summary>
    /// The gift-pack purchase from LibaoPanel's Buy button: the level map's own purchase, whose answer
    /// comes back to LevelScene on GUI ("GUI|OnPaySuccess|").
    /// </summary>
    public void BuyLibao(int libaoType) {
        GameObject.Find("GUI").GetComponent<LevelScene>().BuyLibao(libaoType);
    }
}
