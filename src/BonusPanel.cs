/*
 * Plays a bonus notice between cloud animations: once the clouds cover the screen, the text
 * animation runs, the bonus starts, and the clouds clear before the panel ends.
 */
using UnityEngine;

public class BonusPanel : CloudBasePanel
{
	public Animator m_TextAnimation;
	
	public override void ShowPanel (System.Action action)
	{
		// Time scale is forced back to 1 so the animations play.
		Time.timeScale = 1;
		
		base.ShowPanel(action);
	}
	
	protected override void Lifted()
	{
		m_TextAnimation.gameObject.SetActive(true);
		
		Utility.AnimationEndCheck(m_TextAnimation, "Bonus_noti", TextAnimation, 0);
	}
	
	void TextAnimation()
	{
		SingletonObject<InGameManager>.Instance.StartBouns();
		
		Utility.AnimationEndCheck(m_CloudAnimator, "smog_out", EndPanel, 0);
	}
}
