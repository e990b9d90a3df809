/*
 * A vehicle pickup. On pickup, if the game panel's SubHPAppear returns true the item simply goes
 * back to the pool; otherwise it mounts the player, shows the booster and starts a firing loop
 * that never ends on its own. While mounted, LateUpdate pins the player to the ride point every
 * frame. ReleaseVeicle is passed to the panel as a callback; it stops the firing, returns the item
 * to the pool and dismounts the player.
 */
using System;
using System.Collections;
using UnityEngine;

public class Motorcycles : GetItem
{
	public Transform m_RideTran;

	public Transform m_FireTran;

	public GameObject m_Booster;

	[HideInInspector]
	public string m_strFireFXName;

	private PlayerVehicleStats m_info;

	private PlayerBehaviour player;

	private Vector3 m_vecTargetPos;

	private string m_strFireBulletName = "super_gun_Sophia";

	public PlayerVehicleStats GetInfo
	{
		get
		{
			return this.m_info;
		}
	}

	private void Awake()
	{
		this.m_info = Singleton<DataManager>.Instance.GetPlayerVehicleInfo(base.name);
		// The target starts Range units ahead; later only its X changes.
		this.m_vecTargetPos = Vector3.forward * this.GetInfo.VehicleWeapon.Range;
	}

	protected override void ActiveItemEffect()
	{
		base.ActiveItemEffect();
		GamePanel gamePanel = SingletonObject<UIManager>.Instance.GetPanel(UIKey.InGameUIKey_InGamePanel) as GamePanel;
		bool isActive = false;
		if (gamePanel)
		{
			isActive = gamePanel.SubHPAppear(base.name, StaticData.VechicleTime + SingletonObject<InGameManager>.Instance.AddBikeTIme, new Action(this.ReleaseVeicle), SubBarEventType.Motorcycles);
		}
		if (isActive)
		{
			SingletonObject<ItemManager>.Instance.Push(base.gameObject, true);
		}
		else
		{
			base.transform.parent = null;
			this.m_Booster.SetActive(true);
			this.player = SingletonObject<InGameManager>.Instance.Player;
			this.Position = this.player.Position;
			this.player.SetRide(this);
			// Started by name so that ReleaseVeicle can stop it by the same name.
			base.StartCoroutine("Fire");
		}
	}

	public void ReleaseVeicle()
	{
		base.StopCoroutine("Fire");
		SingletonObject<ItemManager>.Instance.Push(base.gameObject, true);
		// Placed under ItemManager after it goes back to the pool.
		base.transform.parent = SingletonObject<ItemManager>.Instance.transform;
		this.m_Booster.SetActive(false);
		this.player.ReleaseRide();
		this.player = null;
	}

	private void Update()
	{
	}

	private void LateUpdate()
	{
		// player is null when nobody is mounted.
		if (this.player == null)
		{
			return;
		}
		this.player.Position = this.m_RideTran.position;
		this.player.rotation = this.m_RideTran.rotation;
	}

	public void ForwardMove()
	{
		this.animator.Play("move_att");
	}

	public void LeftMove()
	{
		this.animator.Play("L_move");
	}

	public void RightMove()
	{
		this.animator.Play("R_move");
	}

	private IEnumerator Fire()
	{
		for (;;)
		{
			Vector3 firePos = this.m_FireTran.position;
			SingletonObject<EffectManager>.Instance.ShowEffect(this.m_strFireFXName, firePos, false, false);
			float interval = 1f - this.GetInfo.Accuracy * 0.01f;
			float randomValue = UnityEngine.Random.Range(-interval, interval);
			SingletonObject<SoundManager>.Instance.PlayFX(this.GetInfo.VehicleWeapon.ShotSound, null);
			// Moves the aim X to the bike's current X each shot, while Z stays at Range.
			this.m_vecTargetPos += Vector3.right * (this.PositionX - this.m_vecTargetPos.x);
			for (int i = 0; i < 2; i++)
			{
				GameObject go = SingletonObject<ObjectManager>.Instance.PopObject(this.m_strFireBulletName);
				if (go != null)
				{
					go.transform.position = firePos;
					Bullet b = go.GetComponent<Bullet>();
					// The second bullet is offset by addUpperPos; both bullets share the same
					// spread.
					b.FireSet(this.GetInfo.VehicleWeapon.Attack, 50f, this.m_vecTargetPos + Vector3.right * randomValue + i * StaticData.addUpperPos, 2f);
				}
			}
			yield return new WaitForSeconds(this.GetInfo.VehicleWeapon.CSSpeed);
		}
	}
}
