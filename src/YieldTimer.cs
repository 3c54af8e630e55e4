/*
 * Measures real time since the last resume so long-running work can decide when to yield.
 * ShouldYield compares elapsed realtime with maxProcessTime, ResumedFromYield restarts the clock,
 * and ForceYield zeroes the stamp so the next check returns true.
 */
using UnityEngine;

public class YieldTimer
{
	public const float realtimeThreshold = 0.05f;

	public static float NeverYieldTime { get { return float.MaxValue; } }
	public static YieldTimer NeverYield { get { return new YieldTimer(YieldTimer.NeverYieldTime); } }
	/// <summary>
	/// With a zero budget, elapsed time is always at least zero, so ShouldYield is always true.
	/// </summary>
	public static YieldTimer AlwaysYield { get { return new YieldTimer(0f); } }

	public float maxProcessTime;

	private float yieldResumedTime;

	public YieldTimer(float pMaxProcessTime)
	{
		maxProcessTime = pMaxProcessTime;

		yieldResumedTime = Time.realtimeSinceStartup;
	}

	public bool IsRealtime { get { return maxProcessTime < YieldTimer.realtimeThreshold; } }

	public float processTime { get { return Time.realtimeSinceStartup - yieldResumedTime; } }

	public bool ShouldYield()
	{
		// Zero is the mark set by ForceYield.
		if (yieldResumedTime == 0f)
		{
			return true;
		}

		return processTime >= maxProcessTime;
	}

	/// <summary>
	/// A positive offset moves the stamp later, which delays the next yield by that many seconds.
	/// </summary>
	public void OffsetLastYieldTime(float pOffset)
	{
		yieldResumedTime += pOffset;
	}

	public void ForceYield()
	{
		yieldResumedTime = 0f;
	}

	public void ResumedFromYield()
	{
		yieldResumedTime = Time.realtimeSinceStartup;
	}

	public YieldTimer Copy()
	{
		YieldTimer lCopy = new YieldTimer(maxProcessTime);

		lCopy.yieldResumedTime = yieldResumedTime;

		return lCopy;
	}
}
