/*
 * Healing pickup that, after locking, shows the heal effect at the player, restores health by the
 * item value and plays the pickup sound.
 */
using UnityEngine;

public class HPItem : GetItem {
    
    protected override void ActiveItemEffect(){
        base.ActiveItemEffect();

        SingletonObject<EffectManager>.Instance.ShowEffect("FX_use_heal", SingletonObject<InGameManager>.Instance.Player.Position, false, true);
        SingletonObject<InGameManager>.Instance.Player.Recovery(m_ItemData.ItemValue);
        SingletonObject<SoundManager>.Instance.PlayFX("eff_get_item");
    }
}
