/*
 * Destructible field object with HP that player bullets knock back and break. While enabled it
 * carries a pooled shadow. Each counted hit plays a sound, applies m_vecForce and starts a
 * rim-light flash. Once HP reaches zero, DestroyEvent plays the break sound and effect, spawns the
 * drop item chosen by m_iDropIdx and returns the object to the item pool. Objects that scroll past
 * z -3 are pooled without breaking.
 */
using UnityEngine;
using System.Collections;

public class BaseObject : BaseMonoBehaviour {
    /// <summary>
    /// Stays 0 until SetInfo, and Damage ignores hits while it is 0 or less.
    /// </summary>
    public float m_iHP = 0.0f;

    private Material m_Material;

    private float m_fFlashingDegree = 50.0f;

    private bool m_isDamaged = false;

    protected float m_IdleColorPower;

    private GameObject m_ShadowObject;

    public float m_fShadowScale = 2;

    public Vector3 m_vecForce = new Vector3();

    public string m_strCreateSound = "eff_box_drop";

    public string m_strDamageSound = "eff_box_shot";

    public string m_StrDestorySound = "eff_box_ex";

    public string m_strDamageEffect = "FX_react_dropbox";

    public string m_StrDestoryEffect = "Explo_dropbox";

    protected int m_iDropIdx;


	protected virtual void Start () {
        Renderer renderer = GetComponentInChildren<Renderer>();
        // Renderer.material gives this renderer its own material instance, so the rim flash does
        // not change other objects that share the material.
        m_Material = renderer.material;
        m_IdleColorPower = m_Material.GetFloat("_RimPower");
        m_isDamaged = false;
	}

    void OnEnable() { 
        rotation = Quaternion.identity;

        m_ShadowObject = SingletonObject<ObjectManager>.Instance.PopObject("Shadow");

        m_ShadowObject.SendMessage("SetParent", this.transform, SendMessageOptions.DontRequireReceiver);
        m_ShadowObject.SendMessage("SetScale", m_fShadowScale, SendMessageOptions.DontRequireReceiver);
    }

    void OnDisable(){
        m_isDamaged = false;
        StopAllCoroutines();
        // Restores the idle rim power in case StopAllCoroutines cut the flash off midway.
        if(m_Material)m_Material.SetFloat("_RimPower", m_IdleColorPower);

        if(m_ShadowObject){
            SingletonObject<ObjectManager>.Instance.Push(m_ShadowObject);
        }
    }

    public virtual void SetInfo(StageItemSpawnInfo info){
        m_iHP = info.HP;
        transform.localPosition = Vector3.right * info.SpawnPosX + Vector3.forward * info.Meter;
        SingletonObject<SoundManager>.Instance.PlayFX(m_strCreateSound);
    }

    void OnTriggerEnter(Collider other){
        if(other == null) return;
        if(other.gameObject.layer == LayerNumber.PBulletLayer){
            Damage(other.gameObject.GetComponent<Bullet>());            
        }
    }

    /// <summary>
    /// The hit effect appears only when the hit counted, but the bullet is hidden either way.
    /// </summary>
    private void Damage(Bullet b){
        if(b == null)return;
        if(Damage(b.Attack)){
            SingletonObject<EffectManager>.Instance.ShowEffect(m_strDamageEffect, b.Position);
        }
        
        b.HideBullet();
    }

    /// <summary>
    /// Returns false and does nothing once HP is already 0 or less, so an object being destroyed is
    /// not broken twice; otherwise returns true whether or not this hit destroyed it.
    /// </summary>
    public bool Damage(float attack){
        if(m_iHP <= 0) return false;

        m_iHP -= attack;
        rigidbody.AddForce(m_vecForce);
        SingletonObject<SoundManager>.Instance.PlayFX(m_strDamageSound);

        // Only one flash runs at a time; hits during a flash do not restart it.
        if(!m_isDamaged){
            StartCoroutine(DamageEffect());
        }

        DestroyEvent();
        return true;
    }

    protected virtual bool DestroyEvent(){
        if(m_iHP > 0)
        return false;
        
        SingletonObject<SoundManager>.Instance.PlayFX(m_StrDestorySound);
        
        SingletonObject<EffectManager>.Instance.ShowEffect(m_StrDestoryEffect, Position);
        ItemManager itemManager = SingletonObject<ItemManager>.Instance;
        itemManager.SpawnItem(Singleton<DataManager>.Instance.GetDropItem(m_iDropIdx), Position);
        itemManager.Push(this.gameObject);
        return true;
    }


    /// <summary>
    /// Flashes once: rim power falls at m_fFlashingDegree per second from the idle value until it
    /// is below 0, then rises until it is above idle, which ends the loop. With idle 2 and degree
    /// 50 this takes about 0.04 s down and 0.04 s up.
    /// </summary>
    IEnumerator DamageEffect(){
        m_isDamaged = true;

        bool isUP = false;
        int count = 0;
        float currentValue = m_IdleColorPower;

        float beforeTIme = Time.time;
        while(count < 1){
            yield return null;

            float dt = Time.time - beforeTIme;

            currentValue += (isUP? dt : -dt) * m_fFlashingDegree;
            m_Material.SetFloat("_RimPower", currentValue);
            if((isUP && currentValue > m_IdleColorPower) || (!isUP && currentValue < 0 )){
                if(isUP){
                    count ++;
                }
                isUP = !isUP;
            }
            // Moving the reference time forward by dt makes each step use only the time since the
            // previous frame.
            beforeTIme += dt;
        } 

        m_Material.SetFloat("_RimPower", m_IdleColorPower);
        m_isDamaged = false;

    }

	protected virtual void Update () {
        if(PositionZ <  -3.0f){
            SingletonObject<ItemManager>.Instance.Push(this.gameObject);
        }
	}
}
