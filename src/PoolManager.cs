/*
 * Keeps stacks of inactive GameObject copies for each prefab name, so objects are reused instead
 * of created at runtime. A create call loads prefabs from Resources and fills the stacks.
 * PopObject takes an inactive copy, activates it and records it in ActiveObjects, and Push
 * deactivates it and puts it back. A create call has to come before PopObject or Push, because the
 * stack dictionary is only built there. The game's start action sets the movement speed and map
 * end clears it, and LateUpdate moves the manager backward by that speed each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager<T> : SingletonObject<T> where T : PoolManager<T>
{
	protected Dictionary<string, Stack<GameObject>> m_PoolStack;
	protected List<GameObject> m_AcctiveObjects;
	public List<GameObject> ActiveObjects
	{
		get 
		{
			if(this.m_AcctiveObjects==null)
			{
				m_AcctiveObjects = new List<GameObject>();
			}

			return this.m_AcctiveObjects;
		}
	}
	
	protected float m_ParentSpeed = 0;
	
	/// <summary>
	/// Monobehaviour
	/// </summary>
	protected override void Awake( )
	{
		// The manager gets a kinematic rigidbody with no gravity, so physics does not move it.
		gameObject.AddComponent<Rigidbody>().useGravity = false;
		rigidbody.isKinematic = true;
		
		SingletonObject<InGameManager>.Instance.StartAction += PoolStart;
		SingletonObject<InGameManager>.Instance.MapEndAction += MapEnd;
		
	}
	
	protected virtual void Start()
	{
	
	}
	protected virtual void PoolStart()
	{
		m_ParentSpeed = StaticData.MapMoveSpeed;
	}
	
	protected virtual void MapEnd()
	{
		m_ParentSpeed = 0;
	}
	/// <summary>
	/// Create Pool Items
	/// </summary>
	/// <param name="path">full path</param>
	/// <param name="count"></param>
	/// <param name="parent"></param>
	protected int CreatePoolItems(string path, int count = 1, Transform parent = null, string containName = null)
	{
		// check path
		if(string.IsNullOrEmpty(path)||path.Length<1)
		{
			Debug.LogError("Path is Null or Empty");
			return 0;
		}
		// Makes sure the dictionary exists and uses this transform as the parent when none is
		// given.
		parent = CreateSet(parent);
		Object[] prefabs = Utility.ResourcesLoadALL(path);
		if(count < 1 || prefabs.Length<1)
		{
			Debug.LogWarning(string.Format ("{0} : Create Count is Less than 1",path));
			return 0;
		}
		// The returned count is the number of prefabs loaded, including any skipped by
		// containName; with 3 prefabs and count 4, 12 copies are made.
		int cnt = prefabs.Length;
		for(int i =0;i<cnt;++i)
		{
			Object prefab = prefabs[i];
			if(containName!=null && !prefab.name.Contains(containName))
				continue;
			
			AddPoolItems(count, parent, prefab);
		}
		
		return cnt;
	}
	
	protected void CreatePoolItem(string path, int count = 1, Transform parent = null)
	{
		// check path
		if(string.IsNullOrEmpty(path)||path.Length<1)
		{
			Debug.LogError("Path is Null or Empty");
			return;
		}
		
		parent = CreateSet(parent);
		
		if(count < 1)
		{
			Debug.LogError(string.Format ("{0} : Create Count is Less than 1",path));
			return;
		}
		
		Object prefab = Utility.ResourcesLoad(path);
		if(prefab==null)
		{
			Debug.LogWarning(string.Format ("{0} : Find Not File",path));
			return;
		}
		AddPoolItems(count, parent, prefab);
	}
	
	private Transform CreateSet(Transform parent)
	{
		if(m_PoolStack==null)
		{
			m_PoolStack = new Dictionary<string, Stack<GameObject>>();
		}
		
		
		if(parent==null)
		{
			parent = this.transform;
		}
		
		return parent;
	}
	
	private void AddPoolItems(int count, Transform parent, Object prefab)
	{
		// Stacks are keyed by prefab name, so a later load of the same name adds to the existing
		// stack.
		if(!m_PoolStack.ContainsKey(prefab.name)) 
			m_PoolStack.Add(prefab.name, new Stack<GameObject>());
			
		for(int i=0;i<count;++i)
		{
			m_PoolStack[prefab.name].Push(CreateObjects(prefab, parent));
		}
	}
	
	private GameObject CreateObjects(Object prefab, Transform parent)
	{
		GameObject instance = Utility.InstantiateObject<GameObject>(prefab);
		instance.transform.parent = parent;
		// New copies start inactive so they wait in the pool unseen.
		instance.SetActive(false);
		return instance;
	}
	
	public GameObject PopObject(string key)
	{
		if(string.IsNullOrEmpty(key) || !m_PoolStack.ContainsKey(key))
			return null;
		
		Stack<GameObject> st = m_PoolStack[key];
		if(st.Count==0)
			return null;
			
		try
		{
			GameObject popped = BasePopObject(st);
			popped.SetActive(true);
			ActiveObjects.Add(popped);
			return popped;
		}
		catch(System.Exception e)
		{
			Debug.Log(m_PoolStack.Count);
			Debug.Log(key);
			Debug.Log(e);
			return null;
		}
		
	}
	
	private GameObject BasePopObject(Stack<GameObject> stack)
	{
		// Copies that are still active are recorded in ActiveObjects and skipped. If the stack
		// runs out, Pop throws, and PopObject's catch logs it and returns null.
		GameObject popped = stack.Pop();
		if(popped.activeInHierarchy)
		{
			ActiveObjects.Add(popped);
			return BasePopObject(stack);
		}
		return popped;
	}
	
	public virtual void Push(GameObject go, bool isBase = true)
	{
		if(go == null)
			return;
		
		string key = go.name;
		// The object's name picks its stack, so only objects named like a pool key come back; all
		// others are left as they are.
		if(string.IsNullOrEmpty(key) || !m_PoolStack.ContainsKey(key))
			return;
		
		go.SetActive(false);
		// When isBase is false, the velocity and local position are left untouched.
		if(isBase)
		{
			if(go.GetComponent<Rigidbody>()!=null && !go.GetComponent<Rigidbody>().isKinematic)
				go.GetComponent<Rigidbody>().velocity = Vector3.zero;
				
			Transform tr = go.transform;
			tr.localPosition = Vector3.zero;
		}	
		
		ActiveObjects.Remove(go);
		m_PoolStack[key].Push(go);
	}
	
	/// <summary>
	/// GameObject에올려진 Monobehaviour Object
	/// </summary>
	public virtual void Clear()
	{
		if(m_PoolStack != null)
		{
			foreach(var key in m_PoolStack.Keys)
			{
				// Only objects sitting in the stacks are destroyed here; the manager's own
				// GameObject is destroyed last, which ends the pool.
				while(m_PoolStack[key].Count != 0)
				{
					Destroy(m_PoolStack[key].Pop());
				}
					
				m_PoolStack[key].Clear();
			}
			
			m_PoolStack.Clear();
			m_PoolStack = null;
		}	
		Destroy(this.gameObject);
	}
	
	protected virtual void LateUpdate( )
	{
		this.Position += Vector3.back * Time.deltaTime * m_ParentSpeed;
	}
}
