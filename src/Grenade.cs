/*
 * Grenade thrown from the player's weapon position with m_vecThrowingPower, or with m_vecBossPos
 * while a boss exists. It explodes once it falls below y 0, adding a ground effect, camera shake
 * and sound before the base damage.
 */
using UnityEngine;

public class Grenade : ActiveItemBase {

	
	public float m_fRange = 3;

	public float m_fShakeTime = 0.2f;

    public Vector3 m_vecThrowingPower;

    public TrailRenderer m_trail;

    void Awake(){

        EffectName = "GrenadeBomb";
        
		m_iDamage = 60;

		// Preloads 30 instances of the explosion effect.
		SingletonObject<EffectManager>.Instance.CreateOptionalEffect(EffectName, 30);
    }

    public override void Launch(){
        Position = SingletonObject<InGameManager>.Instance.Player.m_WeponObject.position;

        rigidbody.velocity = SingletonObject<InGameManager>.Instance.Boss == null?  m_vecThrowingPower : m_vecBossPos;

        base.Launch();
    }

	// Update is called once per frame
	void Update () {
        if(PositionY < 0){
            DamageProcess();
        }
    }

    protected override void DamageProcess(){
        SingletonObject<EffectManager>.Instance.ShowEffect("ExplosiveGroundNormal", Position);
        CameraShake.Instance.StartShake(m_fShakeTime);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_ex_bomb");

        base.DamageProcess();
    }

    protected override void TargetDamageProcess(GameObject go, float damage){
        // A target counts only when its first child lies within m_fRange of the grenade; with
        // range 3, a child 2.5 units away is hit.
        if(m_fRange >= Vector3.Distance(go.transform.GetChild(0).position , Position))
            base.TargetDamageProcess(go, damage);
    }

    protected override void ItemDamageProcess(GameObject go){
        if(m_fRange >= Vector3.Distance(go.transform.GetChild(0).position , Position))
             base.ItemDamageProcess(go);
    }
}
