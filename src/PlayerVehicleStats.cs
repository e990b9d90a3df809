using SimpleJSON;

/// <summary>
/// One row of static_our_force_vehicle: the ride's stats, the share of damage its rider still
/// takes, and the weapon it fires, all read from the same row.
/// </summary>
public class PlayerVehicleStats : CharacterStats
{
	public PlayerVehicleStats(){}

	public override void SetData(JSONNode data)
	{
		base.SetData (data);
		DamageReduction = data ["damageReduction"].AsFloat;
		VehicleWeapon = new PlayerWeaponStats (data);
	}

	#region Property
	/// <summary>
	/// Damage to a rider is multiplied by this, so 0.5 halves it.
	/// </summary>
	public float DamageReduction
	{ get; protected set;}

	public PlayerWeaponStats VehicleWeapon
	{ get; protected set;}
	#endregion
}
