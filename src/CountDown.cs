/*
 * Tracks progress toward a duration as a 0–1 fraction: Tick adds elapsed time, Reset restarts from
 * zero, Finish jumps to complete.
 */
using UnityEngine;

public class CountDown 
{
	private float m_leftTime;
	private float m_Duration;
	private float m_CDNormalized;
	public float CDNormalized { get { return m_CDNormalized; } }
	public bool IsOK { get { return m_CDNormalized >= 1; } }

	public CountDown(float duration )
	{
		m_leftTime = duration;
		m_Duration = duration;
		// Starts complete, so IsOK stays true until Reset is called.
		m_CDNormalized = 1.0f;
	}

	public void Tick( float deltaTime )
	{
		m_leftTime += deltaTime;
		m_CDNormalized = Mathf.Clamp01( m_leftTime/m_Duration);
	}

	public void Reset()
	{
		m_leftTime = 0;
		m_CDNormalized = 0;
	}

	public void Finish()
	{
		m_leftTime = m_Duration;
		m_CDNormalized = 1.0f;
	}
}
