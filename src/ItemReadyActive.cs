/*
 * Represents one active item on the ready screen. SetItem binds an ItemInfo and fills the title,
 * sprite, count and equipped marker. A click unequips an equipped item, or asks PlayerInfoManager
 * to equip it. On success it refreshes LobbyManager's slots and plays the equip sound. A purchase
 * sends the buy request and registers ItemReadyActiveUpdateCommand under UpdateBuy.
 */
using UnityEngine;

/// <summary>
/// 리디 창에서 사용하는 액티브 아이템.
/// </summary>
public class ItemReadyActive : ItemBase 
{
	public UISprite equipImage;

	public ItemInfo GetItemInfo
	{
		get
		{
			return m_info;
		}
	}

	private ItemInfo m_info;

	protected override void Start()
	{
		base.Start();
		UIEventListener.Get(gameObject).onClick = PressEquipBtn;
	}

	/// <summary>
	/// info 정보로 아이템창을 초기화시킴.
	/// </summary>
	/// <param name="info">아이템 정보</param>
	public void SetItem(ItemInfo info)
	{
		m_info = info;
		
		PlayerInfoManager player = PlayerInfoManager.Instance;
		
		titleLabel.text = Localization.Get(m_info.Name);
		
		itemSprite.spriteName = m_info.SpriteName;
		
		itemSprite.MakePixelPerfect();
		
		UpdateInfo();
		
		equipImage.gameObject.SetActive(player.isEquipActiveItem(m_info.idx));
	}
		
	public void PressEquipBtn(GameObject go)
	{
		PlayerInfoManager player = PlayerInfoManager.Instance;
		
		bool isEquip = player.isEquipActiveItem(m_info.idx);
		
		if(isEquip)
		{
			player.UnEquipActiveItem(m_info.idx);
			
			equipImage.gameObject.SetActive(false);
		}
		else
		{
			// Both failure results return before the slot refresh and sound below. Any other
			// result falls through to them without showing the marker.
			switch(player.EquipActiveItem(m_info))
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
				//착용 성공시
				equipImage.gameObject.SetActive(true);
				break;
			}
		}
		
		// This runs after an unequip as well as after a successful equip.
		SingletonObject<LobbyManager>.Instance.UpdateItemSlot();	
		SingletonObject<SoundManager>.Instance.PlayFX("eff_w_equip_004", null);
	}

	protected override void PressBuyBtn (GameObject go)
	{
		BuyPopup.OpenPopup(m_info, AcceptBuy);
	}
	
	void AcceptBuy(bool isLupy, int count)
	{
		SingletonObject<NetworkManager>.Instance.BuyItem(m_info.idx, (int)ShopType.Item, isLupy, count);
		Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy, new ItemReadyActiveUpdateCommand(this));
	}
	
	protected override bool CompareCount()
	{
		int count = PlayerInfoManager.Instance.GetItemCount(m_info.idx);

		// An unchanged count returns true without calling the base; a changed count is cached in
		// m_iCount first.
		if(count == this.m_iCount)
			return true;
		
		this.m_iCount = count;
		return base.CompareCount();		
	}

	public override void UpdateInfo ()
	{
		base.UpdateInfo ();
		if(countLabel)
			this.countLabel.text = this.m_iCount.ToString();
		this.equipImage.gameObject.SetActive(PlayerInfoManager.Instance.isEquipActiveItem(m_info.idx));
	}
}
