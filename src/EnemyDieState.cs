/*
 * Enemy death state. When it ends, it calls Utility.MoveChildObject, stops the rigidbody and
 * returns the parent object to the enemy pool.
 */
using UnityEngine;

public class EnemyDieState : CharacterDieState<EnemyBaseBehaviour, EnemyStatsInfo>
{
    public override void OnEnter(System.Action action)
    {
        base.OnEnter(action);
    }

    protected override void End()
    {
        base.End();

        Utility.MoveChildObject(transform.parent, transform);

        rigidbody.velocity = Vector3.zero;

        SingletonObject<EnemyManager>.Instance.Push(transform.parent.gameObject);
    }
}
