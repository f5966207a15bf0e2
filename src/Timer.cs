using System;

/// <summary>
/// A countdown made by TimerManager, which advances it by the scaled frame time while it runs.
/// Tick is raised each time the period has passed; OnComplete when a Once timer has fired or a Loop
/// timer has fired its repeat count (a count below 1 loops until stopped).
/// </summary>
public class Timer
{
	public int timerId;
	public event Action Tick;
	public event Action OnComplete;

	float duration;
	TimerType type;
	int count;
	float elapsed;
	int fired;
	bool running;

	internal Timer(int id, float duration, TimerType type, int count)
	{
		timerId = id;
		this.duration = duration;
		this.type = type;
		this.count = count;
	}

	/// <summary>
	/// Starts the countdown; a running timer starts again from zero.
	/// </summary>
	public void Start()
	{
		Restart();
	}

	public void Restart()
	{
		elapsed = 0f;
		fired = 0;
		running = true;
		TimerManager.GetInstance().Add(this);
	}

	/// <summary>
	/// Stops without firing.
	/// </summary>
	public void Stop()
	{
		running = false;
		TimerManager.GetInstance().Remove(this);
	}

	public bool IsStop()
	{
		return !running;
	}

	/// <summary>
	/// At most one period fires per frame.
	/// </summary>
	internal void Update(float deltaTime)
	{
		if (!running || (elapsed += deltaTime) < duration)
		{
			return;
		}
		elapsed -= duration;
		fired++;
		bool done = type == TimerType.Once || (count > 0 && fired >= count);
		if (done)
		{
			Stop();
		}
		Fire(Tick);
		if (done)
		{
			Fire(OnComplete);
		}
	}

	/// <summary>
	/// Handlers of objects that were destroyed meanwhile are skipped.
	/// </summary>
	static void Fire(Action handlers)
	{
		if (handlers == null)
		{
			return;
		}
		foreach (Action h in handlers.GetInvocationList())
		{
			UnityEngine.Object owner = h.Target as UnityEngine.Object;
			if (h.Target is UnityEngine.Object && owner == null)
			{
				continue;
			}
			h();
		}
	}
}
