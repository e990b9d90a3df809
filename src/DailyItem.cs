/*
 * Shows one day of an attendance reward grid. SetInfo takes an Attendance entry and the current
 * day. Past days switch straight to the ON look, while today's cell plays its active animation.
 * When that animation ends, ActiveAnimationEnd switches the cell on and opens RewardPopup. It uses
 * the sprite name, item key and Attendance that SetInfo stored in the fields, so SetInfo must run
 * first.
 */
using UnityEngine;

public class DailyItem : BaseMonoBehaviour
{
    #region Variables (UI in Inspector)

    //출석일수
    public UILabel m_DayLabel;

    //출석체크 애니메이션
    public UISprite m_ActiveSprite;

    //아이템 이미지
    public UISprite m_ItemSprite;

    //아이템 갯수
    public UILabel m_ItemCountLabel;

    private string m_itemKey;

    private Attendance m_info;
    #endregion

	// Use this for initialization
	void Start ()
    {
	}

    /// <summary>
    /// Info 출석 정보
    /// </summary>
    public void SetInfo(Attendance info, int day)
    {
        m_info = info;
        int DayCheck = info.idx;
        m_DayLabel.text = DayCheck.ToString();

        // Days before today are already claimed; days after today keep their default look.
        if (DayCheck < day)
        {
            On();
        }
        else if (DayCheck == day)
        {
            // Only today's cell registers the callback, so only it opens the reward popup.
            Utility.AnimationEndCheck(animator, "Daily_Active", ActiveAnimationEnd);
        }

        string format = "{0}";
        // The three fixed indices get a hard-coded sprite and key and a bare count; any other
        // index is looked up in DataManager and shown as "X count".
        switch (info.itemIdx)
        {
            case 100:
                m_ItemSprite.spriteName = "c_coin_00";
                m_itemKey = "Gold";
                break;
            case 101:
                m_ItemSprite.spriteName = "c_bullet";
                m_itemKey = "Bullet";
                break;
            case 102:
                m_ItemSprite.spriteName = "c_lupy_00";
                m_itemKey = "Lupy";
                break;
            default:
                ItemInfo? item = Singleton<DataManager>.Instance.GetItemInfo(info.itemIdx);
                // With no matching item the method returns before sizing the sprite or writing the
                // count label, so those keep their earlier contents.
                if (!item.HasValue)
                    return;
                m_ItemSprite.spriteName = item.Value.SpriteName;
                m_itemKey = item.Value.Name;
                format = "X {0}";
                break;
        }
        Utility.SetSpriteHeight(m_ItemSprite, 74);
        m_ItemCountLabel.text = string.Format(format, Utility.castCashRest(info.rewardValue));
    }

    private void ActiveAnimationEnd()
    {
        On();
        // Reads the sprite name and key set in SetInfo's switch, so an unknown item leaves them
        // unset here too.
        RewardPopup.Open(m_ItemSprite.spriteName, m_itemKey,m_info.rewardValue);
    }

    private void On()
    {
        // Restarts the "ON" state on layer 0 from normalized time 0.
        animator.Play("ON", 0, 0.0f);
        GetComponent<UISprite>().spriteName = "btn_q_01_foc";
    }

	// Update is called once per frame
	void Update ()
    {
	}
}
