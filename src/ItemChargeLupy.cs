/*
 * Shop cell for an in-app Payment entry. SetItem switches between a compact layout and a taller
 * one for ShopType 2, which has a localized name and no amount line. Pressing buy hands the
 * Payment to InAppManager, and updateNotBuy hides a ShopType 2 cell whose idx matches.
 */
using UnityEngine;

public class ItemChargeLupy : ItemBase
{
	#region Variables (UI in Inspector)

	private Payment m_data;
	public UISprite m_ItemBGSprite;
	#endregion

	// Update is called once per frame
	void Update () {
	
	}

	protected override void PressBuyBtn(GameObject go)
	{
		SingletonObject<InAppManager>.Instance.BuyLupy(m_data);
	}

	public void SetItem(Payment data)
	{
		m_data = data;
		bool onlyOne = m_data.ShopType == 2;

		titleLabel.text = onlyOne ? Localization.Get(data.Name) : string.Format("{0} {1}", Localization.Get("Lupy"), m_data.Amount);
		// The taller background and lower sprite position are used together only for ShopType 2.
		m_ItemBGSprite.height = onlyOne ? 220 : 140;
		itemSprite.transform.localPosition = Vector3.down * (onlyOne ? 110 : 70);
		// The custom format drops zero decimals: 120 shows "¥ 120", 1.5 shows "¥ 1.5".
		priceLabel.text = m_data.Price.ToString("¥ #.##");
		subLabel.text = m_data.Amount.ToString();
		subLabel.gameObject.SetActive(!onlyOne);
		itemSprite.spriteName = m_data.SpriteName;
		itemSprite.MakePixelPerfect();
	}

	public void updateNotBuy (int idx)
	{
		// Only a ShopType 2 cell with the matching idx hides; all others stay visible.
		if (m_data.ShopType != 2 || m_data.idx != idx) return;
		gameObject.SetActive(false);
	}
}
