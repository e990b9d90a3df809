/*
 * Pickup identified by m_IItemIdx. If that item is equipped as an active item, collecting it adds
 * one to its stored count, lowers the matching in-game use counter and refreshes the item panel.
 * Otherwise the effect type from DataManager decides the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetItem : FieldItemBase {
    public int m_IItemIdx;

    /// <summary>
    /// Set by ActiveItemEffect; while true, further touches are ignored until the item is disabled.
    /// </summary>
    private bool m_isLock;

    protected override void OnDisable(){
        base.OnDisable();
        m_isLock = false;
    }

    protected override void TriggerEvent(Transform tran){
        if(m_isLock) return;
        CheckActiveEffect(tran);
    }

    protected bool CheckActiveEffect(Transform tran){

        InGameManager inGame = SingletonObject<InGameManager>.Instance;
        PlayerInfoManager manager = PlayerInfoManager.Instance;

        if(manager.isEquipActiveItem(m_IItemIdx)){
            manager.SetItemCount(m_IItemIdx, manager.GetItemCount(m_IItemIdx) + 1);
            List<int> aItemList = manager.equipActiveItemList;
            for(int i = 0; i < aItemList.Count; i++){
                if(aItemList[i] == m_IItemIdx){
                    // Only the first slot holding this item is adjusted.
                    inGame.UseItemCount[i] -= 1;
                    break;
                }
            }
            
            SingletonObject<SoundManager>.Instance.PlayFX("Store");
            SingletonObject<EffectManager>.Instance.ShowEffect("FX_get_item", tran.position, false, true);
            Singleton<StringCommandManager>.Instance.Execute(GamePanel.ActiveItemUpdateCommand);

            base.TriggerEvent(null);
            
            return false;
        }

        ItemInfo? item = Singleton<DataManager>.Instance.GetItemInfo(m_IItemIdx);

        if(item == null) return false;

        // Weapon items call ActiveItemEffect without pooling and leave pooling to the subclass;
        // the default case is the only path that returns true.
        switch(item.Value.effectType){
            case ItemEffectType.Bomb:
                SingletonObject<ItemManager>.Instance.ActiveItemByBomb(item.Value.Name);
                base.TriggerEvent(null);
                break;
            case ItemEffectType.Wepon: ActiveItemEffect(); break;
            case ItemEffectType.Invincibility: inGame.Player.SetInvincibility(item.Value.ItemValue); base.TriggerEvent(null); break;  
            case ItemEffectType.Shield : inGame.Player.SetShield(item.Value.ItemValue); base.TriggerEvent(null); break;
            default: ActiveItemEffect(); base.TriggerEvent(null); return true;
        }

        return false;
    }

    protected virtual void ActiveItemEffect(){
        m_isLock = true;
    }
}
