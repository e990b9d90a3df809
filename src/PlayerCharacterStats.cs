using SimpleJSON;

/// <summary>
/// One row of static_tbl_character: base stats and growth, the name and the prices to buy and to
/// upgrade, with the same keys as the weapon table.
/// </summary>
public class PlayerCharacterStats : CharacterStats
{
	public PlayerCharacterStats(){}

	public override void SetData(JSONNode data)
	{
		base.SetData (data);
		Name = data ["name"].Value;
		LvUPPriceByCoin = data ["lvUPPriceByCoin"].AsInt;
		BuyPriceByCoin = data ["priceByCoin"].AsInt;
		LvUPPriceByLupy = data ["lvUPPriceByLupy"].AsInt;
		BuyPriceByLupy = data ["priceByLupy"].AsInt;
	}

	#region Property
	public string Name
	{ get; protected set;}

	public int LvUPPriceByCoin
	{ get; protected set;}

	public int BuyPriceByCoin
	{ get; protected set;}

	public int LvUPPriceByLupy
	{ get; protected set;}

	public int BuyPriceByLupy
	{ get; protected set;}
	#endregion

	/// <summary>
	/// The base stat: 0 gives HP, 1 gives accuracy, any other index gives move speed.
	/// </summary>
	public float GetLvByIdx(int idx)
	{
		switch(idx)
		{
		case 0:
			return HP;
		case 1:
			return Accuracy;
		default:
			return MoveSpeed;
		}
	}
}
