/*
 * Missiles held in m_MissileTran appear at height 10 on alternating sides, weave toward target
 * points that drift sideways, and explode on reaching the ground. Each keeps its own target, drift
 * direction, speed and active flag in parallel arrays indexed like m_MissileTran. Every landing
 * deals damage, clears nearby enemy bullets and shakes the camera. Since m_isProcessHide is false,
 * the object is pooled only after missiles 0 and 1 have both landed.
 */
using UnityEngine;

public class Missile : ActiveItemBase {

    private Vector3[] m_vecLastTargetPos;

    private bool[] m_isRight;

    private bool[] m_isActive;

    private float[] m_fSpeed; 

    public Transform[] m_MissileTran;

    private float CorrectionSpeed = 30.0f;

    private float Deceleration = 10.0f;

    public float m_fMoveSpeed = 50;

    public float m_fShakeTime = 0.4f;

    public float m_fRange = 5.0f;

    public Vector3 m_TargetPos = Vector3.forward * 30.0f;

    /// <summary>
    /// Kept as a field so TargetBulletProcess, reached through DamageProcess during MoveMissile,
    /// knows which missile's target point to measure from.
    /// </summary>
    private int damageIdx;

	void Awake () {
		m_iDamage = 100;

        EffectName ="ExplosiveMissile";

		SingletonObject<EffectManager>.Instance.CreateOptionalEffect(EffectName, 15);

        m_isRight = new bool[m_MissileTran.Length];
        m_isActive = new bool[m_MissileTran.Length];
        m_vecLastTargetPos = new Vector3[m_MissileTran.Length];
        m_fSpeed = new float[m_MissileTran.Length];

        m_isProcessHide = false;
    }

    public override void Launch(){
        Position =  Vector3.up * 10.0f;
        // Sides alternate: with startX 4, missile 0 starts at x 4 drifting right and missile 1 at
        // x -4.
        float startX = Random.Range(3.0f, 5.0f);
        for(int i = 0; i < m_MissileTran.Length; i++){
            m_vecLastTargetPos[i] = SingletonObject<InGameManager>.Instance.Boss == null? m_TargetPos : m_vecBossPos;
            m_vecLastTargetPos[i].x = startX;
            m_isRight[i] = i == 0;
            m_MissileTran[i].localPosition = Vector3.right * startX;
            m_fSpeed[i] = CorrectionSpeed;
            
            m_isActive[i] = true;
            startX *= -1;
        }
        base.Launch();
    }

    void Update(){
        for(damageIdx = 0; damageIdx < m_MissileTran.Length; damageIdx++){
            if(m_isActive[damageIdx]){
                MoveMissile(m_MissileTran[damageIdx], Time.deltaTime,
                            ref m_isRight[damageIdx], ref m_vecLastTargetPos[damageIdx], 
                            ref m_fSpeed[damageIdx], ref m_isActive[damageIdx]);
            }
        }
        
        if(!m_isActive[0] && !m_isActive[1]){
            SingletonObject<ItemManager>.Instance.Push(this.gameObject);
        }
    }

    private void MoveMissile(Transform mis, float delta, ref bool isRight, ref Vector3 targetPos, ref float speed, ref bool isActive){

        Vector3 currentVec = mis.forward;
        
        // Adds a small random nudge along one of four axes each frame, which makes the flight
        // weave.
        switch(Random.Range(0, 4)){
            case 0: currentVec += mis.right * Time.deltaTime; break;
            case 1: currentVec -= mis.right * Time.deltaTime; break;
            case 2: currentVec += mis.up * Time.deltaTime; break;
            case 3: currentVec -= mis.up * Time.deltaTime; break;
        }

        // Sideways drift speed starts at 30 and falls by 10 per second; after 3 s it is negative
        // and the target snaps to x 0.
        speed -= Deceleration * Time.deltaTime;
        if(speed < 0){
            targetPos.x = 0;
        }else{
            targetPos.x += (isRight? Time.deltaTime : -Time.deltaTime) * speed;
        }

        // At the edge the target is clamped to plus or minus MAXPosX, and the drift heads right if
        // the missile is left of centre and left otherwise.
        if(Mathf.Abs(targetPos.x) >= StaticData.MAXPosX){
            targetPos.x = targetPos.x > 0? StaticData.MAXPosX : -StaticData.MAXPosX;
            isRight = mis.position.x < 0;
        }

        // Turns up to 50 radians per second toward the target, about 0.83 per frame at 60 fps, so
        // steering is close to immediate.
        Vector3 newVec = Vector3.RotateTowards(currentVec.normalized,  (targetPos - mis.position), Time.deltaTime * 50.0f, 0);
        mis.rotation = Quaternion.LookRotation(newVec.normalized);
        mis.position += mis.forward * m_fMoveSpeed * Time.deltaTime;
        
        if(mis.position.y <= 0){
            CameraShake.Instance.StartShake(m_fShakeTime);
            DamageProcess();
            SingletonObject<SoundManager>.Instance.PlayFX("eff_ex_missile");
            SingletonObject<EffectManager>.Instance.ShowEffect(EffectName, mis.position);
            
            isActive = false;
        }
    }

    protected override void DamageProcess(){
        base.DamageProcess();

        BulletProcess();
    }
    
    protected override void TargetBulletProcess(GameObject go){
        if(m_fRange >= Vector3.Distance(go.transform.position , m_vecLastTargetPos[damageIdx]))
            base.TargetBulletProcess(go); 
    }
}
