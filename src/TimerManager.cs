using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes timers and drives them: created on first use on its own hidden GameObject that survives
/// scene loads, its Update advances every running timer by Time.deltaTime (so timers wait while the
/// game is paused with timeScale 0). GetTimer finds only running timers.
/// </summary>
public class TimerManager : MonoBehaviour
{
	static TimerManager instance;
	int nextId = 1;
	List<Timer> timers = new List<Timer>();

	public static TimerManager GetInstance()
	{
		if (instance == null)
		{
			GameObject go = new GameObject("TimerManager");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<TimerManager>();
		}
		return instance;
	}

	/// <summary>
	/// A timer with the given period in seconds, not running until Start; count is the Loop repeat
	/// count (-1: until stopped).
	/// </summary>
	public Timer CreateTimer(float duration, TimerType type, int count)
	{
		return new Timer(nextId++, duration, type, count);
	}

	public Timer GetTimer(int timerId)
	{
		return timers.Find(t => t.timerId == timerId);
	}

	internal void Add(Timer timer)
	{
		if (!timers.Contains(timer))
		{
			timers.Add(timer);
		}
	}

	internal void Remove(Timer timer)
	{
		timers.Remove(timer);
	}

	void Update()
	{
		foreach (Timer t in timers.ToArray())
		{
			t.Update(Time.deltaTime);
		}
	}
}
