/*
 * Strike that reveals prebuilt shot objects one at a time above the field and deals damage during
 * and after the sequence. Each DamageProcess also clears enemy bullets. Because m_isProcessHide is
 * false, the object stays active until the coroutine pools it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HeavenGunnery : ActiveItemBase {

	public GameObject m_goShot;

    public int m_iShotCount = 1;
 
    private List<GameObject> m_ShotList;

    public float m_fShotInterval = 0.5f;

    public float m_fWaitTime = 1;

	public float m_fRange = 20.0f;

    public int m_iFirstDamageIdx = 1;

    public Vector3 m_vecAppearPos = Vector3.up * 20.0f + Vector3.forward * 60.0f;

	// Use this for initialization
	void Awake () {

		m_iDamage = 150;

        m_isProcessHide = false;

		m_ShotList = new List<GameObject>();

        for(int i = 0; i < m_iShotCount; i++){
			GameObject go = Utility.InstantiateObject<GameObject>(m_goShot);
            Utility.MoveChildObject(transform, go.transform, false);
            // Each shot is offset by a random direction scaled between 2 and m_fRange.
            go.transform.position += Random.insideUnitSphere * Random.Range(2.0f, m_fRange);
            go.SetActive(false);
            m_ShotList.Add(go);
        }
	}

    public override void Launch(){
        Position = SingletonObject<InGameManager>.Instance.Boss == null? m_vecAppearPos : m_vecBossPos;

        base.Launch();

        StartCoroutine(StartShot());
    }

    /// <summary>
    /// With three shots, index 1 and interval 0.5: shot 0 appears at 0 s, shot 1 at 0.5 s, damage
    /// and shot 2 at 1.0 s, final damage at 1.5 s. If the player dies the loop stops early, but the
    /// final damage still runs.
    /// </summary>
    IEnumerator StartShot(){
        InGameManager manager = SingletonObject<InGameManager>.Instance;

        for(int i = 0; i < m_ShotList.Count; i++){
            m_ShotList[i].SetActive(true);
            SingletonObject<SoundManager>.Instance.PlayFX("eff_ex_laser");

            if(!manager.Player.isAlive())break;

            yield return new WaitForSeconds(m_fShotInterval);

            if(i == m_iFirstDamageIdx){
                CameraShake.Instance.StartShake(0);
                DamageProcess();
            }
        }
        
        DamageProcess();

        yield return new WaitForSeconds(m_fWaitTime);

        CameraShake.Instance.StopShake();

        for(int i = 0; i < m_ShotList.Count; i++){
            m_ShotList[i].SetActive(false);
		}
        SingletonObject<ItemManager>.Instance.Push(this.gameObject);

    }

    void Update () {}


    protected override void DamageProcess(){
        base.DamageProcess();

        BulletProcess();
    }
}
