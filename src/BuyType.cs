/// <summary>
/// Values match Coin and Lupy in ItemEffectType, 100 and 102.
/// </summary>
public enum BuyType {

    // 코인
    CoinBuy = 100,

    // 루피
    LupyBuy = 102,
}
