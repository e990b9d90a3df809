/*
 * Pickup that, after the base pools it, adds the item value, truncated to an int, to the in-game
 * Lupy count and plays the pickup effect and coin sound.
 */
using UnityEngine;

public class lupyItem : FieldItemBase {
	
    protected override void TriggerEvent(Transform tran){
        base.TriggerEvent(tran);

        
        SingletonObject<EffectManager>.Instance.ShowEffect("FX_get_item", tran.position, false, true);
        SingletonObject<InGameManager>.Instance.Lupy += (int)m_ItemData.ItemValue;
        SingletonObject<SoundManager>.Instance.PlayFX("eff_get_coin");
    }
}
