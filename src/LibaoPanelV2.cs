/*
 * Shows a series of gift packs one image at a time. A Know button moves to the next pack and a Buy
 * button buys the pack on screen. The host that creates the panel registers itself through one of
 * the Set methods and then calls SetContent with the pack ids. These Set methods only store
 * references, except SetLevelScene, which also swaps the background. Know moves index forward
 * until the last pack and then closes the panel, while Buy passes the current pack type to every
 * registered host and closes. Each pack shown and each dismissal is reported to TalkingDataGA
 * under libaoid.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LibaoPanelV2 : MonoBehaviour {

	private int index;
	private Transform libaoSprite;
	
	private Transform btnKnow;
	private Transform btnBuy;
	
	private Transform defaultBg;
	private Transform blackBg;
											  
	/// <summary>
	/// Packs in display order, filled by SetContent; index points at the one on screen.
	/// </summary>
	private List<LibaoAttribute> libaolst = new List<LibaoAttribute>{
	};
	
	private Transform[] dot;
	
	private string[] imagename = {"libao_content_zzx_super","libao_content_zzx_th","libao_content_zzx_sc"};
	
	private MainSceneUI mainscene;
	
	private ResultAdventureSceneUI adventurescene;
		
	private GameGUI  gameuiScene;
	
	private ResultUI resultscene;
	
	private InitBtn levelBtn;
	
	private LevelScene levelScene;
	
	/// <summary>
	/// Number of ids from the latest SetContent call. The last pack sits at count - 1.
	/// </summary>
	private int count;
	
	private Vector3 leftButtonPos;
	private Vector3 rightButtonPos;
	
	void Awake(){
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
		// The dark background starts hidden. SetLevelScene shows it in place of bg, so a panel
		// used with a level scene needs both children.
		if(blackBg != null){
			blackBg.gameObject.SetActive(false);
		}
	}
	
	public void SetMainScene(MainSceneUI scene){
		mainscene = scene;
	}
	
	public void SetAdventureResultScene(ResultAdventureSceneUI scene){
		adventurescene = scene;
	}
	
	public void SetGameUIScene(GameGUI scene){
		gameuiScene = scene;
	}
	
	public void SetResultScene(ResultUI scene){
		resultscene = scene;
	}
	
	public void SetLevelBtn(InitBtn button){
		levelBtn = button;
	}
	
	public void SetLevelScene(LevelScene scene){
		levelScene = scene;
		defaultBg.gameObject.SetActive(false);
		blackBg.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Expects at least one id, since ids[0] and libaolst[0] are read. Each id is looked up in
	/// LibaoConfig and appended, then the image of libaolst[index] is shown. A second call appends
	/// again while count takes only the new length.
	/// </summary>
	public void SetContent(int[] ids)
	{
		for(int i=0;i<ids.Length;i++)
		{
			LibaoAttribute libao=LibaoConfig.GetLibao(ids[i]);
			libaolst.Add(libao);
			Debug.Log("setcontent "+libao.type+" "+libao.imageName);
		}
		
		//shouchong text
		if(ids[0]==LibaoAttribute.LIBAO_SHOUCHONG)
		{
			btnBuy.GetComponent<UITexture>().mainTexture = Resources.Load("libao_huoqu_btn", typeof(Texture2D))as Texture2D;
					
		}
		
		if(libaoSprite != null){
			libaoSprite.GetComponent<UITexture>().mainTexture = Resources.Load(libaolst[index].imageName, typeof(Texture2D))as Texture2D;
		}
		
		// If the button has its effect children, this sets their shared materials' render queues
		// so the xingxing particles, on the higher queue, draw after the pian2 mesh. Changing
		// sharedMaterial affects every object that uses those materials.
		if(transform.FindChild("Buy Button/chang_anniu/pian2") != null){
			transform.FindChild("Buy Button/chang_anniu/pian2").renderer.sharedMaterial.renderQueue = 3210;
			transform.FindChild("Buy Button/chang_anniu/xingxing").GetComponent<ParticleSystem>().renderer.sharedMaterial.renderQueue = 3220;
		}
		count = ids.Length;
		
		// Reports the first pack in the list as shown.
		Dictionary<string, object> dict=new Dictionary<string, object>();
		
		dict.Add("libaoid",libaolst[0].type);
		TalkingDataGA.OnEvent("show_libao",dict);  
	}
	
	IEnumerator LoadTexture(){
		WWW bundle = WWW.LoadFromCacheOrDownload("file://" + Application.persistentDataPath+"/libao_content_0617.assetbundle",0);	
		Debug.Log("file://" + Application.persistentDataPath+"/libao_content_0617.assetbundle");	
		yield return bundle;
		Object o = null;		
		if (bundle.assetBundle.Contains(libaolst[index].imageName))
		{
			Debug.Log("containing loading thumb");
			o = bundle.assetBundle.Load(libaolst[index].imageName);
		}
		
		libaoSprite.GetComponent<UITexture>().mainTexture = (Texture2D)(Instantiate(o));
		o = null;
		bundle.assetBundle.Unload(false);
	}
	
	void OnDestroy() {
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	private void updateDot(){
		for(int i=0; i< dot.Length; i++){
			if(i == index){
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_p";
			}else{
				dot[i].GetComponent<UISprite>().spriteName = "libao_dot_n";
			}
		}
	}
	
	public void OnKnowButtonClick(GameObject button){
		// On the last pack, when index >= count - 1, the panel closes. With three ids, the first
		// two clicks show packs 1 and 2 and the third click closes.
		if(index >= count - 1){
			if(mainscene != null){
				mainscene.DismissLibaoPanel();
			}
			
			// The game UI host is told about the close only when the last pack is a power-ups
			// pack.
			if(gameuiScene != null && libaolst[index].type == LibaoAttribute.LIBAO_POWERUPS){
				gameuiScene.OnPowerLibaoClose();
			}
			
			Dictionary<string, object> dict=new Dictionary<string, object>();
			dict.Add("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("dismiss_libao",dict);
			
			Destroy(gameObject);
		}else{		
			// Not the last pack yet, so this shows the next pack's image from Resources and
			// reports it as shown.
			index++;
			
			libaoSprite.GetComponent<UITexture>().mainTexture = Resources.Load(libaolst[index].imageName, typeof(Texture2D))as Texture2D;
			
			Dictionary<string, object> dict=new Dictionary<string, object>();
			dict.Add("libaoid",libaolst[index].type);
			TalkingDataGA.OnEvent("show_libao",dict); 
		}
		// Plays on both paths, after either closing or advancing.
		SoundManager.PlaySfxClickButton();
	}
	
	/// <summary>
	/// Every registered host gets BuyLibao with the current pack type, so if more than one host is
	/// registered, each of them handles the purchase. The panel then destroys itself.
	/// </summary>
	public void OnBuyButtonClick(GameObject button){
		if(mainscene != null){
			mainscene.BuyLibao(libaolst[index].type);
		}
		
		if(adventurescene != null){
			adventurescene.BuyLibao(libaolst[index].type);
		}
		
		if(gameuiScene != null){
			gameuiScene.BuyLibao(libaolst[index].type);
		}
		
		if(resultscene != null){
			resultscene.BuyLibao(libaolst[index].type);
		}
		
		if(levelBtn != null){
			levelBtn.BuyLibao(libaolst[index].type);
		}
		
		if(levelScene != null){
			levelScene.BuyLibao(libaolst[index].type);
		}
		Destroy(gameObject);
		SoundManager.PlaySfxClickButton();
	}
}
