/*
 * Shows a random tip from tipscontent, then starts loading the scene named by
 * GameState.preloadLevelName asynchronously. While it loads, the coroutine reports progress as a
 * percentage in tips1Label.
 */
using UnityEngine;
using System.Collections;
using System;

public class LoadSceneSync : MonoBehaviour
{
	
	public UILabel tips1Label;
	public UILabel tips2Label;
	public static string[] tipscontent = 
	{
		"跑着跑着，我就发现我迷路了（汗。。。）正在使用GPS定位中。", 
		"由于加载过快，导致服务器已死过一回，请耐心等待服务器起死回生。",
		"隔壁菲菲喊你洗盘子！快去洗，洗完回来就加载好啦，乖！",
		"偷偷预告下，这个游戏的好玩程度，将会超越你想象！不信？那等等看！",
		"哼哼哼，我陪你一起鄙视服务器，我们都急成这样了，它还慢慢跑！",
		"咦，服务器君你又在闹脾气吗？做人呢，最要紧是要开心。",
		"我要尽快加载完成你的心！你绝对不懂！！",
		"小呆呆发现你的网速有点慢，更新可能会有点长哦。",
		"北鼻！陪伴是最长情的告白，猪猪侠好有趣，明明白白我的心。",
		"啦啦啦啦啦啦，成为猪猪侠需要等待一会啦~",	
		"咩哈哈！再送一句诗给你：再见封侯万户，猪猪侠好好玩。",
		"补充能量完成，再走起~走时再吟一句：眉心浓黛直点，猪猪侠好好玩。",
		"我与服务器龟兔赛跑，你猜我是龟还是兔？",
		"情不自禁想给自己点一百二十万个赞呢么么哒！",
		"算了，我用火箭助推器吧，出绝招了！",
		"隔壁菲菲喊你洗盘子！快去洗，洗完回来就加载好啦，乖！",
		"格叽格叽格叽格叽格叽格叽我们爱你，猪猪侠！",
		"跑着跑着，我就发现我迷路了（汗。。。）正在使用GPS定位中。",
		"咩哈哈！再送一句诗给你：眉心浓黛直点，猪猪侠好好玩。",
		"乡亲们，请耐心等候，我要让所有人知道这个游戏，被你承包了！",
		"不要走开，不要走开，加载之后更加精彩哦！哒哒哒~",
		"我要尽快加载完成你的心！你绝对不懂！！",
		"不要走开，不要走开，加载之后更加精彩哦！哒哒哒~",
		"啦啦啦啦啦啦，成为猪猪侠需要等待一会啦！",		
		"火箭助推器正在装载燃料，加载完一起感受嗖的一声吧~",
		"格叽格叽格叽格叽格叽格叽我们爱你，猪猪侠！",
		"带你长发及腰之时，便是游戏加载完毕之际，ohyeah~",
		"不要说我是小霸王服务器，我真的比小霸王帅气很多！",		
		"情不自禁想给自己点一百二十万个赞呢么么哒！",
		"算了，我用火箭助推器吧，出绝招了！",
		"火箭助推器正在装载燃料，加载完一起感受嗖的一声吧~",
		"情不自禁想给自己点一百二十万个赞呢么么哒！",
		"你去啃个苹果休息下，是不是觉得我萌萌哒！",
		"亲，你的下载速度已超速，请放慢脚步休息片刻。",
		"前方发生啥情况，道路被阻挡了，服务器需要一点时间清理现场。。。"
	};
	
	private AsyncOperation async;
	private int progress; //get progress
	GameObject uiroot;
	
	void Start()
	{
		// The int overload of Random.Range excludes the upper bound, so every index from 0 to
		// Length - 1 is valid.
		int tempRandValue = UnityEngine.Random.Range(0, tipscontent.Length);
		tips2Label.text = LoadSceneSync.tipscontent[tempRandValue];
		progress = 0;
		StartCoroutine(LoadLevel());
		uiroot = GameObject.Find("UI Root");
	}
	
	IEnumerator LoadLevel()
	{
		// Waiting until the end of the frame lets Start finish and the first tip render before
		// loading begins.
		yield return new WaitForEndOfFrame();
		async = Application.LoadLevelAsync(GameState.preloadLevelName);
		while (!async.isDone) 
		{			
			// For example, a progress of 0.45 becomes 45 and is shown as "Loading 45%".
			progress = (int)(async.progress * 100);
			tips1Label.text = "Loading " + progress.ToString() + "% (正在解压资源）";	
			// From 80 percent on, the label is set to 100 and the polling loop ends, so the
			// display does not wait for the last stretch.
			if(progress >= 80)
			{
				progress = 100;
				tips1Label.text = "Loading " + progress.ToString() + "% (正在解压资源）";	
				break;
			}
			yield return null;	
		}		
		// Yielding the operation keeps the coroutine alive until the load actually finishes.
		yield return async;
	}
	
	void OnDestroy()
	{
	}

    void OnGUI()
    {
        // The clear GUI color makes the 1x1 button at the top-left corner invisible; it is drawn
        // on every GUI pass.
        GUI.color = Color.clear;
        GUI.Button(new Rect(0, 0, 1, 1), string.Empty);
    }
}
