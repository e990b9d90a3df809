/*
 * Loads UI panel prefabs from Resources, instantiates them hidden under the parent of the scene's
 * UICamera, and stores them by name. The dictionary is built lazily on first access from the
 * Common panels plus either the InGame or the Lobby set, chosen by whether the loaded scene is
 * named Game. OpenPanel and GetPanel turn a UIKey into a name by dropping its prefix, then look
 * that name up. Clear destroys every panel except the loading panel and drops the dictionary, so
 * the next access rebuilds it.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Manager UIPanel
/// </summary>

public class UIManager : SingletonObject<UIManager> {

	#region Member Variable

	/// <summary>
	/// Maps panel name to panel; null means not built yet.
	/// </summary>
	private Dictionary<string, BasePanel> m_UIPanelDictionary = null;

	#endregion

	#region Constructor

	public UIManager() {

	}

	#endregion

	#region  Member Property

	private Dictionary<string, BasePanel> UIPanelDictionary { 

		get {

			// Builds on first use, or again after Clear.
			if(null == m_UIPanelDictionary) {

				SetData();
			}

			return m_UIPanelDictionary;
		}
	}

	#endregion

	#region Callback Method

	void Start() {

		

	}

	#endregion

	/// <summary>
	/// Sets the data.
	/// </summary>
	public void SetData() {

		UICamera cam = FindObjectOfType<UICamera>();

		// Common panels go in first; a scene panel with the same name would make Dictionary.Add
		// throw.
		SetDictionary(string.Format(ResourcesPath.UIPanelPath, "Common"), ref m_UIPanelDictionary, cam.transform.parent);

		string path = string.Format(ResourcesPath.UIPanelPath, 
		                            (Application.loadedLevelName.CompareTo("Game") == 0 ? "InGame" : "Lobby"));

		SetDictionary(path, ref m_UIPanelDictionary, cam.transform.parent);
	}

	/// <summary>
	/// Sets the dictionary.
	/// </summary>
    /// <param name="path">Path.</param>
	/// <param name="dic">Dicionary.</param>
	/// <param name="parent">Parent transform.</param>
	private void SetDictionary<T>(string path, ref Dictionary<string, T> dic, Transform parent) where T : UnityEngine.Object {
		
		UnityEngine.Object[] objects = Utility.ResourcesLoadALL(path);

        // Created only when the caller passes null, so a second call appends to the same
        // dictionary.
        if(null == dic) {
			
			dic = new Dictionary<string, T>();
		}

		// Tutorial 미 완료시 튜토리얼 예외처리
		bool completeTutorial = PlayerInfoManager.Instance.isTutorialComplete;

		for(int i = 0; i < objects.Length; ++i) {

			// Tutorial panels are loaded only while the tutorial is incomplete.
			if(completeTutorial && objects[i].name.Contains("TutorialPanel"))
				continue;

			var panelObject = Instantiate(objects[i]) as GameObject;
			
			panelObject.SetActive(false);
			
			Utility.MoveChildObject(parent, panelObject.transform, true);
			
			Utility.RemoveCloneByName(panelObject);
			
			// Stored directly when T is GameObject; otherwise the T component is stored instead.
			if(typeof(T) == typeof(GameObject)) {
				
				dic.Add(panelObject.name, panelObject as T);
			}
			else {
				
				T com = panelObject.GetComponent(typeof(T)) as T;
				
				// Instances without a T component are destroyed rather than stored.
				if(com == null) {
					
					Destroy(panelObject);
				}
				else {
					
					dic.Add(panelObject.name, com);
				}
			}
		}

		SystemManager.GarbageClear(true);
	}

	/// <summary>
	/// Opens the panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="_key">Key.</param>
	public BasePanel OpenPanel(UIKey _key, System.Action action = null) {

		// For example, InGameUIKey_PausePanel becomes PausePanel.
		return OpenPanel(_key.ToString().Substring(_key.ToString().IndexOf('_') + 1), action);
	}

    /// <summary>
	/// Opens the panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="panelName">Panel name.</param>
    public BasePanel OpenPanel(string panelName, System.Action action = null) {

        BasePanel com = GetValue<BasePanel>(panelName, UIPanelDictionary);
		
		// An unknown name returns null and shows nothing.
		if(com) {

            com.ShowPanel(action);

            return com;
		}
		
		return null;
	}

	/// <summary>
	/// Gets the panel.
	/// </summary>
	/// <returns>The panel.</returns>
	/// <param name="_key">Key.</param>
	public BasePanel GetPanel(UIKey _key) {
		
		return GetValue<BasePanel>(_key.ToString().Substring(_key.ToString().IndexOf('_') + 1), UIPanelDictionary);
	}

    /// <summary>
	/// Gets the panel.
	/// </summary>
	/// <returns>The panel.</returns>
    /// <param name="panelName">Panel name.</param>
    public BasePanel GetPanel(string panelName) {

        return GetValue<BasePanel>(panelName, UIPanelDictionary);
    }

    /// <summary>
	/// Gets the value from dic.
	/// </summary>
	/// <returns>The value.</returns>
	/// <param name="panelName">Panel name.</param>
	/// <param name="dic">Dicionary.</param>
	private T GetValue<T>(string panelName, Dictionary<string, T> dic) where T : UnityEngine.Object {
		
		// A null or empty name, or a missing or empty dictionary, returns null instead of
		// throwing.
		if(string.IsNullOrEmpty(panelName) || panelName.Length < 1) {
			
			return (T)(object)null;
		}
		
		if(null == dic || dic.Count == 0 || false == dic.ContainsKey(panelName)) {
			
			return (T)(object)null;
		}
		
		return dic[panelName];
	}

	#region Update

	void Update() {
		

	}

	#endregion

    public void Clear() {

        if(null != m_UIPanelDictionary) {

            foreach(BasePanel bp in m_UIPanelDictionary.Values) {

				// The loading panel object is kept alive, but its entry is still removed by the
				// Clear call below.
				if(null != bp && bp.name.Contains("LoadingPanel") == false) {

	                Destroy(bp.gameObject);
				}
            }

            m_UIPanelDictionary.Clear();

            // Setting this to null makes the next UIPanelDictionary access reload from Resources.
            m_UIPanelDictionary = null;
        }

		StopAllCoroutines();
    }
}
