/*
 * Runs the pre-game screen. Awake creates one passive item entry under itemView for each item in
 * the item data. OnEnable and Start fill three equip slots from equipActiveItemList, and OnEnable
 * also refreshes the character and weapon views. Pressing a weapon slot opens the sub popup
 * through LobbyManager. The buy-success overrides refresh this screen's views around the base
 * cleanup.
 */
using UnityEngine;


/// <summary>
/// 로비 화면에서 EnterButton을 누르면 나오는 GameReady 화면.
/// </summary>
public class GameReady : BaseLobbyPanel
{	
	public CharSelView charView;
	public WeapSelView weaponView;

	public GameObject itemView;
	public GameObject itemPrefap;
	
	//무기 장착 슬롯
	public GameObject[] weaponItemBtn;
	
	public PopupSubItem popupSub;
	
	System.Collections.Generic.List<ItemReadyPassive> passiveItems;
			

	void OnEnable()
	{
		this.charView.UpdateInfo();
		
		this.weaponView.SetSprite();
		this.weaponView.UpdateInfo();
		this.UpdateItemSlot();
	}
	
	void Awake()
	{
		passiveItems = new System.Collections.Generic.List<ItemReadyPassive> ();

		System.Collections.Generic.Dictionary<int, ItemInfo> itemInfo = 
			Singleton<DataManager>.Instance.ItemInfoDicactionary;

		foreach(ItemInfo item in itemInfo.Values)
		{
			// Only items that are both of passive type and sold in the passive shop get an entry.
			if(!(item.type == ItemType.PassiveItem && item.ShopNum == ShopType.PassiveItem)){
				continue;
			}

			GameObject newItem = Utility.InstantiateObject<GameObject>(itemPrefap);
			Utility.MoveChildObject(itemView.transform, newItem.transform, true);
			
			ItemReadyPassive passiveItem = newItem.GetComponent<ItemReadyPassive>();
			passiveItem.SetItem(item);

			passiveItems.Add(passiveItem);
		}
	}
	
	void Start()
	{
		for(int i=0; i<weaponItemBtn.Length; ++i)
			UIEventListener.Get(weaponItemBtn[i]).onClick = PressWeaponItemBtn;
		
		
		UpdateItemSlot();
		
		Utility.ResourcesLoadALL<Sprite>("image");
	}
	
	void Update()
	{
	}
	
	#region 인터페이스
	public override void ShowPanel()
	{
		base.ShowPanel();
		this.charView.UpdateInfo();
	}
	
	public override void HidePanel()
	{
		base.HidePanel();
		
		this.charView.stopStat = false;
		this.weaponView.stopStat = false;
	}
	
	
	public override void SuccessBuyChar ()
	{
		// The views are refreshed before the base removes the UpdateBuy entry and updates the
		// lobby.
		this.weaponView.SetSprite();
		this.charView.UpdateInfo();
		
		base.SuccessBuyChar ();
	}
	
	public override void SuccessBuyWeapon ()
	{
		// Here the base cleanup runs first, and the weapon view is refreshed afterwards.
		base.SuccessBuyWeapon ();
		this.weaponView.UpdateInfo();
	}
	
	public override void UpdateWeapon ()
	{
		this.weaponView.SetSprite();
	}
	
	#endregion
		
	#region 무기 버튼
	private void PressWeaponItemBtn(GameObject go)
	{
		SingletonObject<LobbyManager>.Instance.ShowSubPopup();
		
		SingletonObject<SoundManager>.Instance.PlayFX("eff_w_equip_004", null);
	}
	#endregion
	
	public void UpdateItemSlot()
	{
		// There are always three slots, so weaponItemBtn needs at least three entries. Slots
		// beyond the equipped list get key 0.
		for(int i=0; i<3; ++i)
		{
			int key = 0;
			
			if(PlayerInfoManager.Instance.equipActiveItemList.Count > i)
				key = PlayerInfoManager.Instance.equipActiveItemList[i];
				
			weaponItemBtn[i].GetComponent<ReadyItemSlot>().SetItem(key);
		}
	}
}
