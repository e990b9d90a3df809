/*
 * Lobby panels appear and disappear by switching their GameObject on and off. They start character
 * and weapon purchases by sending a buy request to NetworkManager and registering a command under
 * CommandKey.UpdateBuy in StringCommandManager. When that command executes, it calls
 * SuccessBuyChar or SuccessBuyWeapon back on the same panel. That callback removes the UpdateBuy
 * entry and refreshes the lobby through LobbyManager. Subclasses override the show, hide and
 * success hooks and call the base versions.
 */
using UnityEngine;

public class CharacterBuySucessUpdateCommand : Command
{
	BaseLobbyPanel m_panel;
	
	public CharacterBuySucessUpdateCommand(BaseLobbyPanel panel)
	{
		m_panel = panel;
	}
	
	public override bool Execute ()
	{
		// Without a panel the command does nothing and reports failure by returning false.
		if(m_panel == null)
			return false;
		
		m_panel.SuccessBuyChar();
		
		return true;
	}
}

public class WeaponBuySucessUpdateCommand : Command
{
	BaseLobbyPanel m_panel;
	
	public WeaponBuySucessUpdateCommand(BaseLobbyPanel panel)
	{
		m_panel = panel;
	}
	
	public override bool Execute ()
	{
		if(m_panel == null)
			return false;
		
		m_panel.SuccessBuyWeapon();
		
		return true;
	}
}


/// <summary>
/// 로비 화면에서 View로 사용되는 모든 패널의 부모 클래스.
/// </summary>
public class BaseLobbyPanel : BaseMonoBehaviour 
{
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// 화면에 등장함.
	/// </summary>
	public virtual void ShowPanel()
	{
		Debug.Log(string.Format("*****{0} ShowPanel start*****", this.GetType()));
		
		this.gameObject.SetActive(true);
		
		Debug.Log(string.Format("*****{0} ShowPanel end*****", this.GetType()));
	}
	
	/// <summary>
	/// 화면에서 등장하지 않음.
	/// </summary>
	public virtual void HidePanel()
	{
		Debug.Log(string.Format("*****{0} HidePanel start*****", this.GetType()));
		
		this.gameObject.SetActive(false);
		
		Debug.Log(string.Format("*****{0} HidePanel end*****", this.GetType()));
	}
	
	/// <summary>
	/// 구매 버튼을 눌렀을 경우에 AcceptBuy를 호출시켜서 구매.
	/// </summary>
	/// <param name="isLupy">루피로 구매하는 지.</param>
	/// <param name="count">구매 갯수.</param>
	public void AcceptBuyChar(bool isLupy, int count)
	{
		// Buys the character at PlayerInfoManager.centerChar, passed as its integer value, from
		// the Character shop.
		SingletonObject<NetworkManager>.Instance.BuyItem(
			(int)PlayerInfoManager.Instance.centerChar, 
				(int)ShopType.Character, 
					isLupy, 
						1);
		
		// This registered command is what later calls SuccessBuyChar on this panel.
		Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy,
			new CharacterBuySucessUpdateCommand (this)
		);
		
	}
	
	public virtual void SuccessBuyChar()
	{
		// Drops the UpdateBuy entry first, so the finished purchase's command does not stay
		// registered.
		Singleton<StringCommandManager>.Instance.Remove(CommandKey.UpdateBuy);
		// Rebuilds the interface from selectedChar, not from the centerChar that was bought.
		SingletonObject<LobbyManager>.Instance.SetCharInterface(
			PlayerInfoManager.Instance.selectedChar);
		
		SingletonObject<LobbyManager>.Instance.UpdateInfoPanel();	
	}
	
	public void AcceptBuyWeapon(bool isLupy, int count)
	{
		SingletonObject<NetworkManager>.Instance.BuyItem(
			PlayerInfoManager.Instance.centerWeapon, 
				(int)ShopType.Weapon, 
					isLupy, 
						1);
		
		Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy,
			new WeaponBuySucessUpdateCommand (this)
		);
		
	}
	
	public virtual void SuccessBuyWeapon()
	{
		// A weapon purchase only refreshes the info panel; the character interface is left
		// unchanged.
		Singleton<StringCommandManager>.Instance.Remove(CommandKey.UpdateBuy);
		SingletonObject<LobbyManager>.Instance.UpdateInfoPanel();
	}
	
	public virtual void UpdateChar()
	{
	}
	
	public virtual void UpdateWeapon()
	{
	}
	
	/// <summary>
	/// 뒤로가기 버튼.
	/// </summary>
	/// <param name="go">이벤트를 호출한 오브젝트</param>
	protected void PressCloseBtn(GameObject go)
	{
		// The log text says Shop whichever subclass is closing.
		Debug.Log("---Shop PressCloseBtn() start---");
		SingletonObject<LobbyManager>.Instance.CloseTabMenu();
		Debug.Log("---Shop PressCloseBtn() end---");
	}
}
