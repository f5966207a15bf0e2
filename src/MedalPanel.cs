/*
 * Shows a medal reward popup. SetMedal chooses the medal texture, the egg count and the label text
 * from the medal type and a flag. Start runs a timed reveal, with a HOTween bounce on the medal
 * followed by particle effects and sounds. Confirming adds goldcount to GameData.GoldEggNum and
 * destroys the popup. If SetMedal is never called, or matches no branch, confirming grants
 * nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;

public class MedalPanel:MonoBehaviour
{
	/// <summary>
	/// MEDAL_SILVER, MEDAL_DAILYTASK and MEDAL_ACHIEVEMTN all equal 1, so SetMedal cannot tell them
	/// apart when one is passed as type.
	/// </summary>
	public static int MEDAL_GOLD = 2;
	public static int MEDAL_SILVER = 1;
	public static int MEDAL_DAILYTASK = 1;
	
	public static int MEDAL_BRONZE = 0;
	public static int MEDAL_ACHIEVEMTN = 1;
	private Transform medalSprite;
	
	private Transform confirmButton;

	private Transform textlabel;

	/// <summary>
	/// The number of eggs granted on confirm. It stays 0 unless a SetMedal branch assigns it.
	/// </summary>
	private int goldcount = 0;

	// Use this for initialization
	void Awake ()
	{
		
		medalSprite = transform.FindChild("Medal");
		confirmButton = transform.FindChild("Confirm Button");
		UIEventListener.Get(confirmButton.gameObject).onClick = OnConfirmButtonClick;	
		textlabel = transform.FindChild("Text Bg/Label");
		// Every effect starts hidden and is switched on by ShowParticles. The queues set on the
		// shared materials (3210 star, 3220 light rays, 3250 fireworks) control which draws on
		// top.
		transform.FindChild ("Guang").gameObject.SetActive (false);
		transform.FindChild ("star").GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3210;
		transform.FindChild ("star").gameObject.SetActive (false);

		transform.FindChild ("guangxian").GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3220;
		transform.FindChild ("guangxian/glow4").GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3220;
		transform.FindChild ("guangxian").gameObject.SetActive (false);

		transform.FindChild ("yanhua").GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3250;
		transform.FindChild ("yanhua").gameObject.SetActive (false);
	}
	
	
	// Use this for initialization
	void Start ()
	{
		StartCoroutine (ShowParticles ());
		

	}
	/// <summary>
	/// Timeline from Start: at 0.2s the medal eases to local (0,100,0) over 0.3s with an overshoot.
	/// At 0.6s the star and light rays appear, and at 1.0s the glow and fireworks appear with their
	/// sound.
	/// </summary>
	IEnumerator ShowParticles ()
	{	
		yield return new WaitForSeconds (0.2f);
		HOTween.To(medalSprite, 0.3f, new TweenParms().Prop("localPosition", new Vector3(0,100,0))
		           .Ease(EaseType.EaseOutBack, 1, HOTween.defEasePeriod));
		SoundManager.PlayCardShowSound ();
		yield return new WaitForSeconds (0.4f);
		transform.FindChild ("star").gameObject.SetActive (true);
		transform.FindChild ("guangxian").gameObject.SetActive (true);
		yield return new WaitForSeconds (0.4f);
		transform.FindChild ("Guang").gameObject.SetActive (true);
		transform.FindChild ("yanhua").gameObject.SetActive (true);
		SoundManager.PlaySfxFireworks ();

		
	}
	/// <summary>
	/// When medal is 1, only a gold type is handled, worth 2. Otherwise bronze gives 5, silver 10
	/// and gold 20. For example, SetMedal(MEDAL_SILVER) leaves medal at 0, loads the silver icon,
	/// sets goldcount to 10 and shows the label prefix followed by "10X".
	/// </summary>
	public void SetMedal(int type,int medal =0)
	{
		if(medal==1)
		{
			if(type==MEDAL_GOLD)
			{
				Texture2D tex = (Texture2D)Resources.Load("achievement_Icon_gold");
				
				var width = tex.width;
				var height = tex.height;
				
				medalSprite.GetComponent<UITexture>().mainTexture = tex;
				// The widget is resized to the texture's own pixel size, so icons of different
				// sizes display unscaled.
				medalSprite.GetComponent<UITexture>().SetDimensions(width,height);
				
				goldcount = 2;
				
				textlabel.GetComponent<UILabel>().text = "本次成就奖励" +goldcount.ToString()+"X";
				
			}
		}
		else
		{
			if(type==MEDAL_BRONZE)
			{
				Texture2D tex = (Texture2D)Resources.Load("achievement_icon_brown");
				
				var width = tex.width;
				var height = tex.height;
			
				medalSprite.GetComponent<UITexture>().mainTexture = tex;
				medalSprite.GetComponent<UITexture>().SetDimensions(width,height);
				
				goldcount = 5;
				
				textlabel.GetComponent<UILabel>().text = "本次成就奖励" +goldcount.ToString()+"X";
			}
			else if(type ==MEDAL_SILVER)
			{
				Texture2D tex = (Texture2D)Resources.Load("achievement_icon_silver");
				
				var width = tex.width;
				var height = tex.height;
				
				medalSprite.GetComponent<UITexture>().mainTexture = tex;
				medalSprite.GetComponent<UITexture>().SetDimensions(width,height);
				
				goldcount = 10;
				
				textlabel.GetComponent<UILabel>().text = "本次成就奖励" +goldcount.ToString()+"X";
			}
			else if(type ==MEDAL_GOLD)
			{
				Texture2D tex = (Texture2D)Resources.Load("achievement_Icon_gold");
				
				var width = tex.width;
				var height = tex.height;
				
				medalSprite.GetComponent<UITexture>().mainTexture = tex;
				medalSprite.GetComponent<UITexture>().SetDimensions(width,height);
				
				goldcount = 20;
				
				textlabel.GetComponent<UILabel>().text = "本次成就奖励" +goldcount.ToString()+"X";
			}
		}
	}
	
	public void OnConfirmButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		// The reward is granted only on confirm, and the popup is destroyed right after, so
		// closing it any other way grants nothing.
		GameData.GoldEggNum += goldcount;
		Destroy(this.gameObject);
	}
}
