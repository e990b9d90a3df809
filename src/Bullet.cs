/*
 * Bullet that moves along its local forward axis at m_fFireSpeed units per second after FireSet
 * aims it one unit above the target. It returns itself to the object pool when z leaves -5..120 or
 * when a target hides it.
 */
using UnityEngine;

public class Bullet : BaseMonoBehaviour {
    private float m_fFireSpeed = 0;

    private float m_fAttack = 0.0f;

    private float m_EndTIme = 0.0f;

    public float Attack { get{ return m_fAttack;}}

	void Start () {
	
	}

	// Update is called once per frame
	void Update () {

        transform.Translate(0.0f, 0.0f, Time.deltaTime * m_fFireSpeed);

        if(PositionZ < -5.0f || PositionZ > 120.0f) HideBullet();
	}

    public void FireSet(float _attack, float speed, Vector3 target, float range = 2.0f){
        
        m_fAttack = _attack;
        m_fFireSpeed = speed;


        transform.LookAt(target + Vector3.up);
    }
    
    void OnTriggerEnter(Collider other){
        if(other == null)return;
        // Any Damage method taking a Bullet on the hit object or its parents receives this bullet.
        other.gameObject.SendMessageUpwards("Damage", this, SendMessageOptions.DontRequireReceiver);
    }

    public virtual void HideBullet(){
        SingletonObject<ObjectManager>.Instance.Push(gameObject);
    }

}
