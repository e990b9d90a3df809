/*
 * Represents one passive item on the ready screen, created by GameReady for each passive shop
 * item. It works like the active item: a click toggles equipping through PlayerInfoManager, or
 * opens the buy popup when the item is not owned. A successful toggle only changes the marker and
 * plays a sound; the slot row is not refreshed. After a purchase, ItemReadyPassiveUpdateCommand
 * refreshes the entry and removes the UpdateBuy entry.
 */
using UnityEngine;

/// <summary>
/// 리디창에서 사용하는 패시브 아이템
/// </summary>
public class ItemReadyPassive : ItemBase 
{
	public UISprite equipImage;
	private bool isEquip;
	public ItemInfo m_info;

	protected override void Start()
	{
		base.Start();
		UIEventListener.Get(gameObject).onClick = PressEquipBtn;
	}
	
	void Update () 
	{
	}
	
	/// <summary>
	/// info 에 맞는 정보로 아이템창을 초기화 시킴.
	/// </summary>
	/// <param name="info">아이템의 정보</param>
	public void SetItem(ItemInfo info)
	{			
		m_info = info;
		PlayerInfoManager player = PlayerInfoManager.Instance;
		
		this.titleLabel.text = Localization.Get(info.Name);
		this.itemSprite.spriteName = info.SpriteName;
		this.itemSprite.MakePixelPerfect();
		
		UpdateInfo();
		
		this.equipImage.gameObject.SetActive(player.isEquipPassiveItem(m_info.idx));
	}
	/// <summary>
	/// 패시브 아이템 착용 및 해제 버튼
	/// </summary>
	/// <param name="go">이벤트를 호출한 오브젝트</param>
	public void PressEquipBtn(GameObject go)
	{
		PlayerInfoManager player = PlayerInfoManager.Instance;

		bool isEquip = player.isEquipPassiveItem(m_info.idx);
		
		if(isEquip)
		{
			// The marker is hidden before PlayerInfoManager unequips the item.
			this.equipImage.gameObject.SetActive(false);
			player.UnEquipPassiveItem(m_info.idx);
		}
		else
		{
			switch(player.EquipPassiveItem(m_info))
			{
			case(-1):
				//해당 아이템이 없다면
				PressBuyBtn(go);
				return;
				
			case(0):
				//최대 장착 개수 초과
				Utility.MessagePopUp("EquipOver");
				return;
				
			case(1):
				//성공시
				this.equipImage.gameObject.SetActive(true);
				break;
			}
		}
		
		// Unlike the active item, no LobbyManager slot refresh follows here.
		SingletonObject<SoundManager>.Instance.PlayFX("eff_w_equip_004", null);
	}

	protected override void PressBuyBtn (GameObject go)
	{
		BuyPopup.OpenPopup(m_info, AcceptBuy);
	}
	
	void AcceptBuy(bool isLupy, int count)
	{
		SingletonObject<NetworkManager>.Instance.BuyItem(m_info.idx, (int)ShopType.Item, isLupy, count);
		// The command registered here refreshes this entry once the purchase result arrives.
		Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy, new ItemReadyPassiveUpdateCommand(this));
	}
	
	protected override bool CompareCount()
	{
		int count = PlayerInfoManager.Instance.GetItemCount(m_info.idx);

		if(count == this.m_iCount)
			return true;
		
		this.m_iCount = count;
		return base.CompareCount();
	}

	public override void UpdateInfo ()
	{
		base.UpdateInfo ();
		if(countLabel)
			this.countLabel.text = PlayerInfoManager.Instance.GetItemCount(m_info.idx).ToString();
		this.equipImage.gameObject.SetActive(PlayerInfoManager.Instance.isEquipPassiveItem(m_info.idx));
	}
}


public class ItemReadyPassiveUpdateCommand : Command
{
	ItemReadyPassive m_panel;
	
	public ItemReadyPassiveUpdateCommand(ItemReadyPassive panel)
	{
		m_panel = panel;
	}
	
	public override bool Execute ()
	{
		// Without an entry, nothing is refreshed and the UpdateBuy entry stays registered.
		if(m_panel == null)
			return false;
		
		// Refreshes first, then removes the UpdateBuy entry this command was registered under.
		m_panel.UpdateInfo();
		Singleton<StringCommandManager>.Instance.Remove(CommandKey.UpdateBuy);
		
		return true;
	}
}
