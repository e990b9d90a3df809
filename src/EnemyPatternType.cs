/// <summary>
/// Enemy pattern type.
/// </summary>
public enum EnemyPatternType {

    /// <summary>
    /// Patterns are numbered by position from zero, with F as 0.
    /// </summary>
    F,
    LR,
    R_FLR_L,
    LR2,
    LF,
    LLF,
    D_F,
    DR_F,
    Vehicle_LR,
    Vehicle_D_LR,
    Vehicle_F_LR_B,
    Vehicle_D_LR2,
    R_F,
    F_S_F,
    Vehicle_Boss,
    Boss1,
    Boss2,
    /// <summary>
    /// Max is 17, the count of patterns declared before it.
    /// </summary>
    Max
}
