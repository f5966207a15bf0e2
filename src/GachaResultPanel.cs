using UnityEngine;

/// <summary>
/// The legacy menu's gacha result card (UI/Mainscene/Gacha Result Panel): shows the draw and hands
/// the player's choice to MainSceneUI, whose handler credits it and removes this panel.
/// </summary>
public class GachaResultPanel : MonoBehaviour
{
	public UILabel resultLabel;
	public GameObject confirmButton;	// gold eggs, lollipops and other amounts, power-ups
	public GameObject useButton;	// a pet: take it along
	public GameObject bagButton;	// a pet: put it in the bag

	public void SetGachaResult(Gacha_Return result, MainSceneUI scene)
	{
		int value = result.gacha_value;
		bool pet = result.gacha_type == RewardItemAttribute.DT_REWARD_PET;
		confirmButton.SetActive(!pet);
		useButton.SetActive(pet);
		bagButton.SetActive(pet);
		if (pet)
		{
			resultLabel.text = PlayerConfig.GetPet(value).displayName;
			UIEventListener.Get(useButton).onClick = delegate { scene.OnGachaPetResultUseBtnClick(value); };
			UIEventListener.Get(bagButton).onClick = delegate { scene.OnGachaPetResultBaiBaoBtnClick(value); };
		}
		else if (result.gacha_type == RewardItemAttribute.DT_REWARD_POWERUP)
		{
			resultLabel.text = PlayerConfig.GetPowerupItem(value).name;
			UIEventListener.Get(confirmButton).onClick = delegate { scene.OnGachaPowerupConfirmBtnClick(value); };
		}
		else
		{
			resultLabel.text = "x" + value;
			UIEventListener.Get(confirmButton).onClick = delegate { scene.OnGachaLolipopResutConfirmBtnClick(value); };
		}
	}
}
