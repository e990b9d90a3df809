/// <summary>
/// Kinds of bomb, numbered from one, so zero matches none of them.
/// </summary>
public enum BombType {
    Grenade = 1,
    Missile = 2,
    HeavenGunnery = 3,
}
