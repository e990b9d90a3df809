/*
 * Builds a ranking list from a JSON array of users and sorts such lists by weekly score.
 */
using UnityEngine; 
using System.Collections.Generic;
using SimpleJSON;

public class RankManager : Singleton<RankManager>
{ 
	
	public List<UserInfo> AllRankList;
	
	
	public RankManager()
	{
		
	}
	
	public void Init(JSONNode parentNode)
	{
		AllRankList = new List<UserInfo>();
		PlayerInfoManager PlayInfo = PlayerInfoManager.Instance;
		
		for(int i=0; i<parentNode.Count; ++i)
		{
			try
			{
				JSONNode user = parentNode[i];
				// The current player and anyone with a zero weekly score are left out. A malformed
				// entry is logged and skipped without stopping the loop.
				if(user["userIdx"].AsInt == PlayInfo.UserIdx || user["weekScore"].AsInt == 0)
				{
					continue;
				}
				
				AllRankList.Add(new UserInfo(user));
			}
			catch(System.Exception e)
			{
				Debug.Log(string.Format("Get Rank Error : {0}", e));
			}
		}
	}
	
	public void Sort(ref List<UserInfo> list)
	{
		list.Sort(
			delegate(UserInfo a, UserInfo b)
			{
				bool isNullA = a == null;
				bool isNullB = b == null;

				if( isNullA && isNullB ) { return 0; }
				if( isNullB ) { return -1; }
				if( isNullA ) { return 1; }
				// Highest WeekScore comes first, and null entries are moved to the end.
				return b.WeekScore.CompareTo(a.WeekScore);
			}
		);
	}
	
}
