/*
 * Spreads the attendance records, in order, across the day groups of m_DailyItemList, filling each
 * group's item list before moving to the next. Each item also receives the player's attend count.
 * Showing the panel clears the player's isAttend flag, and the OK button ends the panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardPanel : BasePanel
{
    /// <summary>
    /// 아이템보관리스트.
    /// </summary>
    public List<DailyItemList> m_DailyItemList;

    /// <summary>
    /// 시작버튼.
    /// </summary>
    public GameObject m_OKBtn;
    
    //========================
    //        Builtin
    //========================
    
	// Use this for initialization
	void Start () 
    {
        List<Attendance> attendlist = DataManager.Instance.AttendanceList;

        int i_dailyCount=0;
        int i_itemListCount=0;
        List<DailyItem> itemList = m_DailyItemList[i_dailyCount++].m_DailytemList;
        int cday = PlayerInfoManager.Instance.attendCount;
        for (int i = 0; i < attendlist.Count; i++)
        {
            Attendance attendance = attendlist[i];
            // When the current group is full, moving on needs another group, so there must be
            // enough slots for all records. For example, with two groups of 7 items and 14
            // records, record index 7 starts the second group.
            if (itemList.Count == i_itemListCount)
            {
                itemList = m_DailyItemList[i_dailyCount++].m_DailytemList;
                i_itemListCount = 0;
            }
            itemList[i_itemListCount++].SetInfo(attendance,cday);
        }

        UIEventListener.OnClickEvent(m_OKBtn, PressOKBtn);
	}

    public override void ShowPanel(System.Action action)
    {
        base.ShowPanel(action);
        PlayerInfoManager.Instance.isAttend = false;
    }
	
	// Update is called once per frame
	void Update () 
    {
	    
	}

    private void PressOKBtn(GameObject go)
    {
        EndPanel();
    }
}
