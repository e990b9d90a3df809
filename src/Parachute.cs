/*
 * Carries a rider down. Each frame the rider is held at the Z it had at boarding and takes the
 * rotation of an end transform, and the parachute sits above it. When the rider disappears or the
 * parachute lands, the object is returned to ObjectManager, and isPush keeps that from happening
 * twice.
 */
using UnityEngine;

public class Parachute : BaseMonoBehaviour
{
	public Transform m_ParachuteEndTrans;
	
	Transform	m_boardingTrans;
	GameObject	m_boardingObject;
	
	JAlignToCurve m_BoardingCueve;
	float m_fDownPosZ;
	
	bool isPush;
	bool isEnemy;
	
	void SetBoardingTrans (Transform _tran)
	{
		if (_tran == null)
			return;
		
		isPush = false;
		
		m_boardingTrans = _tran;
		m_boardingObject = _tran.gameObject;
		m_BoardingCueve = m_boardingObject.GetComponentInChildren<JAlignToCurve>();
		// The Z fixed here is the parachute's own Z at boarding time.
		m_fDownPosZ = PositionZ;
		
		isEnemy = (m_boardingObject.layer == LayerNumber.EnemyLayer);
	}
	
	void OnEnable ()
	{
		StopAllCoroutines();
	}
	
	void OnDisable ()
	{
		// Covers a parachute disabled before it lands; isPush prevents a second push.
		if (!isPush)
			PushObject();
		
		m_boardingTrans = null;
		m_boardingObject = null;
		
		isPush = false;
	}
	
	void Failling ()
	{
		animator.Play("idle");
		// The fall animation starts 0.1 seconds after idle.
		Invoke("falldownPlay", 0.1f);
	}
	
	void falldownPlay()
	{
		animator.Play("falldown");
	}
	
	void Landing ()
	{
		animator.Play("landing");
		
		// Clearing the rider stops the following; the object is pushed when the landing ends.
		m_boardingTrans = null;
		
		StartCoroutine(Utility.AnimationEndCheckIEnumerator(animator, "landing", PushObject, 1));
	}
	
	void PushObject ()
	{
		isPush = true;
		
		StopAllCoroutines();
		SingletonObject<ObjectManager>.Instance.Push(gameObject, true);
	}
	
	void LateUpdate ()
	{
		if (m_boardingTrans && m_boardingObject.activeInHierarchy) {
			// Shifting by the Z difference pins the rider's Z to m_fDownPosZ and leaves X and Y
			// alone.
			m_boardingTrans.position -= Vector3.forward * (m_boardingTrans.position.z - m_fDownPosZ);
			m_boardingTrans.localRotation = m_ParachuteEndTrans.localRotation;
			
			Vector3 pos = m_BoardingCueve.transform.localPosition;
			if (isEnemy) {
				// For enemies the curve offset's X is mirrored and widened by 1.3.
				pos.x *= -1.3f;
			}
			Position = m_boardingTrans.position + pos + Vector3.up;
			
		}else if (m_boardingTrans || !m_boardingObject) {
			// A landed parachute keeps its rider's object until its landing animation ends.
			PushObject();
		}
	}
}
