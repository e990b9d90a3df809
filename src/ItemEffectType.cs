public enum ItemEffectType {

    /// <summary>
    /// Effect codes use explicit values; do not renumber.
    /// </summary>
    None = 0,
    StrengtheningStats = 1,
    Bomb = 2,
    HPRecovery = 3,
    AddCoin = 4,
    AddExp = 5,
    AddVehicleDamage = 6,               // 탈것용 무기
    AddAirplaneDamage = 7,              // 비행기용 무기
    AddStrengtheningStatsTime = 8,      // 스텟 업 시간 증가
    Wepon = 9,                          // 무기
    AddSuperGunTime = 10,               // 슈퍼건 시간 증가
    AddBikeTime = 11,                   // 오토바이 시간 증가
    Invincibility = 12,                 // 무적 모드 
    Shield = 13,                        // 쉴드 모드

    // Payments
    Coin = 100,
    Bullet = 101,
    /// <summary>
    /// 102 shares its value with BuyType.LupyBuy.
    /// </summary>
    Lupy = 102,
}
