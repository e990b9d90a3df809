/*
 * Plays the cloud cover-in animation and calls Lifted when it ends; by default Lifted ends the
 * panel once the clouds clear, and subclasses override it.
 */
using UnityEngine;

public class CloudBasePanel : BasePanel
{
	public Animator m_CloudAnimator;
	
	public override void ShowPanel (System.Action action)
	{
		base.ShowPanel(action);
		
		Utility.AnimationEndCheck(m_CloudAnimator, "smog_in", Lifted, 0);
	}
	
	protected virtual void Lifted()
	{
		Utility.AnimationEndCheck(m_CloudAnimator, "smog_out", EndPanel, 0);
	}
}
