/*
 * Base for launched active items. Launch activates the object. DamageProcess may return it to the
 * item pool, shows EffectName at its position, applies m_iDamage to every enemy and field item
 * through the managers' callbacks, then calls Saveshot. BulletProcess returns enemy-layer bullets
 * to the object pool. Subclasses override the per-target hooks to add range checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveItemBase : BaseMonoBehaviour {
    protected int m_iDamage;

    /// <summary>
    /// Subclasses use this vector in place of their usual throw velocity, position or target while
    /// the in-game manager reports a boss.
    /// </summary>
    public Vector3 m_vecBossPos = Vector3.forward * 30.0f;

    protected string EffectName;

    /// <summary>
    /// While true, DamageProcess pools the item at once; items that keep running after dealing
    /// damage clear it.
    /// </summary>
    protected bool m_isProcessHide = true;
    
    public virtual void Launch(){
        gameObject.SetActive(true);
    }

    protected virtual void DamageProcess(){
        if(m_isProcessHide)SingletonObject<ItemManager>.Instance.Push(gameObject, false);
        SingletonObject<EffectManager>.Instance.ShowEffect(EffectName, Position);
        SingletonObject<EnemyManager>.Instance.AllEnemyEvent(TargetDamageProcess);
        SingletonObject<ItemManager>.Instance.AllItemEvent(ItemDamageProcess);
        SingletonObject<InGameManager>.Instance.Saveshot();
    }

    /// <summary>
    /// The damage argument is ignored; every hit deals m_iDamage.
    /// </summary>
    protected virtual void TargetDamageProcess(GameObject go, float damage){
        EnemyBaseBehaviour behaviour = go.GetComponentInChildren<EnemyBaseBehaviour>();
            if(behaviour){
                behaviour.Damage(m_iDamage);
            }
    }

    protected virtual void ItemDamageProcess(GameObject go){
        BaseObject behaviour = go.GetComponentInChildren<BaseObject>();
        if(behaviour){
            behaviour.Damage(m_iDamage);
        }
    }


    protected void BulletProcess(){
        List<GameObject> bullets = SingletonObject<ObjectManager>.Instance.ActiveObjects;

        // Walked from the end, because pushing a bullet removes it from the active list.
        for(int i = bullets.Count - 1; i >= 0; i--){
            GameObject go = bullets[i];
            if(go.layer == LayerNumber.EBulletLayer){
                TargetBulletProcess(go);
            }
        }
    }

    protected virtual void TargetBulletProcess(GameObject go){
        if(go)SingletonObject<ObjectManager>.Instance.Push(go);
    }
   
}
