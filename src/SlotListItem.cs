/*
 * Fills one slot-list row from an ItemInfo: the sprite with width set to 46 through
 * Utility.SetSpriteWidth, the localized name, and the lupy price.
 */
using UnityEngine;

public class SlotListItem : BaseMonoBehaviour 
{
	public UISprite m_ItemSprite;
	public UILabel m_ItemName;
	public UILabel m_itemPrice;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	public void SetInfo(ItemInfo info)
	{
		m_ItemSprite.spriteName = info.SpriteName;
		Utility.SetSpriteWidth(m_ItemSprite, 46);
		
		m_ItemName.text = Localization.Get(info.Name);
		m_itemPrice.text = info.PriceByLupy.ToString();
	}
}
