/*
 * Shows a loading screen with a random tip while the scene named by GameState.preloadLevelName
 * loads in the background. Start fills the tip and starts LoadLevel, which moves the bar toward
 * the real progress, then finishes it and lets the scene activate.
 */
using UnityEngine;
using System.Collections;

public class LoadLevelAsync : MonoBehaviour {
	public UILabel tipsLabel;
	public UISlider progressBar;
	public UITexture bg;
	public UILabel tipProgress;
	private GameObject uiroot;
	private AsyncOperation async;

    public static string[] tipscontent = { "闯关模式下，只有无伤通关才有可能得到三星评价", 
									"跳起来按攻击键，可以滑翔一段距离",
									"二段跳后再长按跳跃键，可以继续在空中滑行",
									"跑动时体力会随时间持续减少哦",
									"首次购买金蛋即可获得超值大礼包！极品宠物狸狸带回家！",
									"想要获得极品宠物？快去抽奖界面用金蛋抽取吧",
									"体力不够用？试试带上鲨鱼队长吧",
									"羊年吉祥，购买咩咩享受超长体力的奔跑快感",
									"满级企鹅每日登录最高可领20金蛋哦",
                                    "拥有超人强，拥有超高战斗力！" };

	// Use this for initialization
	void Start () {
        // With int arguments Random.Range excludes the upper bound, so i is always a valid tip
        // index.
        int i = Random.Range(0, tipscontent.Length);
        tipsLabel.text = "Tips：" + tipscontent[i];
		uiroot = GameObject.Find ("UI Root");
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
	   	{
			progressBar.value = 0;
			StartCoroutine(LoadLevel());
		}else{
			progressBar.value = 0;
			StartCoroutine(LoadLevel());
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDestroy()
	{
		Debug.Log("Destory LoadLevelAsync");
	}

    IEnumerator LoadLevel()
	{
		int t = Random.Range(1,3);
		Debug.Log("t "+t);

		yield return new WaitForSeconds(0.5f);

            async = Application.LoadLevelAsync(GameState.preloadLevelName);
			// While activation is held, the new scene cannot replace this screen, progress stops
			// at 0.9 and isDone stays false.
			async.allowSceneActivation = false;
			while(!async.isDone){
				
				// The bar grows one fixed step per frame only while it trails the real progress or
				// none is reported yet, and the loop exits at 0.8.
				if(progressBar.value < async.progress || Mathf.Approximately(async.progress,0))
				{
					progressBar.value += Time.fixedDeltaTime;
					int value = (int)(progressBar.value*100);
					tipProgress.text = "努力加载中..." + value + "%";
					if(progressBar.value>0.8f || Mathf.Approximately(progressBar.value,0.8f))
					{
						break;
					}
				}
            	yield return null;
			}
			
			if (progressBar.value < 1)
			{
				float delta = 0.01f;
				
				// Runs within one frame without yielding: from 0.8, about ten steps of 0.01 reach
				// 0.9, then the bar jumps to 1 and activation is released.
				while (!async.allowSceneActivation)
				{
					progressBar.value += delta;
					int value = (int)(progressBar.value*100);
					tipProgress.text = "努力加载中..." + value + "%";
					if (progressBar.value > 0.9f || Mathf.Approximately(progressBar.value,0.9f))
					{
						value = (int)(progressBar.value*100);
						tipProgress.text = "努力加载中..." + value + "%";
						progressBar.value = 1f;
						async.allowSceneActivation = true;
					}
				}
			}
			yield return async;
	}

}
