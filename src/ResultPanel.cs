/*
 * Fills the end-of-run results screen. Start sets the static parts from player data: character
 * art, level, stage name and the experience bar. initData takes the server's reward node and
 * starts a counting animation for each figure. It also computes the score from distance, stage and
 * experience, updates the best score and animates the stage progress bar. If the node reports
 * level-ups, it makes Done open the level-up panel. Each counter advances by 1/120 of its target
 * per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

public class ResultPanel : BasePanel
{
    public UISprite m_CharacterIcon;
    public UI2DSprite m_CharacterFullBody;
    public UITexture m_GameShotImge;
    public UISprite m_LvIcon;
    public UISprite m_SliderCharacterIcon;
    public UISlider m_ExpSlider;
    public UISlider m_StageSlider;
    public UILabel m_UserExpLabel;
    public UILabel m_UserLvLabel;
    public UILabel m_StageLabel;
    public UILabel m_ScoreLabel;
    public UILabel m_ScoreEffectLabel;
    public UILabel m_BestScoreLabel;
    public UILabel m_GetKillLabel;
    public UILabel m_GetLupyLabel;
    public UILabel m_GetExpLabel;
    public UILabel m_GetCoinLabel;
    public UILabel m_SliderMeterLabel;
    public GameObject m_NewRecode;

    public GameObject m_DoneBtn;

    /// <summary>
    /// Per-frame fraction of a counter's target, so a count takes about 120 frames; a target of
    /// 6000 steps by 50.
    /// </summary>
    private const float CountFrame = 1f / 120f;

    private int m_iScore;
    private int m_iLevelUpCount;
    private int m_iLevelUpRewardCoin;
    private int m_iLevelUpRewardLupy;
    /// <summary>
    /// Best score from before this run, kept so BestScore can still compare after SetBest has
    /// stored the new value.
    /// </summary>
    private uint m_iBestScore;

    // Use this for initialization
    void Start()
    {
        UIEventListener.OnClickEvent(m_DoneBtn, PressDone);

        PlayerInfoManager pManager = PlayerInfoManager.Instance;
        string imageAssetName = PlayerInfoManager.Instance.selectedChar.ToString().ToLower();

        m_CharacterIcon.spriteName = m_SliderCharacterIcon.spriteName = string.Format("pic_{0}", imageAssetName);
        // The {1} and {0} placeholders put the image path before the lowercased character name.
        m_CharacterFullBody.sprite2D = Utility.ResourcesLoad<Sprite>(string.Format("{1}cha_{0}", imageAssetName, ResourcesPath.CharacterImagePath));
        m_CharacterFullBody.MakePixelPerfect();
        m_CharacterFullBody.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
        // Width is doubled after pixel-perfect sizing; with aspect kept from the width, the height
        // grows to match.
        m_CharacterFullBody.width *= 2;

        m_LvIcon.spriteName = string.Format("lv_{0:00}", pManager.level);
        m_UserLvLabel.text = string.Format("LV {0}", pManager.level);

        // Stage numbers start at 1 and wrap every MaxStage: stage 7 with 5 maps shows map index 1.
        m_StageLabel.text = Localization.Get(StaticData.MapName[(SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage]);

        UserLevelData pre = Singleton<DataManager>.Instance.GetLevelData(pManager.level);
        if (pre == null)
            return;
        // Experience gained within the current level, shown as a fraction of the level's nextExp.
        uint exp = pManager.exp - pre.exp;
        m_ExpSlider.value = (float)exp / pre.nextExp;
        m_UserExpLabel.text = string.Format("{0:#0}%", m_ExpSlider.value * 100f);
    }

    void initData(JSONNode parentNode)
    {
        SingletonObject<SoundManager>.Instance.StopBGM();
        SingletonObject<SoundManager>.Instance.PlayFX("snd_result", PlayBGM);

        PlayerInfoManager pInfoMgr = PlayerInfoManager.Instance;
        InGameManager inGameManager = SingletonObject<InGameManager>.Instance;

        if (inGameManager.m_GameShot)
        {
            m_GameShotImge.mainTexture = inGameManager.m_GameShot;
        }

        // 킬수
        Dictionary<int, int> KillCountDictionary = inGameManager.KillCountDic;
        int killCount = 0;
        // Kills are summed over every dictionary entry into one total.
        foreach(int kills in KillCountDictionary.Values)
        {
            killCount += kills;
        }
        StartCoroutine( CountingScore(m_GetKillLabel, killCount) );

        // 보상 루피
        int rewardLupy = parentNode["getLupy"].AsInt;
        StartCoroutine( CountingScore(m_GetLupyLabel, rewardLupy) );

        // 보상 경험치
        int rewardExp = (int)parentNode["getExp"].AsFloat;
        StartCoroutine( CountingScore(m_GetExpLabel, rewardExp) );

        // 보상 코인
        int rewardCoin = parentNode["getCoin"].AsInt;
        StartCoroutine( CountingScore(m_GetCoinLabel, rewardCoin) );

        // 거리계산
        int dis = (int)(inGameManager.m_fAddDistance - SingletonObject<EnemyManager>.Instance.PositionZ);
        // Example: 1200 m on stage 3 with 150 experience scores 1353.
        m_iScore = dis + inGameManager.Stage + rewardExp;
        // BestScore is called only after the score count reaches its target.
        StartCoroutine( CountingScore(m_ScoreLabel, m_iScore, BestScore) );

        // Shows the larger of the stored best and this score, read before SetBest records the new
        // one.
        m_BestScoreLabel.text = Utility.castCashRest(pInfoMgr.BestScore > m_iScore ? pInfoMgr.BestScore : (uint)m_iScore);
        m_iBestScore = pInfoMgr.BestScore;
        pInfoMgr.SetBest(m_iScore, dis);

        StartCoroutine(IncreaseSlider());

        m_iLevelUpCount = parentNode["isLevelUp"].AsInt;

        // With no level-up, m_endAction is left untouched.
        if (m_iLevelUpCount == 0)
        {
            return;
        }
        m_iLevelUpRewardCoin = parentNode["lvUpCoin"].AsInt;
        m_iLevelUpRewardLupy = parentNode["lvUpLupy"].AsInt;

        // Done will restore timeScale and run this instead of loading the UI scene.
        m_endAction = ShowLevelupPanel;

        SingletonObject<EnemyManager>.Instance.Clear();
    }

    private void ShowLevelupPanel()
    {
        BasePanel panel = SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_LevelupPanel);
        if (panel == null)
            return;

        LevelUpPanel levelUpPanel = panel as LevelUpPanel;
        if (levelUpPanel == null)
            return;
        levelUpPanel.SetInfo(m_iLevelUpCount, m_iLevelUpRewardLupy, m_iLevelUpRewardCoin);
    }

    private void PlayBGM ()
    {
        SingletonObject<SoundManager>.Instance.PlayBGM("bgm_lobby");
    }

    private void BestScore()
    {
        m_ScoreEffectLabel.gameObject.SetActive(true);
        m_ScoreEffectLabel.text = Utility.castCashRest(m_iScore);
        // A score equal to the old best is not a new record, though the effect label still shows
        // the score.
        if (m_iScore <= m_iBestScore)
        {
            return;
        }
        m_NewRecode.SetActive(true);

        BasePanel baseP =  SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_DialogPopUpPanel);
        if (baseP == null)
            return;
        baseP.SendMessage("SetText", Localization.Get("NewRecode"), SendMessageOptions.DontRequireReceiver);
    }

    private IEnumerator IncreaseSlider()
    {
        // Wraps like the stage name and picks the stage length used for the partial progress
        // below.
        int clearStage = (SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage;
        // The bar counts whole laps of the track: stage 7 with 5 maps starts at 1.2.
        float fParent = (SingletonObject<InGameManager>.Instance.Stage - 1) / (float)StaticData.MaxStage; // 이전 스테이지만큼 부모 bar 증가
        DataManager dManager = Singleton<DataManager>.Instance;
        // Example: PositionZ -300 on a stage 1000 long with 5 maps adds 300/1000/5 = 0.06.
        fParent += - SingletonObject<EnemyManager>.Instance.PositionZ / dManager.StageLength[clearStage] / StaticData.MaxStage; // 현재 스테이지 마무리 만큼 증가값 추가

        float meter = (int)(SingletonObject<InGameManager>.Instance.m_fAddDistance - SingletonObject<EnemyManager>.Instance.PositionZ);
        float mDistance = 0f;
        float barDistance = 0f;
        // Both counters step by 1/120 of their end each frame, so the meters and the bar finish
        // together.
        float addDistance = meter * CountFrame;
        float barAddDistance = fParent * CountFrame;

        float subVaule = 0f;
        // With a distance of 0 or less the loop never runs and the bar is left unchanged.
        while (mDistance < meter)
        {
            yield return null;

            barDistance = AddDistance(fParent, barDistance, barAddDistance);
            mDistance = AddDistance(meter, mDistance, addDistance);


            // The slider wraps: once the value reaches 1 the offset grows by one, so the next
            // frame starts a new lap from near 0.
            m_StageSlider.value = barDistance - subVaule;
            if (m_StageSlider.value >= 1f)
                ++subVaule;
            m_SliderMeterLabel.text = string.Format("{0:#,000}m", mDistance);
        }
    }

    private float AddDistance(float end, float current, float add)
    {
        current += add;
        // Clamped so the last step lands exactly on end.
        if (current > end)
            current = end;
        return current;
    }

    private IEnumerator CountingScore(UILabel label, int num, System.Action nextEvent = null, string addString = "")
    {
        int currentNum = 0;
        // The step is truncated and raised to at least 1, so small targets still advance: 50 gives
        // 0, then 1, taking 50 frames.
        int addNum = (int)(num * CountFrame);
        addNum = addNum == 0 ? 1 : addNum;

        // A target of 0 or below skips the loop, and the label then shows 0.
        while (currentNum < num)
        {
            yield return null;

            currentNum += addNum;
            if (currentNum > num)
                currentNum = num;

            label.text = string.Format("{0}{1}", addString, Utility.castCashRest(currentNum));
        }
        label.text = string.Format("{0}{1}", addString, Utility.castCashRest(currentNum));

        if (nextEvent != null)
        {
            nextEvent();
        }
    }

    private void PressDone(GameObject go)
    {
        if(m_endAction != null)
        {
            Time.timeScale = 1f;
            m_endAction();
        }
        else
        {
            SingletonObject<SystemManager>.Instance.LoadScene("UI");
            InGameManager.Clean();
        }
    }
}
