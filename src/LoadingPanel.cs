/*
 * Fills the loading screen each time it is shown with a stage name, a random tip and, in game
 * scenes, a stage background.
 */
using UnityEngine;
using System;

public class LoadingPanel : BasePanel
{
    public UILabel m_StageNameLabel;
    public UILabel m_ToolTipLabel;
    public UI2DSprite m_BGSprite;

    public Transform m_LogoTrans;

    public GameObject m_DefaultLoadingHideObjectParent;

    public override void ShowPanel(Action action)
    {
        base.ShowPanel(action);

        // Outside scenes whose name contains "Game", stage stays 1 and the first map name is
        // shown.
        int stage = 1;


        if (Application.loadedLevelName.Contains("Game"))
        {
            // The stage wraps into the range 1..MaxStage; with MaxStage 5, stage 7 becomes 7 % 5 +
            // 1 = 3.
            stage = SingletonObject<InGameManager>.Instance.Stage % StaticData.MaxStage + 1;
            // A dead player or a time scale of zero shows a plain black screen with a centered,
            // enlarged logo instead of the stage image.
            if (false == SingletonObject<InGameManager>.Instance.Player.isAlive() || 0 == Time.timeScale)
            {

                m_BGSprite.color = Color.black;
                m_DefaultLoadingHideObjectParent.SetActive(false);

                m_LogoTrans.localPosition = Vector3.zero;
                m_LogoTrans.localScale = Vector3.one * 1.5f;
            }
            else
            {
                m_BGSprite.sprite2D = Utility.ResourcesLoad<Sprite>(string.Format("{0}loading_bg{1:00}", ResourcesPath.StageImagePath, stage));
            }

        }

        m_ToolTipLabel.text = Localization.Get(string.Format("tip_{0:00}", UnityEngine.Random.Range(1f, StaticData.TipCount)));
        m_StageNameLabel.text = Localization.Get(StaticData.MapName[stage-1]);
    }
}
