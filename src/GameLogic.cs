using UnityEngine;
using System.Collections;

/// <summary>
/// The run's flow, on the object named and tagged GameLogic in EndlessScene: puts the character in,
/// starts the run, keeps the score, pauses and resumes, offers the revive when the runner dies and
/// ends the run (the endless result scene, or AdvenResultScene for an adventure level).
/// </summary>
public class GameLogic : MonoBehaviour {
    // The endless run's result scene (ResultUI); no file names it.
    public const string RESULT_SCENE = "ResultScene";
    // Character prefabs by GameState.iCurrentCharacter (Runner.HandleForceShapeShift, PlatformGenerator.HandleTransformIntoOther).
    private static string[] characterIds = new string[] { "GGBond", "Feifei", "Bobe", "Slowpoke", "StrongPig" };

    private PlatformGenerator platforms;
    private GameGUI gui;
    private float oldTimeScale = 1f;
    private bool bEnded;

    void Awake() {
        // The tutorial runs as an adventure (AboutPanelV2, SettingPanelV2); the first launch sets only isTutorialMode.
        if (GameState.isTutorialMode) {
            GameState.isAdventureMode = true;
            GameState.isEndlessInAdventrue = false;
        }
        Time.timeScale = 1f;
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
        platforms = GameObject.Find("/PlatformManager").GetComponent<PlatformGenerator>();
        // The character is put in now so that the scene's Start methods find the runner tag.
        Runner.id = characterIds[GameState.iCurrentCharacter];
        GameObject runner = (GameObject)Instantiate(Resources.Load("Characters/" + Runner.id));
        runner.transform.position = platforms.startPoint;
        platforms.SetRunner(runner);
        GameEventManager.GameReborn += HandleGameReborn;
    }

    IEnumerator Start() {
        gui = GameObject.Find("GameGUI").GetComponent<GameGUI>();
        // With the touch sides switched in the settings (ActionCtrl), the Attack and Jump buttons swap places too.
        if (!GameData.bLeftAttackOp) {
            gui.SwapAttackAndJumpBtns();
        }
        platforms.OnGameStartState();
        // A frame later Runner.Start has hidden and frozen the character; GameStart shows it on the
        // first piece, idle until the pre-run shop's Go (endless) or running at once (adventure, tutorial).
        yield return null;
        GameEventManager.TriggerGameStart();
        if (GameState.isAdventureMode) {
            platforms.GetRunner().GetComponent<ActionCtrl>().StartRun();
        }
    }

    void OnDestroy() {
        GameEventManager.GameReborn -= HandleGameReborn;
    }

    void Update() {
        // Score: every candy picked up is worth GoldValue, every monster killed MonsterValue.
        GameData.GoldSum = GameData.GemPerGame * GameData.GoldValue + GameData.MonsterNum * GameData.MonsterValue;

        GameObject go = platforms.GetRunner();
        if (bEnded || go == null || !GameState.isAdventureMode || GameState.isEndlessInAdventrue || GameState.isTutorialMode) {
            return;
        }
        Runner runner = go.GetComponent<Runner>();
        if (!runner.IsStated(RunnerState.Dead) && IsPastLastPiece(go.transform.position.x)) {
            LevelDone(runner);
        }
    }

    // The level's pieces run out and the generator keeps one ahead of the runner, so passing the right end of
    // the rightmost piece is the end of the level.
    private bool IsPastLastPiece(float x) {
        bool found = false;
        float end = 0f;
        foreach (Transform piece in platforms.transform) {
            Transform rightEnd = piece.FindChild("rightend");
            if (rightEnd != null && (!found || rightEnd.position.x > end)) {
                end = rightEnd.position.x;
                found = true;
            }
        }
        return found && x > end;
    }

    private void LevelDone(Runner runner) {
        bEnded = true;
        runner.AppendState(RunnerState.ReachEndPoint);
        runner.GetComponent<ActionCtrl>().CanTap = false;
        GameEventManager.TriggerIdled();
        GameState.isAdventrueLevelDone = true;
        StartCoroutine(GotoAdventureResult());
    }

    IEnumerator GotoAdventureResult() {
        // The same pause as Runner.GotoFailScene before the result.
        yield return new WaitForSeconds(1.5f);
        Application.LoadLevel("AdvenResultScene");
    }

    private void Freeze() {
        if (Time.timeScale > 0f) {
            oldTimeScale = Time.timeScale;
        }
        Time.timeScale = 0f;
        GameState.iCurrentState = GameState.GAMESTATE_PAUSED;
    }

    private void Unfreeze() {
        Time.timeScale = oldTimeScale;
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
    }

    private void Leave() {
        bEnded = true;
        Time.timeScale = 1f;
        GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
    }

    public void OnPauseButtonClick() {
        // Nothing to pause once the run ended or while time already stands (revive offer, count-down).
        if (bEnded || Time.timeScale == 0f) {
            return;
        }
        SoundManager.PlaySfxClickButton();
        Freeze();
        GameEventManager.TriggerGamePause();
        gui.ShowPausePanel();
    }

    public void OnPauseDismissFinished() {
        Unfreeze();
    }

    public void OnTutorialResume() {
        Unfreeze();
    }

    public void OnGameSceneMenuBtnClick() {
        SoundManager.PlaySfxClickButton();
        Leave();
        GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
        Application.LoadLevel("Loading");
        GameState.preloadLevelName = "MainScene";
    }

    private void HandleGameReborn() {
        if (bEnded) {
            return;
        }
        Freeze();
        gui.ShowRebornPanel();
    }

    public void OnRebornBtnClick() {
        SoundManager.PlaySfxClickButton();
        // GameGUI.OnPaySuccess answers "107" with OnRebornPaySucess; a failure leaves the offer open.
        AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.Reborn, "GameGUI|OnPaySuccess|107", "GameGUI|OnPayFail|107");
    }

    public void OnRebornPaySucess() {
        GameData.rebornPurchasePerGame++;
        gui.DismissRebornPanel();
        gui.DisableRebornPanel();
        Unfreeze();
        platforms.StartCoroutine(platforms.RunnerReborn());
    }

    public void OnGameSceneReplayClick() {
        SoundManager.PlaySfxClickButton();
        gui.DisableRebornPanel();
        Leave();
        GameEventManager.TriggerGameOver();
        if (GameState.isAdventureMode) {
            // A level scored like an endless run is won once its first star is reached.
            GameState.isAdventrueLevelDone = GameState.isEndlessInAdventrue
                && AdventureLevelData.GetEndlessAdventureStar(AdventureLevelData.iCurrentLevel) > 0;
            Application.LoadLevel("AdvenResultScene");
        }
        else {
            Application.LoadLevel(RESULT_SCENE);
        }
    }
}
