using SimpleJSON;

/// <summary>
/// One row of static_tbl_payment: a lupy pack or a one-time item pack sold for real money.
/// </summary>
public class Payment
{
	#region Property
	public uint idx
	{ get; private set; }

	public string Name
	{ get; private set; }

	public string SpriteName
	{ get; private set; }

	/// <summary>
	/// The product code the billing plug-in is asked for.
	/// </summary>
	public string Code
	{ get; private set; }

	public float Price
	{ get; private set; }

	/// <summary>
	/// Lupy given; 0 for a pack of items.
	/// </summary>
	public uint Amount
	{ get; private set; }

	/// <summary>
	/// 2 (ShopType.Diamond) marks a pack that can be bought once.
	/// </summary>
	public int ShopType
	{ get; private set; }
	#endregion

	public Payment SetData(JSONNode data)
	{
		idx = data ["idx"].AsUInt;
		Name = data ["name"].Value;
		SpriteName = data ["spriteName"].Value;
		Code = data ["code"].Value;
		Price = data ["price"].AsFloat;
		Amount = data ["amount"].AsUInt;
		ShopType = data ["shopType"].AsInt;
		return this;
	}
}
