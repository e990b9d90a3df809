/*
 * Keeps a gray shadow flat under its parent at height 0.1. The shadow grows with the parent's
 * height and fades as the parent nears height 9. It returns itself to the pool when the parent is
 * missing or becomes inactive.
 */
using UnityEngine;

public class ShadowObject : BaseMonoBehaviour
{	
	Transform m_Parent;
	GameObject m_ParentObject;
	Quaternion m_BaseRotation;
	
	float m_fBaseScale;
 
	SpriteRenderer spRender;
	
	void Awake ()
	{
		m_BaseRotation = rotation;
		spRender = GetComponentInChildren<SpriteRenderer>();
	}
	
	public void SetParent (Transform _parent)
	{
		if (_parent == null)
		{
			SingletonObject<ObjectManager>.Instance.Push(gameObject, true);
			return;
		}
		
		m_Parent = _parent;
		m_ParentObject = _parent.gameObject;
	}
	
	void OnDisable ()
	{
		m_Parent = null;
		m_ParentObject = null;
	}
	
	public void SetScale(float scale)
	{
		m_fBaseScale = scale;
		localScale = Vector3.one * m_fBaseScale;
	}
	
	void LateUpdate ()
	{
		// Restores the rotation saved in Awake every frame.
		rotation = m_BaseRotation;
		
		Position = m_Parent.position;
		PositionY = 0.1f;
		
		// With base scale 1, a parent at height 4 gives scale 1.2.
		Vector3 scale = Vector3.one * (m_fBaseScale + m_Parent.position.y * 0.05f);
		localScale = scale;
		
		Color col = Color.gray;
		// Alpha is 0.5 at height 0, 0.25 at 4.5 and 0 at 9.
		col.a = Mathf.Min((Mathf.Abs (9f - m_Parent.position.y) / 9f), 1f) * 0.5f;
		
		spRender.color = col;
		
		if (!m_ParentObject.activeSelf)
			SingletonObject<ObjectManager>.Instance.Push(gameObject, true);
	}
}
