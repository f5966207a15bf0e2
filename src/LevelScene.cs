/*
 * Runs the level-selection screen. Awake finds the UI parts, wires the back button and sets the
 * selection to the highest unlocked level. Start adds the level scroll view, may show a tip after
 * a short delay, and subscribes to the tip-dismiss event. Each frame, Update handles Escape and
 * the arrow keys, and LateUpdate raycasts mouse or touch input. Every back path waits 0.2 seconds
 * and then loads the "Loading" scene bound for "MainScene". Gift-pack purchases go through
 * BuyLibao, and OnPaySuccess maps the returned code to the pack to grant.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AnyPaySDK;

public class LevelScene : MonoBehaviour 
{
	private GameObject uiRoot;
    private GameObject map;
    private Transform tipPanel;
    private TipDialogueWidget tipDialogue;
    private Transform backBtn;

    private WWW www;
    private AssetBundle assetBundle = null;

    void Awake()
    {
	
        uiRoot = GameObject.Find("UI Root");
        // Both lookups go through the "UI Root" transform, so that object must exist when Awake
        // runs.
        tipPanel = uiRoot.transform.FindChild("Tips Panel");
        backBtn = uiRoot.transform.FindChild("back button");

        UIEventListener.Get(backBtn.gameObject).onClick = OnBackButtonClickEx;


        // Selection starts on the highest unlocked level; Update keeps it within 1 to that level.
        GameState.iCurrentLevelSelectionId = GameData.iCurrentMaxGuanka;
    }

    // Use this for initialization
    void Start()
    {
        // map holds the instantiated scroll view so that OnDestroy can destroy it.
        map = NGUITools.AddChild(uiRoot, Resources.Load("UI Elements/Guanka Scroll View") as GameObject);

        // A tip shows only when TipConfig allows it for the current max level and
        // GameData.bXMEanble is false.
        if (TipConfig.ShouldShowTip(GameData.iCurrentMaxGuanka) && !GameData.bXMEanble)
        {
            StartCoroutine(ShowTip());
        }

        SoundManager.PlayGuankaSceneMusic();

        // DismissTipDialog is a static event, so this handler stays registered until OnDestroy
        // removes it.
        GameEventManager.DismissTipDialog += DismissTipDialog;
    }

    private IEnumerator ShowResLibao(float delay = 0.1f)
    {
        yield return new WaitForSeconds(delay);

        
        // A value of "0" in slot 1 means no pack is offered. Any other value must parse as an
        // integer, or Convert.ToInt32 throws.
        if (GameData.sLibaoToggle[1] != ("0"))
        {
            int id = Convert.ToInt32(GameData.sLibaoToggle[1]);
            // Only the resource and newcomer packs open a panel here. Other ids are parsed but
            // ignored.
            if (id == LibaoAttribute.LIBAO_RES || id == LibaoAttribute.LIBAO_XINSHOU)
            {
                GameObject giftPanel = NGUITools.AddChild(uiRoot,
                                                               Resources.Load("UI/Libao Panel") as GameObject);
                LibaoPanel panel = giftPanel.GetComponent<LibaoPanel>();
                panel.SetLevelScene(this);
                panel.SetContent(LibaoConfig.GetLibaoIDForLevelScene(id));
            }
        }
    }

    private void DismissTipDialog()
    {
    }

    /// <summary>
    /// Removing the handler keeps the static event from calling into this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        Debug.Log("release map assetbundle ");
        // The map is destroyed here only when an asset bundle request was made, and then again
        // unconditionally below.
        if (www != null)
        {
            Debug.Log("inner release map assetbundle ");
            DestroyImmediate(map, true);
            map = null;

            www = null;
        }

        GameEventManager.DismissTipDialog -= DismissTipDialog;

        DestroyImmediate(map, true);
        map = null;
    }

    private IEnumerator ShowScorllView()
    {
        // Version 0 is passed to LoadFromCacheOrDownload. The request is kept in www, which
        // OnDestroy checks.
        www = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath + "/guankamap_0617.assetbundle", 0);
		Debug.Log("file://" + Application.persistentDataPath + "/guankamap_0617.assetbundle");
        yield return www;
        assetBundle = www.assetBundle;
    }

    private IEnumerator ShowTip()
    {
        // The half-second wait delays the tip widget after the scene starts.
        yield return new WaitForSeconds(0.5f);
        GameObject tipwidget = NGUITools.AddChild(tipPanel.gameObject,
                                                       Resources.Load("UI/Tip Widget") as GameObject);

        tipDialogue = tipwidget.GetComponent<TipDialogueWidget>();
        tipDialogue.SetContent(TipConfig.GetTipContent(GameData.iCurrentMaxGuanka), TipConfig.GetTipIcon(GameData.iCurrentMaxGuanka));

        // The tip is marked as shown for this max level after its content is set.
        TipConfig.SetTipShowed(GameData.iCurrentMaxGuanka);
    }

    // Update is called once per frame
    void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
            // Escape saves player data before leaving, unlike the button and tap paths.
            GameData.SavePlayerInfo();
            OnBackButtonClick();
		}

		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			// The selection wraps both ways. With a max level of 5, Left from 1 gives 0 and wraps
			// to 5, and Right from 5 gives 6 and wraps to 1.
			GameState.iCurrentLevelSelectionId--;
			if (GameState.iCurrentLevelSelectionId < 1)
			{
				GameState.iCurrentLevelSelectionId = GameData.iCurrentMaxGuanka;
			}
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			GameState.iCurrentLevelSelectionId++;
			if(GameState.iCurrentLevelSelectionId > GameData.iCurrentMaxGuanka)
			{
				GameState.iCurrentLevelSelectionId = 1;				
			}
		}

    }

    void LateUpdate()
    {
        // In the Unity editor the mouse is polled; on every other platform touches are polled.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
        {
            MousePick();
        }
        else
            MobilePick();
    }

    void MobilePick()
    {
        // Only a single-finger touch is handled, and input is ignored while the tip widget is
        // active.
        if (Input.touchCount != 1)
            return;
        if (tipDialogue != null && tipDialogue.gameObject.activeSelf == true)
            return;
        if (Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            // The camera under UI Root casts the ray, so only colliders visible to that camera can
            // be hit.
            GameObject root = GameObject.Find("UI Root");
            Camera currentCam = root.transform.FindChild("Camera").GetComponent<Camera>();

            RaycastHit hit;
            Ray ray = currentCam.ScreenPointToRay(Input.GetTouch(0).position);
            if (Physics.Raycast(ray, out hit))
            {
                // A tap that ends on a collider tagged as a level button leads back to the main
                // scene.
                if (hit.collider.tag == TagManager.LevelButton)
                {
                    OnBackButtonClick();
                }
            }
        }
    }

    void MousePick()
    {
        if (tipDialogue != null && tipDialogue.gameObject.activeSelf == true)
            return;
        // The click counts on mouse release, matching the touch path, which acts when the touch
        // ends.
        if (Input.GetMouseButtonUp(0))
        {
            GameObject root = GameObject.Find("UI Root");
            Camera currentCam = root.transform.FindChild("Camera").GetComponent<Camera>();

            Ray ray = currentCam.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.tag == TagManager.LevelButton)
                {
                    OnBackButtonClick();
                }
            }
        }
    }

    /// <summary>
    /// This overload matches the NGUI click delegate signature; it does the same thing as
    /// OnBackButtonClick.
    /// </summary>
    public void OnBackButtonClickEx(GameObject button)
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(BackToMainScene());
    }

    public void OnBackButtonClick()
    {
        SoundManager.PlaySfxClickButton();
        StartCoroutine(BackToMainScene());
    }

    private IEnumerator BackToMainScene()
    {
        // The 0.2 second delay gives the click sound time to start before the scene changes.
        yield return new WaitForSeconds(0.2f);
        GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
        Application.LoadLevel("Loading");
        // preloadLevelName is the scene that LoadSceneSync passes to LoadLevelAsync.
        GameState.preloadLevelName = "MainScene";
    }

    #region
    private void OnPaySuccess(string id)
    {
        Debug.Log("level button OnPaySuccess " + id);
        // The codes checked here are the ones BuyLibao appends to extInfo: 116 is the resource
        // pack, 115 super, 119 pets and 117 newcomer. Matching is by substring.
        if (id.Contains("116"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
            libao.OnLibaoRecieved();            
        }
        else if (id.Contains("115"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER);
            libao.OnLibaoRecieved();
	        // Only the super pack also saves the character configuration after it is received.
	        PlayerConfig.SaveCharactersConfig();
        }
        else if (id.Contains("119"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
            libao.OnLibaoRecieved();
        }
        else if (id.Contains("117"))
        {
            LibaoAttribute libao = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
            libao.OnLibaoRecieved();
        }
    }

    public void BuyLibao(int index)
    {
        Debug.Log("buy libao");
        // The pack code is appended to this prefix and passed to Pay as extra info. Indexes not
        // matched below start no payment.
        string extInfo = "GUI|OnPaySuccess|";

        if (index == LibaoAttribute.LIBAO_RES)
        {
            PayToolkit.GetInstance().Pay(ProductName.ResourceBags, extInfo + "116", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_SUPER)
        {
            PayToolkit.GetInstance().Pay(ProductName.SuperUnlockBags, extInfo + "115", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_PETS)
        {
            PayToolkit.GetInstance().Pay(ProductName.PetsBags, extInfo + "119", string.Empty);
        }
        else if (index == LibaoAttribute.LIBAO_XINSHOU)
        {
            PayToolkit.GetInstance().Pay(ProductName.XinShouBags, extInfo + "117", string.Empty);
        }
    }
    #endregion
}
