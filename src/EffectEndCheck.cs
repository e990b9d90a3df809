/*
 * Returns a pooled effect to the effect manager once its particle system and children are no
 * longer alive or it scrolls behind z -5. While following a transform, it moves the effect's root
 * to that transform's position.
 */
using UnityEngine;

public class EffectEndCheck : BaseMonoBehaviour {
    private ParticleSystem particleSystem;

    private GameObject m_ParentObject;

    private Transform m_ParentTran;

    private Transform m_FollowTran;

    void Start() {
        particleSystem = GetComponent<ParticleSystem>();
        m_ParentObject = GetParent(transform);
        m_ParentTran = m_ParentObject.transform;
    }

    /// <summary>
    /// Climbs the parents to find an ancestor named like this object, which is taken as the
    /// effect's root. Reaching the top, or a parent whose name contains manager, makes this object
    /// the root.
    /// </summary>
    GameObject GetParent(Transform tran){
        Transform parent = tran.parent;
        if(parent == null || parent.name.Contains("manager")) return gameObject;

        if(parent.name.CompareTo(name) == 0) return parent.gameObject;

        return GetParent(parent);
     }


    void OnDisable(){
        // Cleared so a reused effect does not follow its previous target.
        m_FollowTran = null;
    }

    public void SetFolloew(Transform tran){
        m_FollowTran = tran;
    }

    void LateUpdate () {

        if(m_FollowTran){
            m_ParentTran.position = m_FollowTran.position;
        }

        if(!particleSystem.IsAlive(true) || PositionZ < -5.0f)
        SingletonObject<EffectManager>.Instance.Push(m_ParentObject);
    }
}
