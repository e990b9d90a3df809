/*
 * Shows one shop entry. SetItem lays the entry out by item type, shows only the prices above zero,
 * and then refreshes the count. A gamble item's buy button opens the slot popup. Any other item
 * opens BuyPopup, and accepting it sends the request and registers ItemBuySucessUpdateCommand
 * under UpdateBuy. That command calls UpdateInfo, which redraws the count and removes the
 * UpdateBuy entry.
 */
using UnityEngine;


public class ItemBuySucessUpdateCommand : Command
{
	ItemShop m_item;
	
	public ItemBuySucessUpdateCommand(ItemShop _item)
	{
		m_item = _item;
	}
	
	public override bool Execute ()
	{
		if(m_item == null)
			return false;
		
		m_item.UpdateInfo();
		
		return true;
	}
}

public class ItemShop : ItemBase
{	
	public UISprite m_ItemBGSprite;
	
	private ItemInfo m_info;
	
	void Update () 
	{
	}
	
	public void SetItem(ItemInfo info)
	{
		m_info = info;
		
		bool isGambleItem = m_info.type == ItemType.GambleItem;
		
		if(countLabel)
			this.countLabel.gameObject.SetActive(!isGambleItem);
		// Gamble items get a taller background, 220 instead of 140, and the sprite sits half that
		// height down: 110 instead of 70.
		this.m_ItemBGSprite.height = 
			isGambleItem ? 220 : 140;		
		this.itemSprite.transform.localPosition = 
			Vector3.down * (isGambleItem ? 110 : 70);
		
		this.itemSprite.spriteName = info.SpriteName;

		this.itemSprite.MakePixelPerfect();
		this.titleLabel.text = Localization.Get(m_info.Name);

		this.subLabel.text = m_info.PriceByLupy.ToString();
		// Hides the label's parent, not just the label, when the lupy price is zero or less.
		this.subLabel.transform.parent.gameObject.SetActive(m_info.PriceByLupy > 0);
		
		this.priceLabel.text = m_info.PriceByCoin.ToString();
		this.priceLabel.transform.parent.gameObject.SetActive(m_info.PriceByCoin > 0);
		this.priceLabel.MakePixelPerfect();
		
		UpdateInfo();
	}
	
	
	#region 구매

	protected override void PressBuyBtn (GameObject go)
	{
		// Gamble items never reach BuyPopup or AcceptBuy.
		if(m_info.type == ItemType.GambleItem)
		{
			SingletonObject<UIManager>.Instance.OpenPanel(UIKey.LobbyUIKey_SlotPopUpPanel, null);
			return;
		}
		
		BuyPopup.OpenPopup(m_info, AcceptBuy);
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
		
		PlayerInfoManager player = PlayerInfoManager.Instance;
		
		if(countLabel)
			this.countLabel.text = 
				player.isTutorialComplete ? 
					player.GetItemCount(m_info.idx).ToString() : "0";
		
		// Every call removes the UpdateBuy entry, including the call from SetItem, not only the
		// one made by the success command.
		Singleton<StringCommandManager>.Instance.Remove(CommandKey.UpdateBuy);
	}
	
	void AcceptBuy(bool isLupy, int count)
	{
		SingletonObject<NetworkManager>.Instance.BuyItem(m_info.idx, (int)ShopType.Item, isLupy, count);
		Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy, 
			new ItemBuySucessUpdateCommand(this)
		);
	}
	
	#endregion
}
