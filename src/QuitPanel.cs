/*
 * Handles quitting: confirm plays a click, saves the player config and quits the application,
 * while cancel destroys the panel; ShowPanel slides the background into place.
 */
using UnityEngine;
using Holoville.HOTween;

public class QuitPanel : MonoBehaviour {

	private Transform confirmBtn;
	private Transform cancelBtn;
	private Transform panel;

	// Use this for initialization
	void Awake () {
		confirmBtn = transform.FindChild("Panelbg/Confirm Button");
		cancelBtn = transform.FindChild("Panelbg/Cancel Button");
		UIEventListener.Get(confirmBtn.gameObject).onClick = OnConfirmBtnClick;
		UIEventListener.Get(cancelBtn.gameObject).onClick = OnCancelBtnClick;
		panel = transform.FindChild("Panelbg");
	}
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public void ShowPanel() {
		// Moves Panelbg to its local origin over 0.6 seconds with an elastic ease, starting from
		// wherever it was placed.
		HOTween.To(panel, 
			0.6f, 
			new TweenParms().Prop("localPosition", new Vector3(0f,0f,0f))
				.Ease(EaseType.EaseInOutElastic, HOTween.defEaseOvershootOrAmplitude));
	}

	public void OnConfirmBtnClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		// Saving comes before Quit so the config is written while the application is still
		// running.
		PlayerConfig.SavePlayerConfig();
		Application.Quit();
	}

	public void OnCancelBtnClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		Destroy(this.gameObject);
	}

}
