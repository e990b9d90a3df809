/// <summary>
/// Actions a character can take, numbered by position from zero. The four DashBasic names reuse the
/// values of LeftRollAction (6) and RightRollAction (7), so a switch cannot case both a DashBasic
/// name and its roll. FireAction continues at 8, and each action keeps the same number as the
/// CharacterState with the same stem, through RightRunAction at 31.
/// </summary>
public enum CharacterAction {

    WaitAction,
    AttackAction,
    ForwardMoveAction,
    ForwardMoveAttackAction,
    LeftMoveAttackAction,
    RightMoveAttackAction,
    LeftRollAction,
    RightRollAction,
    // The boss's side dashes are its rolls.
    DashBasic_A_LeftAction = LeftRollAction,
    DashBasic_A_RightAction = RightRollAction,
    DashBasic_B_LeftAction = LeftRollAction,
    DashBasic_B_RightAction = RightRollAction,
	FireAction,
	BoardAction,
    BoardDamageAction,
    DamageAction,
    DieAction,
    ExplosionAction,
    FallAction,
    FallAttackAction,
    //스페셜포스 판테라 액션리스트
    Dash_AngryAction,
    Dash_A_ReadyAction,
    Dash_A_MoveAction,
    Dash_A_AttackAction,
    Dash_B_ReadyAction,
    Dash_B_MoveAction,
    Dash_B_AttackAction,
    Dash_C_ReadyAction,
    Dash_C_MoveAction,
    Dash_C_AttackAction,
    DashBackAction,
    ReleaseAction,
    EquipAction,
    // 러닝
    RunAction, 
    LeftRunAction, 
    RightRunAction

}
