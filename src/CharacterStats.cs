/*
 * Holds a character's base stats and per-level increments, filled from a SimpleJSON node whose
 * keys map one to one onto the properties.
 */
using UnityEngine;
using SimpleJSON;

public class CharacterStats {


	public CharacterStats(){}
	public virtual void SetData(JSONNode data)
	{
		// SetBaseData is protected and not virtual, so a subclass can reuse it to read only the
		// shared fields and skip the level-up keys.
		SetBaseData(data);

		LvUPHP = data["lvUPHP"].AsFloat;
		LvUPAccuracy = data ["lvUPAccuracy"].AsFloat;
		LvUPMoveSpeed = data ["lvUPMoveSpeed"].AsFloat;
	}

	protected void SetBaseData(JSONNode data)
	{
		idx = data ["idx"].AsInt;
		HP = data ["hp"].AsFloat;
		Accuracy = data ["accuracy"].AsFloat;
		MoveSpeed = data ["moveSpeed"].AsFloat;
		DamageSound = data ["damageSound"].Value;
		DieSound = data ["dieSound"].Value;
		MoveSound = data ["moveSound"].Value;
	}

	/// <summary>
	/// Setters are protected, so values change only through SetData or a subclass.
	/// </summary>
	public int idx
	{ get; protected set;}

	public float HP
	{ get; protected set; }

	public float LvUPHP
	{ get; protected set; }

	public float Accuracy
	{ get; protected set; }
	
	public float LvUPAccuracy
	{ get; protected set; }

	public float MoveSpeed
	{ get; protected set; }

	public float LvUPMoveSpeed
	{ get; protected set; }

	public string DamageSound
	{ get; protected set;}

	public string DieSound
	{ get; protected set;}

	public string MoveSound
	{ get; protected set;}
}
