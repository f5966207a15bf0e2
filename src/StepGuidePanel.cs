/*
 * Drives a two-step guide to the wuling icons. ShowGuideDialog shows a text bubble, and clicking
 * it after its 0.4 s entry animation hides it and opens a finger pointing at an icon. The first
 * icon click calls the main scene's OnWulingBtnClick and moves the finger to the zzx lock icon.
 * The second click calls BuyWulingSuo(0) and destroys the guide. SetMainscene must be called
 * before the icons are clicked.
 */
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween;
using Holoville.HOTween.Plugins.Core;
using Holoville.HOTween.Plugins;

public class StepGuidePanel : MonoBehaviour {

	private Transform guideDialog;
	private Transform textDialog;
	private Transform broadcastIcon;
	private Transform textContent;

	private Transform fingerDialog;
	private Transform finger;
	private Transform wulingIcon;
	private Transform zzxLockIcon;

	/// <summary>
	/// Stays false until the entry animation finishes, so clicks during the animation are ignored.
	/// </summary>
	private bool bGuideDialogShowed = false;
	private MainSceneUI mainscene;

	private Tweener fingerTween;

	/// <summary>
	/// SetText indexes this array directly, so ShowGuideDialog accepts only 0 or 1.
	/// </summary>
	private string[] content = new string[]{"小伙伴们，猪猪侠的炫酷变身需要什么装备？当然是五灵锁啦！快来领取吧！",
												"小伙伴们，猪猪侠的炫酷变身需要什么装备？当然是五灵锁啦！快来领取吧！"
												};

	/// <summary>
	/// At 0 the finger points at the wuling icon and at 1 at the zzx lock icon; OnWulingIconClick
	/// advances it.
	/// </summary>
	private int wulingGuideStepCount = 0;

	// Use this for initialization
	void Awake () {
	
		guideDialog = transform.FindChild("Guide Dialog");
		textDialog = guideDialog.FindChild("Text Dialog");
		broadcastIcon = guideDialog.FindChild("Icon");
		textContent = textDialog.FindChild("Desp");

		UIEventListener.Get(guideDialog.gameObject).onClick = OnGuideDialogClick;

		fingerDialog = transform.FindChild("Finger Dialog");
		finger = fingerDialog.FindChild("Finger");
		wulingIcon = fingerDialog.FindChild("WulingIcon");
		UIEventListener.Get(wulingIcon.gameObject).onClick = OnWulingIconClick;
		zzxLockIcon = fingerDialog.FindChild("zzxlockIcon");
		UIEventListener.Get(zzxLockIcon.gameObject).onClick = OnWulingIconClick;

		guideDialog.gameObject.SetActive(false);
		fingerDialog.gameObject.SetActive(false);
		bGuideDialogShowed = false;
	}

	public void SetMainscene(MainSceneUI scene) {
		mainscene = scene;
	}

	public void ShowGuideDialog(int id) {
		SetText(id);
		guideDialog.gameObject.SetActive(true);
		GuideDialogEntryAnimation();
		// The 0.4 s delay matches the entry tweens, so clicks are accepted only once the bubble is
		// in place.
		Invoke("GuideDialogShown", 0.4f);
	}

	private void ShowWulingIcon() {
		fingerDialog.gameObject.SetActive(true);

		// Without this kill, two endless tweens would both drive the finger's position.
		if(fingerTween != null) {
			fingerTween.Kill();
		}

		if(wulingGuideStepCount == 0) {
			finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Horizontally;
			wulingIcon.gameObject.SetActive(true);
			zzxLockIcon.gameObject.SetActive(false);

			// Starts the finger 60 units left of and below the icon. It then loops a relative move
			// of 20 right and 20 up, there and back, forever.
			finger.localPosition = new Vector3(wulingIcon.transform.localPosition.x - 60f, wulingIcon.transform.localPosition.y - 60f, wulingIcon.transform.position.z);
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition", new Vector3(20, 20, 0), true).Loops(-1, LoopType.Yoyo);
			
			fingerTween = HOTween.To(finger,0.3f,parms);
		}else if(wulingGuideStepCount == 1) {
			wulingIcon.gameObject.SetActive(false);
			zzxLockIcon.gameObject.SetActive(true);
			finger.GetComponent<UISprite>().flip = UIBasicSprite.Flip.Nothing;
			// Mirror of step 0: the unflipped finger sits 60 right of and 60 below the lock icon
			// and bobs 20 left and up.
			finger.localPosition = new Vector3(zzxLockIcon.transform.localPosition.x + 60f, zzxLockIcon.transform.localPosition.y - 60f, zzxLockIcon.transform.position.z);
			TweenParms parms = new TweenParms();
			parms.Prop("localPosition", new Vector3(-20, 20, 0), true).Loops(-1, LoopType.Yoyo);
			
			fingerTween = HOTween.To(finger,0.3f, parms);
		}
	}

	private void GuideDialogShown() {
		bGuideDialogShowed = true;
	}

	private void GuideDialogEntryAnimation() {
		HOTween.To(textDialog,
		           0.4f,
		           new TweenParms().Prop("localPosition", new Vector3(0f, -197f, 0f))
				.Ease(EaseType.EaseInOutBack));
		HOTween.To(broadcastIcon,
		           0.4f,
		           new TweenParms().Prop("localPosition", new Vector3(300f, -90f, 0f))
				.Ease(EaseType.EaseInOutBack));
	}

	public void SetText(int id) {
		textContent.GetComponent<UILabel>().text = content[id];
	}

	// Use this for initialization
	void Start () {
	}

	private void OnGuideDialogClick(GameObject button) {
		if(bGuideDialogShowed == true) {
			SoundManager.PlaySfxClickButton();
			guideDialog.gameObject.SetActive(false);
			ShowWulingIcon();
		}
	}

	/// <summary>
	/// Both icons share this handler, so only the step count decides what a click does.
	/// </summary>
	private void OnWulingIconClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		if(wulingGuideStepCount == 0) {
			mainscene.OnWulingBtnClick();
			wulingGuideStepCount++;
			ShowWulingIcon();
		}else {
			mainscene.BuyWulingSuo(0);
			Destroy(this.gameObject);
		}

	}

}
