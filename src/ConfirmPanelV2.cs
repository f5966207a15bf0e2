/*
 * A two-button confirmation dialog for a purchase, driven by arrow keys and the D-pad centre keys.
 * Focus starts on Confirm, and the handFocus marker follows the focused button. Confirm hands the
 * product and callback names stored by SetPayCallback to PayToolkit.Pay and destroys the panel.
 * Cancel only destroys it. SetPayCallback must run before Confirm is pressed, or the stored fields
 * reach Pay unset.
 */
using UnityEngine;
using AnyPaySDK;

public class ConfirmPanelV2 : UIBasePanel {

    private Transform confirmBtn;
    private Transform cancelBtn;
    private Transform label;

    private int iCurrentFoucsId;

    private static int LEFT_DIR = 1;
    private static int RIGHT_DIR = 2;

    private static int BTN_CONFIRM = 1;
    private static int BTN_CANCEL = 2;

    private string callbackSuc;
    private string callbackFail;
    private AnyPaySDK.ProductName productName; 

    private void Awake () {
        base.Awake();
        confirmBtn = this.transform.FindChild("Tip Widget/Confirm");
        cancelBtn = this.transform.FindChild("Tip Widget/Cancel");
        label = this.transform.FindChild("Tip Widget/Label");
	}

    private void Start() {
        iCurrentFoucsId = BTN_CONFIRM;
        UpdatePos();
    }

    public void SetTitle(string s) {
        label.GetComponent<UILabel>().text = s;
    }

    /// <summary>
    /// A null or empty t leaves callbackFail as it was, which is null if it was never set, so a
    /// single-callback call never clears an earlier failure callback.
    /// </summary>
    public void SetPayCallback(AnyPaySDK.ProductName name, string s, string t = "") {
        productName = name;
        callbackSuc = s;
        if (t != null && t.Length > 0) {
            callbackFail = t;
        }
    }

    private void UpdatePos() {
        if (iCurrentFoucsId == BTN_CONFIRM) {
            handFocus.transform.position = confirmBtn.position;
        } else if (iCurrentFoucsId == BTN_CANCEL) {
            handFocus.transform.position = cancelBtn.position;
        }
    }

    /// <summary>
    /// There is no wrap-around: Left on Confirm or Right on Cancel leaves focus where it is.
    /// </summary>
    private void SetFocus(int type) {
        if (iCurrentFoucsId == BTN_CONFIRM) {
            if (type == RIGHT_DIR)
                iCurrentFoucsId = BTN_CANCEL;
        } else if (iCurrentFoucsId == BTN_CANCEL) {
            if (type == LEFT_DIR)
                iCurrentFoucsId = BTN_CONFIRM;
        }
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.LeftArrow)) {
            SetFocus(LEFT_DIR);
            UpdatePos();
        } else if (Input.GetKeyDown(KeyCode.RightArrow)) {
            SetFocus(RIGHT_DIR);
            UpdatePos();
        } else if(Input.GetKeyDown(GameState.DPAD_CENTER) || 
            Input.GetKeyDown(GameState.DPAD_CENTER1) || 
            Input.GetKeyDown(GameState.DPAD_CENTER2)) {
            OnButtonClick();
        }
        // Runs every frame, so the marker tracks the focused button even if that button moves.
        UpdatePos();
    }

    private void OnButtonClick() {
        if (iCurrentFoucsId == BTN_CONFIRM) {
            PayToolkit.GetInstance().Pay(productName, callbackSuc, callbackFail);
            Destroy(gameObject);
        } else if (iCurrentFoucsId == BTN_CANCEL) {
            Destroy(gameObject);
        }
    }
}
