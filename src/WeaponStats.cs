/*
 * Weapon stats read from a SimpleJSON node. The player subclass adds an index, a name, range,
 * prices and an equipCharacter value, and GetLvByIdx turns a base value and its increment into the
 * stat at a given level.
 */
using UnityEngine;
using SimpleJSON;

public class WeaponStats
{
	/// <summary>
	/// Without data, every number stays zero and every string stays null.
	/// </summary>
	public WeaponStats(){}
	public WeaponStats(JSONNode data)
	{
		// SetBaseData is virtual and called from this constructor, so for PlayerWeaponStats the
		// override also reads range, before the derived constructor body runs.
		SetBaseData (data);
		LvUPAttack = data ["lvUPAttack"].AsFloat;
		LvUPCSSpeed = data ["lvUPCSSpeed"].AsFloat;
	}

	public virtual void SetBaseData(JSONNode data)
	{
		Attack = data ["attack"].AsFloat;
		CSSpeed = data ["cSSpeed"].AsFloat;
		ShotSound = data ["shotSound"].Value;
	}

	public float Attack
	{ get; protected set;}

	public float LvUPAttack
	{ get; protected set;}

	public float CSSpeed
	{ get; protected set;}

	public float LvUPCSSpeed
	{ get; protected set;}

	public string ShotSound
	{ get; protected set;}
}

public class PlayerWeaponStats : WeaponStats
{

	public PlayerWeaponStats(){}
	public PlayerWeaponStats(JSONNode data) : base(data)
	{
		idx = data["idx"].AsInt;
		Name = data ["name"].Value;
		LvUPRange = data ["lvUPRange"].AsFloat;
		// Prices come in two currencies, coin and lupy, each with a buy price and a level-up
		// price.
		LvUPPriceByCoin = data ["lvUPPriceByCoin"].AsInt;
		BuyPriceByCoin = data ["priceByCoin"].AsInt;
		LvUPPriceByLupy = data ["lvUPPriceByLupy"].AsInt;
		BuyPriceByLupy = data ["priceByLupy"].AsInt;
		equipCharacter = data ["equipCharacter"].Value;
	}

	public override void SetBaseData(JSONNode data)
	{
		base.SetBaseData (data);
		Range = data ["range"].AsFloat;
	}
	
	public int idx
	{ get; protected set;}

	public string Name
	{ get; protected set;}

	public float Range
	{ get; protected set;}

	public float LvUPRange
	{ get; protected set;}

	public int LvUPPriceByCoin
	{ get; protected set;}

	public int BuyPriceByCoin
	{ get; protected set;}

	public int LvUPPriceByLupy
	{ get; protected set;}

	public int BuyPriceByLupy
	{ get; protected set;}

	public string equipCharacter
	{ get; protected set;}

	/// <summary>
	/// Stat at a level changes linearly: 0 gives attack, 1 gives CSSpeed (the fire interval, which
	/// falls with each level), any other index gives range. Example: attack 10, LvUPAttack 2, lv 3
	/// gives 16.
	/// </summary>
	public float GetLvByIdx(int idx, int lv = 0)
	{
		switch(idx)
		{
		case 0:
			return Attack + (LvUPAttack * lv);
		case 1:
			// The result is not clamped: with CSSpeed 1 and LvUPCSSpeed 0.25, lv 2 gives 0.5, lv 4
			// gives 0, and higher levels go negative.
			return CSSpeed - (LvUPCSSpeed * lv);
		default:
			return Range + (LvUPRange * lv);
		}
	}
}
