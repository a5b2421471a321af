/*
 * Tracks wall-clock time since the last reset in whole milliseconds. RealDateTime is a scene
 * component that publishes itself as Instance from Awake to OnDestroy, resets its SharedRealTime
 * on each enable and advances it every frame.
 */
using UnityEngine;
using System;

public class RealDateTime : MonoBehaviour
{
	/////////////////////////////////////////////////////////
	// Instance

	public static RealDateTime Instance;

	/////////////////////////////////////////////////////////
	// Member Variable

	SharedRealTime _timer = new SharedRealTime();

	/////////////////////////////////////////////////////////
	// Public Method

	public SharedRealTime Timer { get { return _timer; } }
	public DateTime CurTime { get { return _timer.CurTime; } }
	public int RealTime { get { return _timer.RealTime; } }
	public int DeltaTime { get { return _timer.DeltaTime; } }

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void OnEnable()
	{
		_timer.reset();
	}

	void Update()
	{
		_timer.update();
	}
}

public class SharedRealTime
{
	/////////////////////////////////////////////////////////
	// Member Variable

	LongFixedReduce _downsizer;
	DateTime _curTime;
	int _realTime;
	int _deltaTime;

	/////////////////////////////////////////////////////////
	// Public Method

	public SharedRealTime()
	{
		// Ticks are 100 ns, so 10000 of them make one millisecond; extract returns whole
		// milliseconds and keeps the rest for later frames.
		_downsizer = new LongFixedReduce( 10000, 1 );
		reset();
	}

	public DateTime CurTime { get { return _curTime; } }
	public int RealTime { get { return _realTime; } }
	public int DeltaTime { get { return _deltaTime; } }

	public void reset()
	{
		_downsizer.cleanup();
		_curTime = DateTime.UtcNow;
		_realTime = 0;
		_deltaTime = 0;
	}

	public void update()
	{
		var	timeNow = DateTime.UtcNow;
		var timeSpan = ( timeNow - _curTime ).Ticks;
		_curTime = timeNow;

		// A 163000-tick frame yields 16 ms and carries 3000 ticks.
		_deltaTime = (int)_downsizer.extract( 0L, timeSpan );
		_realTime += _deltaTime;
	}
}
