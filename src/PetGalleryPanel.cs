using UnityEngine;

/// <summary>
/// The legacy menu's pet gallery (UI/Mainscene/Pet Gallery Panel): shows one pet and sends its
/// buttons to MainSceneUI (upgrade panel, gacha, pet gift pack). MainSceneUI wires "Back Button".
/// </summary>
public class PetGalleryPanel : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel levelLabel;
	public UILabel despLabel;
	public GameObject upgradeButton;
	public GameObject choujiangButton;
	public GameObject libaoButton;

	int petId;

	public void SetId(int petId)
	{
		this.petId = petId;
		PetAttribute pet = PlayerConfig.GetPet(petId);
		nameLabel.text = pet.displayName;
		levelLabel.text = "Lv " + pet.level + "/" + pet.maxLevel;
		despLabel.text = pet.bufDesp;
	}

	public void SetMianscene(MainSceneUI scene)
	{
		UIEventListener.Get(upgradeButton).onClick = delegate { scene.ShowPetUpgradePanel(petId); };
		UIEventListener.Get(choujiangButton).onClick = delegate { scene.OnPetGalleryChoujiangclick(); };
		UIEventListener.Get(libaoButton).onClick = scene.ShowPetLibaoPanel;
	}
}
