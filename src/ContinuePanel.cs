/*
 * Offers a paid continue with a nine-second countdown while game time is frozen. Running out or
 * quitting ends the game through the network manager. Ending the panel normally restores time and
 * resurrects the player.
 */
using UnityEngine;
using System.Collections;

public class ContinuePanel : BasePanel
{
	public UISprite		m_CountingSprite;
	public GameObject	m_ContinueBtn;
	public GameObject	m_QuitBtn;
	
	public UILabel m_ContinueCoin;
	
	float m_fRestTime = 0;
	
	void Start ()
	{
		UIEventListener.OnClickEvent(m_ContinueBtn, PressContinue);
		UIEventListener.OnClickEvent(m_QuitBtn, PressQuit);
		
		m_ContinueCoin.text = Utility.castCashRest(StaticData.continueCoin);
	}
	
	public override void ShowPanel (System.Action action)
	{
		base.ShowPanel(action);
		
		StartCoroutine(CountingIEnumerator());
		
		Time.timeScale = 0.0f;
	}
	
	IEnumerator CountingIEnumerator ()
	{
		// Real-time deltas are used because Time.deltaTime is zero while timeScale is 0.
		m_fRestTime = 9.0f;
		float beforeTime = Time.realtimeSinceStartup;
		
		while( m_fRestTime > 0 ){
			int count = Mathf.CeilToInt(m_fRestTime);
			SetCountingSprite(count);
			
			yield return null;
			
			float deltaTIme = Time.realtimeSinceStartup - beforeTime;
			beforeTime += deltaTIme;
			
			m_fRestTime -= deltaTIme;
		}
		
		PressQuit(null);
	}
	
	void SetCountingSprite (int digit)
	{
		m_CountingSprite.spriteName = string.Format("c_count_{0}", digit);
		
		// Example: with 8.3 seconds left, the digit is 9 and the fraction 0.3, so scale is 1.3 and
		// alpha is 0.7.
		float fraction = m_fRestTime - (digit - 1.0f);
		
		// The expression equals 1 + fraction, so each digit shrinks from scale 2 to 1 and fades in
		// from transparent to opaque within its second.
		m_CountingSprite.transform.localScale = Vector3.one * (2.0f * fraction + 1.0f - fraction);
		// Subtracting scaled black lowers only alpha and keeps the sprite white.
		m_CountingSprite.color = Color.white - Color.black * fraction;
	}
	
	public override void EndPanel ()
	{
		base.EndPanel();
		
		Time.timeScale = 1.0f;
		
		SingletonObject<InGameManager>.Instance.Resurrection();
	}
	
	void PressContinue(GameObject go)
	{
		SingletonObject<NetworkManager>.Instance.ContinueGame();
	}
	
	void SuccessContinue()
	{
		EndPanel();
	}
	
	/// <summary>
	/// Quitting stops the countdown and calls the base EndPanel, skipping this class's override, so
	/// time scale stays 0 and no resurrection happens.
	/// </summary>
	void PressQuit(GameObject go)
	{
		StopAllCoroutines();
		
		SingletonObject<NetworkManager>.Instance.GameEnd();
		
		base.EndPanel();
	}
}
