/*
 * When destroyed, shows an optional extra effect and deals a fixed damage to every item and enemy
 * within range of where it stood.
 */
using UnityEngine;

public class Obstacle : BaseObject
{
	Vector3 m_vecDamageBasePos;

	public string m_strAddEffectName;
	public float m_fRange = 45.0f;
	public float m_fDamage = 60.0f;


	protected override void Start ()
	{
		base.Start();
		
		m_iDropIdx = 7;
	}
	
	protected override bool DestroyEvent ()
	{
		// Captured before the base call, so the effect and the distance checks use the spot at
		// destruction time.
		m_vecDamageBasePos = Position;
		
		if( !base.DestroyEvent() )
			return false;
		
		if( m_strAddEffectName.Length > 0 ){
			SingletonObject<EffectManager>.Instance.ShowEffect(m_strAddEffectName, m_vecDamageBasePos, true, false);
		}
		
		SingletonObject<ItemManager>.Instance.AllItemEvent(new System.Action<GameObject>(SendObjectDamage));
		
		// The damage value passed in is ignored, and m_fDamage is dealt instead.
		SingletonObject<EnemyManager>.Instance.AllEnemyEvent(new System.Action<GameObject, float>(SendEnemyDamage), -1);
		
		return true;
	}
	
	void SendObjectDamage (GameObject go)
	{
		BaseObject target = go.GetComponentInChildren<BaseObject>();
		
		// With the default range of 45, a target 45 units away is still hit.
		if( target && Vector3.Distance(m_vecDamageBasePos, target.Position) <= m_fRange ){
			target.Damage(m_fDamage);
		}
	}
	
	void SendEnemyDamage(GameObject go, float damage)
	{
		EnemyBaseBehaviour enemy = go.GetComponentInChildren<EnemyBaseBehaviour>();
		
		if( enemy && Vector3.Distance(m_vecDamageBasePos, enemy.Position) <= m_fRange ){
			enemy.Damage(m_fDamage);
		}
	}
}
