/// <summary>
/// Enemy dash state that plays the dash_B_move animation.
/// </summary>
public class EnemyDash_B_MoveState : EnemyDashBaseState
{
    protected override void Awake()
    {
        base.Awake();
        m_AnimationType = CharacterAnimationName.dash_B_move;
    }
}
