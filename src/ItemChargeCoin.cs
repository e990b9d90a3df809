/*
 * Shop cell for a gold item bought with lupy. SetItem stores the ItemInfo and fills the labels.
 * The buy button opens a one-item confirmation popup, and its accept callback sends the stored
 * item's idx to NetworkManager.BuyItem.
 */
using UnityEngine;

public class ItemChargeCoin : ItemBase
{
	#region Variables (UI in Inspector)

	private ItemInfo m_data;
	public UISprite m_PaySprite;
	#endregion

	// Update is called once per frame
	void Update () {
	
	}

	protected override void PressBuyBtn(GameObject go)
	{
		BuyPopupOnlyOneType.OpenPopup(m_data, AcceptBuy);
	}

	public void SetItem (ItemInfo data)
	{
		m_data = data;
		titleLabel.text = string.Format("{0} {1}",Localization.Get("Gold"), m_data.Amount);
		
		// Coin-type items get the point icon; every other type gets the bullet icon.
		m_PaySprite.spriteName = data.type == ItemType.CoinItem ? "btn_icon_point" : "c_bullet";

		subLabel.color = data.type == ItemType.CoinItem ? FontColor.CoinColor : FontColor.DefaultColor;
		subLabel.text = Utility.castCashRest(m_data.Amount);

		priceLabel.text = Utility.castCashRest(m_data.PriceByLupy);

		itemSprite.spriteName = m_data.SpriteName;
		itemSprite.MakePixelPerfect();
	}

	private void AcceptBuy()
	{
		SingletonObject<NetworkManager>.Instance.BuyItem(m_data.idx, 3002, true, 1);
	}
}
