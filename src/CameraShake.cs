/*
 * Shakes the object it sits on by stepping through a fixed loop of small offsets around the
 * position saved when the shake begins, until a deadline passes or StopShake runs. Repeated
 * StartShake calls only move the deadline later, and each step also asks SystemManager to vibrate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CameraShake : BaseMonoBehaviour
{
	static CameraShake m_Instance;
	/// <summary>
	/// Attaches lazily to the main camera, reusing an existing component there.
	/// </summary>
	public static CameraShake Instance
	{
		get{
			if( m_Instance == null ){
				GameObject go = Camera.main.gameObject;
				
				m_Instance = go.GetComponent<CameraShake>();
				
				if( m_Instance == null )
					m_Instance = go.AddComponent<CameraShake>();
			}
			
			return m_Instance;
		}
	}
	
	public float ShakeInterval;
	public float m_fShakeScale = 20.0f;
	
	List<float> m_ShakeDeltasX;
	List<float> m_ShakeDeltasY;
	Vector3 m_vecBasePos;
	
	bool m_isShake = false;
	float m_fEndTime = 0.0f;
	bool m_isInfinity;
	
	void Awake ()
	{
		float[] tempX = { 0f, -0.009f, 0.009f, 0f, -0.009f, 0.009f, 0f, -0.009f, 0.009f };
		float[] tempY = { -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f, -0.005f, 0.005f, 0f };
		
		m_ShakeDeltasX = new List<float>(tempX);
		m_ShakeDeltasY = new List<float>(tempY);
	}
	
	public void StartShake(float shakeTime = 0)
	{
		// A shake time of 0 means the shake runs until StopShake is called, even if timed shakes
		// come on top of it.
		float endTime = Time.time + shakeTime;
		m_isInfinity |= (shakeTime == 0.0f);
		
		// Overlapping shakes never shorten the run, because only a later deadline replaces the
		// stored one.
		if( m_fEndTime < endTime )
			m_fEndTime = endTime;
		
		// A running shake keeps its base position, so stacked calls don't take an already offset
		// position as the rest point.
		if( m_isShake )
			return ;
		
		m_vecBasePos = Position;
		
		m_isShake = true;
		StartCoroutine(Shaking());
	}
	
	public void StopShake()
	{
		StopAllCoroutines();
		
		if( m_isShake )
			Position = m_vecBasePos;
		
		m_isShake = m_isInfinity = false;
		m_fEndTime = 0.0f;
	}
	
	IEnumerator Shaking()
	{
		int deltaCount = m_ShakeDeltasX.Count;
		int idx = 0;
		
		while( m_isInfinity || m_fEndTime > Time.time ){
			// With the default scale 20, step 1 gives (-0.009, 0.005) * 20 = (-0.18, 0.1) from the
			// base position.
			Vector3 addPos = Vector3.right * m_ShakeDeltasX[idx] + Vector3.up * m_ShakeDeltasY[idx];
			
			Position = m_vecBasePos + addPos * m_fShakeScale;
			
			SingletonObject<SystemManager>.Instance.Vibration();
			
			// An interval of 0 moves the object once per frame.
			if( ShakeInterval == 0 )
				yield return null;
			else
				yield return new WaitForSeconds(ShakeInterval);
			
			idx = (idx + 1) % deltaCount;
		}
		
		StopShake();
	}
}
