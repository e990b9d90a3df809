/*
 * Loads scenes behind a loading panel and holds the vibration setting read from PlayerPrefs.
 * LoadScene starts a coroutine that waits a second and then loads. Update notices when loading has
 * ended and calls LoadComplete, which resets the UI, runs the callback once and forces a cleanup.
 */
using UnityEngine;
using System.Collections;

public class SystemManager : SingletonObject<SystemManager>
{
	private System.Action m_LoadingEndAction;
	
	private bool m_lsLoadStart = false;
	
	private bool m_isVibration = true;
	public bool isVibration
	{
		get{
			return m_isVibration;
		}
	}
	
	protected override void Awake()
	{
		base.Awake();
		// A stored value of 1, or no stored value, means vibration is on.
		m_isVibration = PlayerPrefs.GetFloat("Vibration",1)==1;
	}

	public static void GarbageClear(bool isRemoveAsset = true)
	{
		if(isRemoveAsset)
			Resources.UnloadUnusedAssets();
		
		// Forces a full collection of all generations, after optionally unloading unreferenced
		// assets.
		System.GC.Collect(2, System.GCCollectionMode.Forced);
	}


	public void LoadScene(string name, System.Action action = null )
	{
		// Open Scnen
		SingletonObject<UIManager>.Instance.OpenPanel(UIKey.CommonUIKey_LoadingPanel);
		Time.timeScale = 1;
		StartCoroutine(WaitLoadingScene(name,action));
	}
	
	private IEnumerator WaitLoadingScene(string name, System.Action action)
	{
		// waitting load complete
		yield return new WaitForSeconds(1);
		
		Application.LoadLevel(name);
		m_lsLoadStart = true;
		m_LoadingEndAction = action;
	}
	
	
	private void Update()
	{
		if(!Application.isLoadingLevel && m_lsLoadStart)
		{
			LoadComplete();
		}
	}
	
	private void LoadComplete()
	{
		SingletonObject<UIManager>.Instance.Clear();
		m_lsLoadStart = false;
		if(m_LoadingEndAction!=null)
		{
			m_LoadingEndAction();
		}
		// The callback is cleared so it runs at most once per load.
		m_LoadingEndAction = null;
		
		//GC 한번 가볍게 체크..
		GarbageClear();
	}
	
	public void Vibration()
	{
		if(m_isVibration)
			Handheld.Vibrate();
	}
	
	public void SetVibration(bool isVibration)
	{
		m_isVibration = isVibration;
	}
}
