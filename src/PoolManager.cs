using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Generic pool base: one stack of inactive instances per prefab name, plus a list of handed-out
/// objects; the pool root itself drifts backward each frame while the map runs.
/// </summary>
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
		// A kinematic rigidbody without gravity lets the moving pool root carry colliders of its
		// children without physics pushing it.
		gameObject.AddComponent<Rigidbody>().useGravity = false;
		rigidbody.isKinematic = true;
		
		// Speed is only set between StartAction and MapEndAction; before the map starts the pool
		// stays still.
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
		// CreateSet must run before AddPoolItems, since it creates the dictionary that
		// AddPoolItems writes into.
		parent = CreateSet(parent);
		Object[] obs = Utility.ResourcesLoadALL(path);
		if(count < 1 || obs.Length<1)
		{
			Debug.LogWarning(string.Format ("{0} : Create Count is Less than 1",path));
			return 0;
		}
		int cnt = obs.Length;
		for(int i =0;i<cnt;++i)
		{
			Object ob = obs[i];
			// Resources skipped by containName still count in the returned total.
			if(containName!=null && !ob.name.Contains(containName))
				continue;
			
			AddPoolItems(count, parent, ob);
		}
		
		obs = null;
		// Returns the number of loaded resources, not instances; with count 4 and 3 prefabs it
		// returns 3, which callers use as a variant count.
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
		
		Object ob = Utility.ResourcesLoad(path);
		if(ob==null)
		{
			Debug.LogWarning(string.Format ("{0} : Find Not File",path));
			return;
		}
		AddPoolItems(count, parent, ob);
		ob = null;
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
	
	private void AddPoolItems(int count, Transform parent, Object ob)
	{
		if(!m_PoolStack.ContainsKey(ob.name)) 
			m_PoolStack.Add(ob.name, new Stack<GameObject>());
			
		for(int i=0;i<count;++i)
		{
			// Keys are the prefab name, so Push only takes back objects whose name matches one;
			// renaming an instance makes Push ignore it.
			m_PoolStack[ob.name].Push(CreateObjects(ob, parent));
		}
	}
	
	private GameObject CreateObjects(Object ob, Transform parent)
	{
		GameObject obj = Utility.InstantiateObject<GameObject>(ob);
		obj.transform.parent = parent;
		obj.SetActive(false);
		return obj;
	}
	
	public GameObject PopObject(string key)
	{
		// Throws if no item was ever created, since the dictionary is only built by CreateSet.
		if(string.IsNullOrEmpty(key) || !m_PoolStack.ContainsKey(key))
			return null;
		
		Stack<GameObject> st = m_PoolStack[key];
		if(st.Count==0)
			return null;
			
		try
		{
			GameObject ob = BasePopObject(st);
			ob.SetActive(true);
			ActiveObjects.Add(ob);
			return ob;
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
		// Objects still active in the hierarchy are skipped and tracked as active; if every one is
		// active the stack empties and Pop throws, which the caller catches and returns null.
		GameObject temp = stack.Pop();
		if(temp.activeInHierarchy)
		{
			ActiveObjects.Add(temp);
			return BasePopObject(stack);
		}
		return temp;
	}
	
	public virtual void Push(GameObject go, bool isBase = true)
	{
		if(go == null)
			return;
		
		string key = go.name;
		if(string.IsNullOrEmpty(key) || !m_PoolStack.ContainsKey(key))
			return;
		
		go.SetActive(false);
		// isBase false keeps the local position, so a pushed ground tile stays where it was until
		// popped again.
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
			foreach(var v in m_PoolStack.Keys)
			{
				while(m_PoolStack[v].Count != 0)
				{
					Destroy(m_PoolStack[v].Pop());
				}
					
				m_PoolStack[v].Clear();
			}
			
			m_PoolStack.Clear();
			m_PoolStack = null;
		}	
		// Destroying the pool root also destroys every handed-out child instance still parented
		// under it.
		Destroy(this.gameObject);
	}
	
	protected virtual void LateUpdate( )
	{
		this.Position += Vector3.back * Time.deltaTime * m_ParentSpeed;
	}
}
