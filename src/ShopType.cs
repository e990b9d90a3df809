public enum ShopType {

    /// <summary>
    /// None is the default, value 0.
    /// </summary>
    None,
    ActiveItem,
    PassiveItem,
    Coin,
    Bullet,
    Lupy,
}
