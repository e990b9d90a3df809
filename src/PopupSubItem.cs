/*
 * Lobby sub-panel listing active items and three equipped-item slots. Start builds one
 * ItemReadyActive entry for each ItemInfo that is an active item sold in the active-item shop. It
 * then wires the slot and close buttons and fills the slots. Pressing a slot unequips its item
 * through PlayerInfoManager and refreshes the lobby slots and every list entry. ShowPanel refills
 * the slots on each open.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupSubItem : BaseLobbyPanel {
    public GameObject[] weaponBtn;
    public GameObject closeBtn;
    public UISprite[] equipWeaponImage;
    public GameObject weaponView;
    public GameObject weaponPrefap;

    public bool isOpen;

    /// <summary>
    /// Holds the entries created in Start, so a slot press can refresh each one.
    /// </summary>
    private List<ItemReadyActive> activeItems;

    void Awake()
    {
        activeItems = new List<ItemReadyActive>();
    }

    // Use this for initialization
    void Start() {

		Debug.Log ("*****PopupSubItem Start() start*****");

        Dictionary<int, ItemInfo> dicItemInfo = Singleton<DataManager>.Instance.ItemInfoDicactionary;

        foreach (var data in dicItemInfo.Values)
        {
            // An entry is built only when both the item type and the shop are ActiveItem.
            if (data.type != ItemType.ActiveItem || data.ShopNum != ShopType.ActiveItem)
            {
                continue;
            }
            GameObject itemPiece = Utility.InstantiateObject<GameObject>(weaponPrefap);
            Utility.MoveChildObject(weaponView.transform, itemPiece.transform);

            ItemReadyActive itemComponent = itemPiece.GetComponent<ItemReadyActive>();

            itemComponent.SetItem(data);
            activeItems.Add(itemComponent);
        }

        for (int i = 0; i < 3; ++i)
        {
            UIEventListener.Get(weaponBtn[i]).onClick = PressWeaponItemBtn;
        }

        // Sent after all entries are added; DontRequireReceiver means there is no error when the
        // parent has no ResetPosition handler.
        weaponView.transform.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);

        UIEventListener.Get(closeBtn).onClick = PressSubCloseBtn;

        UpdateItemSlot();

		Debug.Log ("*****PopupSubItem Start() end*****");
    }

    // Update is called once per frame
    void Update() {

    }

    public override void ShowPanel()
    {
		Debug.Log ("*****PopupSubItem ShowPanel() start*****");

        isOpen = true;
        
		gameObject.SetActive(true);

        UpdateItemSlot();

		Debug.Log ("*****PopupSubItem ShowPanel() end*****");
    }

    void OnEnable()
    {
		Debug.Log ("*****PopupSubItem OnEnable() start*****");

		Debug.Log ("*****PopupSubItem OnEnable() end*****");
    }

    private void PressWeaponItemBtn(GameObject go)
    {
        Debug.Log("remove item");

		SingletonObject<SoundManager>.Instance.PlayFX("eff_w_equip_004");

        // ReleaseItem on the pressed slot supplies the value passed to UnEquipActiveItem.
        PlayerInfoManager.Instance.UnEquipActiveItem(go.GetComponent<ReadyItemSlot>().ReleaseItem());


        SingletonObject<LobbyManager>.Instance.UpdateItemSlot();

        foreach (var activeItem in activeItems)
        {
            activeItem.UpdateInfo();
        }
    }

    private void PressSubCloseBtn(GameObject go)
    {
        SingletonObject<LobbyManager>.Instance.CloseSubPopup();
    }

    public void UpdateItemSlot()
    {

        // Slots past the end of the equipped list get index 0, so with two items equipped, slot 2
        // receives 0.
        for (int i = 0; i < 3; ++i)
        {
            int itemIdx = 0;

            if (PlayerInfoManager.Instance.equipActiveItemList.Count > i)
            {
                itemIdx = PlayerInfoManager.Instance.equipActiveItemList[i];
            }


            weaponBtn[i].GetComponent<ReadyItemSlot>().SetItem(itemIdx);
        }
    }
}
