/*
 * Fills the ranking-reward table from DataManager's reward list and closes when either button is
 * clicked. Coin labels follow the entry index. Single-rank entries take the next lupy label and
 * rank ranges take the next rank label, so entries 1–1, 2–2 and 3–10 fill coin labels 0 to 2, lupy
 * labels 0 and 1, and rank label 0 with "3 ~ 10".
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingPopupPanel : BasePanel
{
    public UILabel m_RestDay;

    public UILabel[] m_RankLabel;
    public UILabel[] m_LupyLabel;
    public UILabel[] m_CoinLabel;

    public GameObject m_OKBtn;
    public GameObject m_ColseBtn;

    void Start ()
    {
        List<RankReward> datas = Singleton<DataManager>.Instance.RankRewardList;

        int idx = 0;

        int lupyLabelCount = 0;
        int rankLabelCount = 0;

        for(; idx < datas.Count; idx++)
        {
            RankReward info = datas[idx];
            
            // m_CoinLabel must hold at least as many labels as there are reward entries.
            m_CoinLabel[idx].text = Utility.castCashRest(info.rewardCoin);

            if(info.startRank == info.endRank)
            {
                m_LupyLabel[lupyLabelCount++].text = Utility.castCashRest(info.rewardLupy);
            }
            else
            {
                m_RankLabel[rankLabelCount++].text = string.Format("{0} ~ {1}" ,info.startRank, info.endRank);
            }
        }
        
        UIEventListener.OnClickEvent(m_OKBtn, PressOKBtn);
        UIEventListener.OnClickEvent(m_ColseBtn, PressOKBtn);

    }

    void PressOKBtn(GameObject go)
    {
        EndPanel();
    }
}
