/*
 * Fills one ranking row from a UserInfo. SetTable highlights the player's own row, shows a medal
 * sprite for ranks up to 3 and a number otherwise, and sets the portrait, name, weekly distance
 * and weekly score. Clicking the row opens the user info popup and passes it this UserInfo by
 * SendMessage.
 */
using UnityEngine;

public class RankTable : MonoBehaviour 
{
	public UISprite m_BG;
	public UISprite rankNumSprite;
	public UISprite charSprite;
	public UILabel rankLabel;
	public UILabel charNameLabel;
	public UILabel distLabel;
	public UILabel scoreLabel;
	
	public GameObject m_ThisRound;
	
	private UserInfo m_UserInfo;
	
	void Start()
	{
		UIEventListener.OnClickEvent(this.gameObject, PressThis);
	}
	
	void Update () 
	{
	
	}
	
	public void SetTable(UserInfo info)
	{
		m_UserInfo = info;
		
		// The player's row is found by UserIdx. Other rows keep the background set on the prefab.
		if(info.UserIdx == PlayerInfoManager.Instance.UserIdx)
		{
			m_BG.spriteName = "list_bg_02";
			m_ThisRound.SetActive(true);
		}
		else
			m_ThisRound.SetActive(false);
	
		if(info.Rank <= 3)
		{
			// Any Rank of 3 or less takes this branch, so ranks 1 to 3 give "list_rank_01" to
			// "list_rank_03".
			this.rankNumSprite.spriteName = string.Format("list_rank_0{0}", info.Rank);
			this.rankLabel.gameObject.SetActive(false);
		}
		else
		{
			this.rankNumSprite.gameObject.SetActive(false);
			rankLabel.text = info.Rank.ToString();
		}
		charSprite.spriteName = 
			string.Format("pic_{0}", info.charType.ToString().ToLower());
		
		charNameLabel.text = info.NickName;
		distLabel.text = string.Format("{0}M", info.WeekMeter);
		scoreLabel.text = string.Format("{0}P",info.WeekScore);
	}
	
	void PressThis(GameObject go)
	{
		BasePanel panel = 
			SingletonObject<UIManager>.
			Instance.OpenPanel(UIKey.LobbyUIKey_UserInfoPopUpPanel, null);
		
		// If the popup could not be opened, no user info is sent.
		if(panel == null)
			return;
		
		// DontRequireReceiver avoids an error when the opened panel has no SetUserInfo.
		panel.SendMessage("SetUserInfo", m_UserInfo, SendMessageOptions.DontRequireReceiver);
	}
}
