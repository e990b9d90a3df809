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

    // One-time pack (Payment.ShopType), and the actionType values of buyStorePage.
    Diamond = 2,
    Item = 3002,
    Weapon = 3003,
    Character = 3004,
}
