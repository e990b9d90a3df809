/*
 * Weapon pickup that hands itself to the player as an event weapon, shown on the game panel's sub
 * bar for EventWeaponTime plus AddSuperTIme, then plays the pickup effect and sound.
 */
using UnityEngine;

public class WeaponItem : GetItem {

    protected override void ActiveItemEffect(){
        base.ActiveItemEffect();

        GamePanel gamePanel = SingletonObject<UIManager>.Instance.GetPanel(UIKey.InGameUIKey_InGamePanel) as GamePanel;

        bool isActive = false;
        if(gamePanel){
            // SetEventWeapon is called only when the panel exists, because it is evaluated as an
            // argument here.
            isActive = gamePanel.SubHPAppear(name, StaticData.EventWeaponTime + SingletonObject<InGameManager>.Instance.AddSuperTIme, SingletonObject<InGameManager>.Instance.Player.SetEventWeapon(this), SubBarEventType.SuperGun);
        }

        SingletonObject<EffectManager>.Instance.ShowEffect("FX_get_weapon", SingletonObject<InGameManager>.Instance.Player.Position + Vector3.up, false, true);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_get_item");

        
        // When the panel reports the bar active, the item is pooled; otherwise it stays in the
        // scene with its tweens, updates and collider off.
        if(isActive){
            SingletonObject<ItemManager>.Instance.Push(gameObject);
        }else{
            DisableItem();
        }
    }

    void DisableItem(){
        ActiveTween(false);
        
        enabled =false;
        GetComponent<Collider>().enabled =false;
    }
	
}
