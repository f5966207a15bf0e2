/*
 * Base for main-scene panels that share a top bar. Awake finds the panel's TopBar child and shows
 * the lollipop, gold egg and energy counts from GameData. It wires the three plus buttons to open
 * the shop through the MainSceneUIV2 on GameGUI, with param 1, 2 or 3, then hides the energy
 * particle and looks up the guide hand under UI Root. Subclasses refresh the counts with
 * UpdateTopbar and open tip and quit popups through the helpers below.
 */
using UnityEngine;

public class UIBasePanel : MonoBehaviour 
{
	// top bar
	private Transform topBar;
	protected Transform topLolipop;
	protected Transform topGoldEgg;
	protected Transform topEnergy;

	private Transform topLolipopLabel;
	private Transform topGoldEggLabel;
	private Transform topEnergyLabel;

	protected Transform topLolipopPlus;
	protected Transform topGoldeggPlus;
	protected Transform topEnergyPlus;

	private Transform energyParticle;

	protected MainSceneUIV2 mainscene;

	protected GameObject jf;
	protected GameObject tipPopup;
	protected GameObject libaoPanel;
	protected GameObject handFocus;
	protected GameObject quitPanel;

	protected void Awake()
	{
		jf = GameObject.Find("UI Root");

		// topbar
		topBar = transform.FindChild("TopBar");
		// Panels without a TopBar child leave all top bar fields null, and every later use checks
		// for that.
		if (topBar != null)
		{
			topLolipop = topBar.FindChild("Lolipop");
			topGoldEgg = topBar.FindChild("Goldegg");
			topEnergy = topBar.FindChild("Energy");

			// Once TopBar exists, its Lolipop, Goldegg and Energy children must exist too, because
			// these lookups are not null-checked.
			topLolipopLabel = topLolipop.FindChild("Num");
			topGoldEggLabel = topGoldEgg.FindChild("Num");
			topEnergyLabel = topEnergy.FindChild("Num");

			topLolipopPlus = topLolipop.FindChild("PlusLolipop");
			topGoldeggPlus = topGoldEgg.FindChild("PlusGoldegg");
			topEnergyPlus = topEnergy.FindChild("PlusEnergy");
		}

		//Lolipop
		if (topLolipopPlus != null)
		{
			UIEventListener.Get(topLolipopPlus.gameObject).onClick =
				new UIEventListener.VoidDelegate(OnButtonClick);
		}
		//GoldEgg
		if (topGoldeggPlus != null)
		{
			UIEventListener.Get(topGoldeggPlus.gameObject).onClick =
				new UIEventListener.VoidDelegate(OnButtonClick);
		}
		//Energy
		if (topEnergyPlus != null)
		{
			UIEventListener.Get(topEnergyPlus.gameObject).onClick =
				new UIEventListener.VoidDelegate(OnButtonClick);
		}

		// Requires an object named GameGUI that carries a MainSceneUIV2 component.
		mainscene = GameObject.Find("GameGUI").GetComponent<MainSceneUIV2>();

		UpdateTopbar();

		if (topEnergy != null)
		{
			energyParticle = topEnergy.FindChild("star_motion_fx");
		}
		if (energyParticle != null)
		{
			energyParticle.gameObject.SetActive(false);
		}

		if (jf != null)
		{
			// UI Root must have a Guide Panel/Guide hand descendant; if the lookup returns null,
			// reading .gameObject throws.
			handFocus = jf.transform.FindChild("Guide Panel/Guide hand").gameObject;
		}
	}

	protected void UpdateTopbar()
	{
		if (topLolipopLabel != null)
		{
			topLolipopLabel.GetComponent<UILabel>().text =
				GameData.LolipopNum.ToString();
		}

		if (topGoldEggLabel != null)
		{
			topGoldEggLabel.GetComponent<UILabel>().text =
				GameData.GoldEggNum.ToString();
		}

		if (topEnergyLabel != null)
		{
			topEnergyLabel.GetComponent<UILabel>().text =
				GameData.EnergyNum.ToString();
		}
	}

	void Start () 
	{
		// Retries the lookups in case Awake ran before UI Root existed.
		if (handFocus == null)
		{
			jf = GameObject.Find("UI Root");
			handFocus = jf.transform.FindChild("Guide Panel/Guide hand").gameObject;
		}
	}
	
	/// <summary>
	/// Buttons are matched by name, not by reference, so any clicked object with the same name as a
	/// plus button or the tip popup takes that branch.
	/// </summary>
	protected void OnButtonClick(GameObject button)
	{
		if (topLolipopPlus != null && button.name.Equals(topLolipopPlus.name))
		{
			if (mainscene != null)
			{
				mainscene.ShowPanel(MainSceneUIV2.UI_SHOPPANEL, 1);

			}
		}
		else if (topGoldeggPlus != null && button.name.Equals(topGoldeggPlus.name))
		{
			if (mainscene != null)
			{
				mainscene.ShowPanel(MainSceneUIV2.UI_SHOPPANEL, 2);
			}
		}
		else if (topEnergyPlus != null && button.name.Equals(topEnergyPlus.name))
		{
			if (mainscene != null)
			{
				mainscene.ShowPanel(MainSceneUIV2.UI_SHOPPANEL, 3);
			}
		}
		else if (tipPopup != null && button.name.Equals(tipPopup.name))
		{
			Destroy(tipPopup);
			tipPopup = null;
		}
	}

	protected void ShowStartgameParticle()
	{
		if (energyParticle != null)
		{
			energyParticle.gameObject.SetActive(true);
		}
	}

	protected void ShowTipPopup(string content, int y = 0)
	{
		if (jf != null)
		{
			tipPopup = NGUITools.AddChild(jf,
				(GameObject)Resources.Load("UI/MainsceneV2/Tip Popup V2"));

			tipPopup.transform.FindChild("Tip Widget/Label").GetComponent<UILabel>().text = content;
			tipPopup.transform.FindChild("Tip Widget").GetComponent<TweenScale>().Play();

			tipPopup.transform.FindChild("Tip Widget").localPosition = new Vector3(0, y, 2000);

			// The listener sits on the popup root, which is tipPopup itself, so the name test in
			// OnButtonClick matches and any click it catches closes the popup.
			UIEventListener.Get(tipPopup).onClick =
				new UIEventListener.VoidDelegate(OnButtonClick);
		}
	}

	protected void ShowQuitPanel()
	{
		// The popup is built under UI Root and only stored in quitPanel; nothing here closes it.
		quitPanel = NGUITools.AddChild(jf,
				(GameObject)Resources.Load("UI/MainsceneV2/Quit Popup V2"));
	}
}
