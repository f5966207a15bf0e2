/*
 * Shows five gift icons and turns a click on any of them into a single action on the main scene.
 * Awake finds the icons by their child names and sends all of their clicks to OnIconClick.
 * OnIconClick plays the click sound and dismisses the main scene's libao panel. It then picks an
 * action by a substring of the clicked object's name, and finally destroys this panel.
 * SetMainScene must be called before any click, because OnIconClick uses mainscene without a null
 * check.
 */
using UnityEngine;

public class LibaoComboPanelUI:MonoBehaviour
{
	private Transform discountIcon;
	private Transform mysticalIcon;
	private Transform shouchongIcon;
	private Transform bigGoodyIcon;
	private Transform superIcon;
	
	private MainSceneUI mainscene;

	
	
	// Use this for initialization
	void Awake ()
	{	
		// Awake depends on all five children existing under exactly these names, since each result
		// is dereferenced right away when the click handler is attached.
		discountIcon = transform.FindChild("Discount Icon");
		mysticalIcon = transform.FindChild("Mystical Icon");
		shouchongIcon = transform.FindChild("Shouchong Icon");
		bigGoodyIcon = transform.FindChild("Biggoody Icon");
		superIcon = transform.FindChild("Super Icon");
		
		UIEventListener.Get(discountIcon.gameObject).onClick = OnIconClick;	
		UIEventListener.Get(mysticalIcon.gameObject).onClick = OnIconClick;	
		UIEventListener.Get(shouchongIcon.gameObject).onClick = OnIconClick;	
		UIEventListener.Get(bigGoodyIcon.gameObject).onClick = OnIconClick;	
		UIEventListener.Get(superIcon.gameObject).onClick = OnIconClick;	
	}
	
	void Start ()
	{
			
	}
	
	void Update ()
	{}
	
	public void SetMainScene(MainSceneUI scene)
	{
		mainscene = scene;
	}
	
	public void OnIconClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		mainscene.DismissLibaoPanel();
		
		// The first matching substring wins. For example, "Discount Icon" buys LIBAO_SHOUCHONG,
		// while "Shouchong Icon" buys nothing here and opens ShowLibaoPanelEx instead.
		if(button.name.Contains("Discount"))
		{
			mainscene.BuyLibao(LibaoAttribute.LIBAO_SHOUCHONG);
		}
		else if(button.name.Contains("Mystical"))
		{
			mainscene.BuyLibao(LibaoAttribute.LIBAO_XINSHOU);			
		}
		else if(button.name.Contains("Biggoody"))
		{
			mainscene.BuyLibao(LibaoAttribute.LIBAO_RES);			
		}
		else if(button.name.Contains("Super"))
		{
			mainscene.BuyLibao(LibaoAttribute.LIBAO_SUPER);			
		}	
		else if(button.name.Contains("Shouchong"))
		{
			mainscene.ShowLibaoPanelEx();//首冲
		}
		
		// This runs after every click, including a name that matches no branch, so the combo panel
		// is always single-use.
		Destroy(this.gameObject);

	}
}
