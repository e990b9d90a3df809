using SimpleJSON;

/// <summary>
/// One row of static_tbl_item. A struct, so a lookup answers ItemInfo? and a missing idx is null.
/// </summary>
public struct ItemInfo
{
	#region Property
	public int idx
	{ get; private set; }

	public string Name
	{ get; private set; }

	public string SpriteName
	{ get; private set; }

	public ItemType type
	{ get; private set; }

	public ItemEffectType effectType
	{ get; private set; }

	public ShopType ShopNum
	{ get; private set; }

	public int PriceByCoin
	{ get; private set; }

	public int PriceByLupy
	{ get; private set; }

	/// <summary>
	/// How many coins or bullets one purchase gives, or how many items a reward gives.
	/// </summary>
	public uint Amount
	{ get; private set; }

	/// <summary>
	/// The effect's strength: HP healed, seconds of a shield or invincibility, coins added.
	/// </summary>
	public float ItemValue
	{ get; private set; }

	/// <summary>
	/// A bomb item's BombType.
	/// </summary>
	public int SubItemType
	{ get; private set; }

	/// <summary>
	/// The cooldown in seconds after an in-game use.
	/// </summary>
	public float SubItemValue
	{ get; private set; }
	#endregion

	/// <summary>
	/// Fills this copy from a table row and returns it; enum columns hold the enums' numbers.
	/// </summary>
	public ItemInfo setItemInfo(JSONNode data)
	{
		idx = data ["idx"].AsInt;
		Name = data ["name"].Value;
		SpriteName = data ["spriteName"].Value;
		type = (ItemType)data ["type"].AsInt;
		effectType = (ItemEffectType)data ["effectType"].AsInt;
		ShopNum = (ShopType)data ["shopNum"].AsInt;
		PriceByCoin = data ["priceByCoin"].AsInt;
		PriceByLupy = data ["priceByLupy"].AsInt;
		Amount = data ["amount"].AsUInt;
		ItemValue = data ["itemValue"].AsFloat;
		SubItemType = data ["subItemType"].AsInt;
		SubItemValue = data ["subItemValue"].AsFloat;
		return this;
	}
}
