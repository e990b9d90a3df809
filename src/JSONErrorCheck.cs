/// <summary>
/// retCode values of the game server's replies. Every handler treats Success as done; the others
/// are the refusals the handlers show a message for.
/// </summary>
public enum JSONErrorCheck
{
	Success			= 1,
	SameNickName	= -4,
	LackBullet		= -5,
	LackCoin		= -6,
	BulletFull		= -15,
	LackLupy		= -17,
	PossessionItem	= -18,
	EquipError		= -20,
}
