/// <summary>
/// Item categories, explicitly numbered; None is 0 and is the default value.
/// </summary>
public enum ItemType {

    None = 0,
    ActiveItem = 1,
    PassiveItem = 2,
    FieldItem = 3,
    CoinItem = 4,
    BulletItem = 5,
    GambleItem = 6,

}
