/// <summary>
/// States a character can be in, numbered by position from zero. Each shares its number with the
/// CharacterAction of the same stem, for example FireState and FireAction are both 8, so a cast
/// between the two enums keeps the pairing.
/// </summary>
public enum CharacterState {

    WaitState,
    AttackState,
    ForwardMoveState,
    ForwardMoveAttackState,
    LeftMoveAttackState,
    RightMoveAttackState,
	LeftRollState,
    RightRollState,
	FireState,
	BoardState,
	BoardDamageState,
    DamageState,
    DieState,
    ExplosionState,
    FallState,
    FallAttackState,
    //스페셜포스 판테라 액션리스트
    Dash_AngryState,
    Dash_A_ReadyState,
    Dash_A_MoveState,
    Dash_A_AttackState,
    Dash_B_ReadyState,
    Dash_B_MoveState,
    Dash_B_AttackState,
    Dash_C_ReadyState,
    Dash_C_MoveState,
    Dash_C_AttackState,
    DashBackState,
    ReleaseState,
    EquipState,
    // 러닝 상태
    RunState,
    LeftRunState,
    RightRunState

}
