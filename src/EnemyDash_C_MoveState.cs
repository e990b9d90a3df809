/// <summary>
/// Enemy dash state that plays the dash_C_move animation.
/// </summary>
public class EnemyDash_C_MoveState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_C_move;
    }
}
