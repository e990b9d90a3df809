/*
 * Pools effect objects and places them in the world. Common effects are preloaded on Awake, and
 * optional and fire effects are preloaded on request. ShowEffect pops one from the pool and either
 * parents it under a drifting container or makes it follow the player.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : PoolManager<EffectManager> {

	private Transform m_MoveParent;
	protected override void Awake()
	{
		base.Awake();
		// The move parent must exist before ShowEffect runs with isMoveParent, since shown effects
		// are reparented under it.
		m_MoveParent = NGUITools.AddChild(gameObject).transform;
		m_MoveParent.name = "Move_Parent";
		CreatePoolItems(ResourcesPath.CommonEffectPath, 10);
	}

	public void CreateOptionalEffect(string name, int count = 1)
	{
		CreatePoolItem(string.Format(ResourcesPath.OptionalEffectPath, name), count);
	}

	public void CreateFireEffect(string name, int count = 20)
	{
		if (m_PoolStack == null)
		{
			m_PoolStack = new Dictionary<string, Stack<GameObject>>();
		}
		// Returns early when the pool already holds a stack under this exact name, so repeat calls
		// add nothing.
		if (m_PoolStack.ContainsKey(name))
			return;
		CreatePoolItem(string.Format(ResourcesPath.FireEffectPath, name), count);
	}

	public GameObject ShowEffect(string name, Vector3 pos, bool isMoveParent = true, bool isFolloew = false)
	{

		GameObject go = PopObject(name);
		if (go == null) return null;
		go.transform.position = pos;
		if (isMoveParent)
		{
			go.transform.parent = m_MoveParent;
		}
		else if(isFolloew)
		{
			EffectEndCheck fire = go.GetComponentInChildren<EffectEndCheck>();
			if(fire)
			{
				fire.SetFolloew(SingletonObject<InGameManager>.Instance.Player.transform);
			}
		}
		return go;
	}

	protected override void LateUpdate()
	{
		// Shifts the shared parent, and every effect shown with isMoveParent, backward along Z by
		// m_ParentSpeed units per second; e.g. speed 10 at 60 fps moves about 0.17 units a frame.
		m_MoveParent.position += Vector3.back * Time.deltaTime * m_ParentSpeed;
	}
}
