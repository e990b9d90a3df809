/*
 * Runs a scrolling stage floor on top of the pool manager. At Start it picks a stage index, plays
 * that stage's music and pools the ground, background and boss prefabs. Four ground tiles are kept
 * in a queue; as the ground parent moves back, the oldest tile is returned and a random one is
 * placed ahead. Boss mode stops that recycling and moves a boss map along with the ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : PoolManager<StageManager> 
{
	private const float GroundSize = 80;
	
	private const int m_GroundViewCount = 4;
	
	private int m_GroundLen = 0;
	private int m_iGroundIndex = 0;
	
	private Queue<GameObject> m_ActiveGroundQueue = null;
	
	private Transform m_MoveGroundParnet = null;
	
	//바닥에서의 보스 쪽수....
	private bool isPopBossMap;
	private Transform m_BossMapTran = null;
	
	protected override void Start()
	{
		base.Start();
		
		int nStageIndex;
		if(PlayerInfoManager.Instance.isTutorialComplete)
		{
			//튜토리얼을 벗어나
			nStageIndex = (SingletonObject<InGameManager>.Instance.Stage - 1) % StaticData.MaxStage + 1;
		}else
		{
			//튜토리얼 중이면 바닥이 튜토리얼 이어야 함
			nStageIndex = 1;
		}
		
		// Even stage indexes use music 2 and odd ones use music 1.
		SingletonObject<SoundManager>.Instance.PlayBGM("bgm_stage_"+(nStageIndex%2==0?"2":"1"));
		
		// Create Parent
		this.m_MoveGroundParnet = new GameObject("Ground").transform;
		this.m_MoveGroundParnet.parent = this.transform;
	
		// Create GroundRoad
		m_GroundLen = CreatePoolItems(string.Format (ResourcesPath.StageGroundPrefabPath, 
			nStageIndex), 
			m_GroundViewCount, this.m_MoveGroundParnet);
		
		// Pop new Objects
		for(int i=0;i<m_GroundViewCount;++i)
		{
			PopGround();
		}
		
		// Create BG Objects
		CreatePoolItems(string.Format (ResourcesPath.StageBGPrefabPath,
			nStageIndex),1);
		
		PopFarway();
		
		CreatePoolItem(string.Format (ResourcesPath.StageBossPrefabPath,nStageIndex));
	}
	
	private void PopGround()
	{
		// Random.Range with ints excludes the top value, so keys run from Ground1 to
		// Ground{m_GroundLen}.
		GameObject go = PopObject("Ground"+(Random.Range(0,m_GroundLen)+1));
		if(go==null) return;
		
		go.transform.localPosition = Vector3.forward * m_iGroundIndex * GroundSize;
		++m_iGroundIndex;
		
		if(m_ActiveGroundQueue == null)
			m_ActiveGroundQueue = new Queue<GameObject>();
		
		m_ActiveGroundQueue.Enqueue(go);
	}
	
	private void PushGround()
	{
		if(m_ActiveGroundQueue.Count==0)
			return;
			
		Push(m_ActiveGroundQueue.Dequeue(),false);
	}
	
	private void PopFarway()
	{
		PopObject("Faraway");
		PopObject("Bottom");
	}
	
	void Update () 
	{
		if(!isPopBossMap)
		{
			// After the first four tiles the index is 4, so the first swap happens once the parent
			// has moved past z = -80, and the new tile goes to local z = 320.
			if(-m_MoveGroundParnet.position.z > (m_iGroundIndex - m_GroundViewCount + 1) * GroundSize )
			{
				PushGround();
				PopGround();
				
			}
		}
	}
	
	private void LateUpdate( )
	{
		Vector3 move = Vector3.back * Time.deltaTime * m_ParentSpeed;
		m_MoveGroundParnet.position += move;
		if(m_BossMapTran!=null)
			m_BossMapTran.position += move;
	}
	
	public void AppearBoss()
	{
		isPopBossMap = true;
		
		GameObject go = PopObject ("Boss");
		
		if(go == null)
		{
			return;
		}
		
		m_BossMapTran = go.transform;
		
		// The last queued tile is the farthest ahead, so the boss map is placed one tile length
		// beyond it.
		m_BossMapTran.position = m_ActiveGroundQueue.ToArray()[m_ActiveGroundQueue.Count-1].transform.position + Vector3.forward * GroundSize;
	}
	
	public void DisapppearBoss()
	{
		isPopBossMap = false;
		
		if(m_BossMapTran==null)
		{
			return;
		}
		
		Push (m_BossMapTran.gameObject);
	}
}
