/// <summary>
/// Characters start at 301; MAX and BarClear share 304, and FirstChar shares Lukas's 301.
/// </summary>
public enum PlayerCharacterType {

    // 캐릭터
    None            = 300,
    Lukas           = 301,
    Sophia          = 302,
    Alexander       = 303,
    MAX             = 304,
    BarClear        = MAX,

    FirstChar       = Lukas,
}
