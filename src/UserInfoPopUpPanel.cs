/*
 * Fills a player profile popup from a UserInfo record and closes on OK. The top three ranks show a
 * medal sprite and all others show a number. The experience bar appears only when the profile
 * belongs to the local player, and it is computed from PlayerInfoManager data rather than from the
 * record.
 */
using System;
using UnityEngine;

public class UserInfoPopUpPanel : BasePanel
{
    public UILabel m_RankLabel;
    public UILabel m_LvLabel;
    public UILabel m_NickNameLabel;
    public UILabel m_CurrentEXPLabel;
    public UILabel m_NextEXPLabel;
	public UILabel [] m_RankingCountLabel;
    public UILabel m_BestScoreLabel;
    public UILabel m_TotalKillCountLabel;
    
    public UISprite m_RankSprite;
    public UISprite m_LvSprite;
    public UISprite m_CharSprite;

    public UISlider m_ExpSlider;

    public GameObject m_OKBtn;

    void Awake()
    {
        UIEventListener.OnClickEvent(m_OKBtn, PressOKBtn);
    }

    public void SetUserInfo(UserInfo info)
    {
        // Ranks 1 to 3 use sprites named with two digits, so rank 2 uses "list_rank_02".
        bool isBestRank = info.Rank <= 3;

        m_RankLabel.gameObject.SetActive(!isBestRank);
        m_RankSprite.gameObject.SetActive(isBestRank);

        if (isBestRank)
        {
            m_RankSprite.spriteName = string.Format("list_rank_{0:00}", info.Rank);
        }
        else
        {
            m_RankLabel.text = info.Rank.ToString();
        }

        m_LvLabel.text = string.Format("Lv {0}" , info.level);
        // The level sprite is also two-digit, so level 5 uses "lv_05".
        m_LvSprite.spriteName = string.Format("lv_{0:00}", info.level);
        m_CharSprite.spriteName = string.Format("pic_{0}", info.charType.ToString().ToLower());

        m_NickNameLabel.text = info.NickName;
        
        PlayerInfoManager myInfo = PlayerInfoManager.Instance;
        bool isMe = info.UserIdx == myInfo.UserIdx;

        m_ExpSlider.gameObject.SetActive(isMe);

        if(isMe)
        {
            
            UserLevelData lvData = Singleton<DataManager>.Instance.GetLevelData(myInfo.level);
            UserLevelData nextLvData = Singleton<DataManager>.Instance.GetLevelData(myInfo.level +1);

            // With no data for the next level, the bar is full and both labels show the current
            // level's experience.
            if(nextLvData == null)
            {
                m_ExpSlider.value = 1;
                m_CurrentEXPLabel.text = m_NextEXPLabel.text = Utility.castCashRest(lvData.exp);
            }
            else
            {
                // The bar is current experience over the next level's total, so 450 of 600 fills
                // it to 0.75.
                m_ExpSlider.value = (float)myInfo.exp / nextLvData.exp;
                m_CurrentEXPLabel.text = Utility.castCashRest(myInfo.exp);
                m_NextEXPLabel.text = Utility.castCashRest(nextLvData.exp);
            }
            
        }

		// info.RankingCount must have at least as many entries as there are labels.
		for(int i = 0 ; i < m_RankingCountLabel.Length; i++)
		{
			m_RankingCountLabel[i].text = Utility.castCashRest(info.RankingCount[i]);
		}

        m_BestScoreLabel.text = Utility.castCashRest(info.BestScore);
        m_TotalKillCountLabel.text = Utility.castCashRest(info.KillCount);
    }

    private void PressOKBtn(GameObject g)
    {
        EndPanel();
    }
}
