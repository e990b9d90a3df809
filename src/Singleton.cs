/*
 * Two lazy singletons: a plain class created on first access, and a component found in the scene
 * or added to a new GameObject, then kept across scene loads.
 */
using UnityEngine;

public class Singleton<T> where T : class, new()
{
	static T m_instance;
	public static T Instance
	{
		get
		{ 
			if(m_instance == null)
			{
				m_instance = new T();
			}
			return m_instance;
		}
	}
}

public class SingletonObject<T> : BaseMonoBehaviour where T : BaseMonoBehaviour
{
	static T m_instance;
	public static T Instance
	{
		get 
		{
			if(m_instance == null)
			{
				// Scene lookup comes first, so a component already placed in the scene is reused
				// instead of a new one being made.
				m_instance = GameObject.FindObjectOfType<T>();
				if(m_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					m_instance = go.AddComponent<T>();
				}
			}
			return m_instance;
		}
	}

	protected virtual void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void Create()
	{}
}
