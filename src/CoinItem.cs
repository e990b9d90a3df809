/*
 * Coin pickup that, after the base pools it, adds the item value, truncated to an int, to the
 * in-game coin count and plays the coin sound and the pickup effect at the collector.
 */
using UnityEngine;

public class CoinItem : FieldItemBase {

    protected override void TriggerEvent(Transform tran){
        base.TriggerEvent(tran);

        SingletonObject<InGameManager>.Instance.Coin += (int)m_ItemData.ItemValue;
        SingletonObject<SoundManager>.Instance.PlayFX("eff_get_coin");
        SingletonObject<EffectManager>.Instance.ShowEffect("FX_get_item", tran.position, false, true);
    }
}
