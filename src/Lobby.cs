/*
 * Builds the lobby ranking once in Start. It takes a copy of RankManager's list, adds the player,
 * sorts, numbers each entry from 1, and creates a RankTable row for each entry under rankView. The
 * player's own row is then filled from the same rank. Enabling or showing the panel refreshes the
 * character view.
 */
using UnityEngine;

public class Lobby : BaseLobbyPanel 
{
	public RankTable m_MyRank;
	public GameObject rankView;
	
	public GameObject rankTablePrefap;
	
	public CharSelView view;
	
	UIButton bt;
	
	void Start () 
	{
		Debug.Log("*****Lobby Start() start*****");
		
		// Copying the list means adding the player does not change RankManager's list.
		System.Collections.Generic.List<UserInfo> rankList =
			new System.Collections.Generic.List<UserInfo>(
				Singleton<RankManager>.Instance.AllRankList);
		
		
		rankList.Add(PlayerInfoManager.Instance); //내 정보 추가.
		Singleton<RankManager>.Instance.Sort(ref rankList);
		
		for(int i = 0; i < rankList.Count; ++i)
		{
			GameObject rankTableObj = 
				Utility.InstantiateObject<GameObject>(rankTablePrefap);
			Utility.MoveChildObject(rankView.transform, rankTableObj.transform, true);
			
			// Rank is written onto the shared UserInfo objects, the player included, so m_MyRank
			// below sees the same number.
			rankList[i].Rank = i + 1;
			rankTableObj.GetComponent<RankTable>().SetTable(rankList[i]);
		}

		// Asks the grid to lay out the new rows again.
		rankView.GetComponent<UIGrid>().repositionNow = true;
		
		m_MyRank.SetTable (PlayerInfoManager.Instance);
		Debug.Log("*****Lobby Start() end*****");
	}
	
	void Update () 
	{
	}
	
	void OnEnable()
	{
		view.UpdateInfo();
	}
	
	#region 인터페이스
	public override void ShowPanel()
	{
		base.ShowPanel();
		view.UpdateInfo();
	}
	
	public override void HidePanel()
	{
		base.HidePanel();
		view.stopStat = false;
	}
	
	
	public override void SuccessBuyChar ()
	{
		view.UpdateInfo();
		base.SuccessBuyChar ();
	}
	#endregion
}
