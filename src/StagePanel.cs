/*
 * Shows the current stage number on a banner, delays the base Lifted step until the stage_noti
 * animation ends, and opens the in-game panel once it closes.
 */
using UnityEngine;

public class StagePanel : CloudBasePanel
{
    public UILabel m_StageNumLabel;
    public Animator m_TextAnimation;

    public override void ShowPanel(System.Action action)
    {
        base.ShowPanel(action);

        m_StageNumLabel.text = SingletonObject<InGameManager>.Instance.Stage.ToString();
    }

    protected override void Lifted()
    {
        Utility.AnimationEndCheck(m_TextAnimation, "stage_noti", base.Lifted);
    }

    public override void EndPanel()
    {
        base.EndPanel();
        SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_InGamePanel);
    }
}
