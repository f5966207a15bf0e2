/*
 * Pops up a paged gift offer that shows one libao image at a time from the list built by
 * SetContent. Whatever opens it registers one or more owning scenes through the Set methods. The
 * Know button moves to the next page and closes the panel on the last one. The Buy button passes
 * the current libao type to every registered owner and destroys the panel. SetContent must run
 * after Awake, which finds btnBuy and libaoSprite, and before any click, since both handlers index
 * libaolst. Showing and dismissing pages is reported through TalkingDataGA events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class LibaoPanel:MonoBehaviour
{
	/// <summary>
	/// Position of the page being shown in libaolst. It starts at 0 and only moves forward, in
	/// OnKnowButtonClick.
	/// </summary>
	private int index;
	private Transform libaoSprite;
	private Transform[] dot;
	private Transform btnKnow;
	private Transform btnBuy;
	
	private string []imagename={"libao_content_zzx_super","libao_content_zzx_th","libao_content_zzx_sc"};
	/// <summary>
	/// SetContent appends to this list and never clears it, so every lookup uses index against the
	/// accumulated entries.
	/// </summary>
	private List<LibaoAttribute> libaolst = new List<LibaoAttribute>();

	private MainSceneUI mainscene;
	private MainSceneUIV2 mainscenev2;
	private ResultAdventureSceneUI adventurescene;
	private GameGUI gameuiScene;
	private ResultUI resultscene;
	private InitBtn levelBtn;
	private LevelScene levelScene;
	/// <summary>
	/// Set to the number of ids in the latest SetContent call. OnKnowButtonClick treats index
	/// count-1 as the last page.
	/// </summary>
	private int count;
	
	private Vector3 leftButtonPos = Vector3.zero;
	private Vector3 rightButtonPos = Vector3.zero;
	
	private Transform defaultBg;
	private Transform blackBg;
	
	// Use this for initialization
	void Awake ()
	{	
		libaoSprite = transform.FindChild("Content/LibaoImage");
		
		btnKnow = transform.FindChild("Know Button");
		UIEventListener.Get(btnKnow.gameObject).onClick = OnKnowButtonClick;	
		
		btnBuy = transform.FindChild("Buy Button");
		UIEventListener.Get(btnBuy.gameObject).onClick = OnBuyButtonClick;	
		
		leftButtonPos = btnKnow.transform.position;
		rightButtonPos = btnBuy.transform.position;
		index = 0;
		defaultBg = transform.FindChild("bg");
		blackBg = transform.FindChild("bg1");
		
		// Here the black background is optional. SetLevelScene, however, uses both bg and bg1
		// without checks, so level-scene panels need both children.
		if(blackBg!=null)
		{
			blackBg.gameObject.SetActive(false);
		}
	}
	
	public void SetMainScene(MainSceneUI scene)
	{
		mainscene = scene;
	}

	public void SetMainSceneV2(MainSceneUIV2 scene)
	{
		mainscenev2 = scene;
	}

	public void SetAdventureResultScene(ResultAdventureSceneUI scene)
	{
		adventurescene = scene;
	}
	
	public void SetGameUIScene(GameGUI scene)
	{
		gameuiScene = scene;
	}
	
	public void SetResultScene(ResultUI scene)
	{
		resultscene = scene;
	}
	
	public void SetLevelBtn(InitBtn button)
	{
		levelBtn = button;
	}
	
	/// <summary>
	/// The level-scene variant swaps the default background for the black one, on top of
	/// registering the owner.
	/// </summary>
	public void SetLevelScene(LevelScene scene)
	{
		levelScene = scene;
		
		defaultBg.gameObject.SetActive(false);
		blackBg.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Each id is resolved through LibaoConfig.GetLibao, and its image is loaded from Resources. At
	/// least one id is required, because ids[0] and libaolst[0] are read unconditionally.
	/// </summary>
	public void SetContent(params int []ids)
	{
		for(int i=0;i<ids.Length;i++)
		{
			var attr = LibaoConfig.GetLibao(ids[i]);
			libaolst.Add(attr);
			Debug.Log("setcontent "+attr.type+" "+attr.imageName);
		}
		
		// An offer that starts with LIBAO_SHOUCHONG shows the "libao_huoqu_btn" texture on the buy
		// button instead of its default.
		if(ids[0]==LibaoAttribute.LIBAO_SHOUCHONG)
		{
			btnBuy.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load("libao_huoqu_btn", typeof(Texture2D));
		}
		if(libaoSprite != null)
			libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(libaolst[index].imageName,typeof(Texture2D));

		
		// These render queues on the shared materials make the buy button's effects draw after the
		// panel, at 3210 and 3220. This also affects every other object using those materials.
		if (transform.FindChild ("Buy Button/chang_anniu/pian2") != null) {
			transform.FindChild ("Buy Button/chang_anniu/pian2").renderer.sharedMaterial.renderQueue = 3210;
			transform.FindChild ("Buy Button/chang_anniu/xingxing").GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3220;
		}
		count = ids.Length;
		
		Dictionary<string,object> butdic =new Dictionary<string, object>();
		// Only the first page is reported here. Later pages send their own "show_libao" event when
		// Know advances to them.
		butdic.Add ("libaoid",libaolst[0].type);
		TalkingDataGA.OnEvent("show_libao",butdic);
	}

	/// <summary>
	/// Loads the current page's image from an asset bundle in the persistent data path, with cache
	/// version 0. It assigns an instantiated copy to the texture, then calls Unload(false), which
	/// frees the bundle but keeps the loaded assets.
	/// </summary>
	IEnumerator LoadTexture()
	{
		var www = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath +"/"+"libao_content_0617.assetbundle",0);
		Debug.Log("file://" + Application.persistentDataPath +"/"+"libao_content_0617.assetbundle");
		yield return www;
		
		UnityEngine.Object obj = null;
		
		if(www.assetBundle.Contains(libaolst[index].imageName))
		{
			Debug.Log("containing loading thumb");
			obj = www.assetBundle.Load(libaolst[index].imageName);
		}
		
		libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)(Instantiate(obj));
		
		obj = null;
		www.assetBundle.Unload(false);
	}
	
	void OnDestroy()
	{
		
	}
	
	// Use this for initialization
	void Start ()
	{

			
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	void updateDot()
	{
		for(int i=0;i<dot.Length;i++)
		{
			if(i==index)
			{
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_p";
			}
			else
			{
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_n";
			}
		}
	}
	
	/// <summary>
	/// With count 3, the first two clicks move index to 1 and then 2. The third click finds index
	/// &gt;= 2, so it closes the panel and reports "dismiss_libao" with the last page's type.
	/// </summary>
	public void OnKnowButtonClick(GameObject button)
	{
		if(index>=(count-1))
		{
			if(mainscene!=null)
			{
				mainscene.DismissLibaoPanel();
			}
			// The game UI is notified of the close only when the final page shown is
			// LIBAO_POWERUPS.
			if(gameuiScene!=null&&libaolst[index].type==LibaoAttribute.LIBAO_POWERUPS)
			{
				gameuiScene.OnPowerLibaoClose();
			}

			Dictionary<string,object> butknow =new Dictionary<string, object>();
			butknow.Add ("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("dismiss_libao",butknow);

			Destroy(this.gameObject);
		}
		else
		{
			index++;
			libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)Resources.Load(libaolst[index].imageName,typeof(Texture2D));
			
			Dictionary<string,object> know =new Dictionary<string, object>();
			know.Add ("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("show_libao",know);
		}
	
		// The sound still plays after Destroy, because Unity defers destroying the object until
		// the end of the frame.
		SoundManager.PlaySfxClickButton();
	}
	
	/// <summary>
	/// Every non-null owner is called in this order with the current page's type. If several owners
	/// were registered, each of them receives the purchase.
	/// </summary>
	public void OnBuyButtonClick(GameObject button)
	{
		if(mainscene!=null)
		{
			mainscene.BuyLibao(libaolst[index].type);
		}
		if(adventurescene!=null)
		{
			adventurescene.BuyLibao(libaolst[index].type);
		}
		if(gameuiScene!=null)
		{
			gameuiScene.BuyLibao(libaolst[index].type);
		}
		if(resultscene!=null)
		{
			resultscene.BuyLibao(libaolst[index].type);
		}
		if(levelBtn!=null)
		{
			levelBtn.BuyLibao(libaolst[index].type);
		}
		if(levelScene!=null)
		{
			levelScene.BuyLibao(libaolst[index].type);
		}

		if(mainscenev2!=null)
		{
			mainscenev2.BuyLibao(libaolst[index].type);
		}

		Destroy(this.gameObject);
		SoundManager.PlaySfxClickButton();
	}				
}
