/*
 * Drives the HUD button for one equipped active item. init reads the equip slot from the tag,
 * finds the item by key and picks its sound and effect; if no item matches, the button is blanked.
 * A click checks that play allows item use; at zero it opens the pause panel and a buy popup.
 * Otherwise it applies the effect, decrements the stored count, records the use for the slot and
 * locks the button for a fill-drawn cooldown. After a purchase, UpdateItemCommand calls SetCount.
 */
using UnityEngine;
using System.Collections;

public class UseItemButton : BaseMonoBehaviour
{
    private ItemInfo m_itemInfo;
    public UISprite m_ItemSprite;
    public UISprite m_ItemBasicSprite;
    public UILabel m_ItemCountLabel;
    private string m_strSoundName;
    private string m_strEffectName;
    private bool isBomb = false;
    private int m_iEquipIdx;
    private bool m_isLock;
    /// <summary>
    /// -1 means no count has been shown yet, so the first SetCount skips the pop tween.
    /// </summary>
    private int m_iCount = 0;

    public TweenScale m_CountTween;

    void Awake()
    {
        // The tween starts disabled and only plays from SetCount.
        m_CountTween.duration = 0.3f;
        m_CountTween.from = Vector3.one;
        m_CountTween.to = Vector3.one * 2;
        m_CountTween.enabled = false;
    }

    public void init(int itemKey = 0)
    {
        // The GameObject tag holds the equip slot number; a non-numeric tag leaves the index at 0.
        int.TryParse(this.tag, out m_iEquipIdx);
        m_iCount = -1;

        foreach (ItemInfo it in Singleton<DataManager>.Instance.ItemInfoDicactionary.Values)
        {
            if (it.type != ItemType.ActiveItem)
                continue;

            // Only active items are matched; a key that matches none leaves the button empty.
            if (itemKey == it.idx)
            {
                // Goes to the ItemInfo? overload with a value present.
                init(it);
                return;
            }
        }
        NoneEquip();
    }

    private void NoneEquip()
    {
        m_ItemSprite.spriteName = string.Empty;
        m_ItemBasicSprite.spriteName = string.Empty;
        m_ItemCountLabel.gameObject.SetActive(false);
    }

    private void init(ItemInfo? _info)
    {
        if (!_info.HasValue)
        {
            NoneEquip();
            return;
        }

        m_itemInfo = _info.Value;
        SetCount();

        // 이미지 설정
        m_ItemSprite.spriteName = m_itemInfo.SpriteName;
        m_ItemBasicSprite.spriteName = m_itemInfo.SpriteName;

        // The effect type picks the sound and effect names; Invincibility and Shield leave them
        // unset, and any other type hides the button without wiring the click.
        switch (m_itemInfo.effectType)
        {
            case ItemEffectType.Bomb:
                isBomb = true;
                switch ((BombType)m_itemInfo.SubItemType)
                {
                    case BombType.Grenade:
                        m_strSoundName = "eff_use_bomb";
                        m_strEffectName = "Grenade";
                        break;
                    case BombType.Missile:
                        m_strSoundName = "eff_use_missile";
                        m_strEffectName = "Missile";
                        break;
                    case BombType.HeavenGunnery:
                        m_strSoundName = "eff_use_laser";
                        m_strEffectName = "HeavenGunnery";
                        break;
                }
                break;
            case ItemEffectType.HPRecovery:
                m_strSoundName = "eff_use_heal";
                m_strEffectName = "FX_use_heal";
                break;
            case ItemEffectType.Wepon:
                m_strSoundName = "eff_get_item";
                m_strEffectName = "FX_get_weapon";
                break;
            case ItemEffectType.Invincibility:
                break;
            case ItemEffectType.Shield:
                break;
            default:
                gameObject.SetActive(false);
                return;
        }

        UIEventListener.OnClickEvent(gameObject, ActiveItem);
    }

    public void SetCount()
    {
        int count = PlayerInfoManager.Instance.GetItemCount(m_itemInfo.idx);

        // Pops only when the count rises after the first display, such as 2 to 5 after a purchase,
        // not on the first count or when an item is used.
        if(count > m_iCount && m_iCount != -1)
        {
            m_CountTween.ResetToBeginning();
            m_CountTween.PlayForward();
        }
        m_iCount = count;

        m_ItemCountLabel.text = count.ToString();
    }

    private void ActiveItem(GameObject go)
    {
        // 조건 ( 대기 조건 + )
        InGameManager inGame = SingletonObject<InGameManager>.Instance;
        // m_isLock is held by the cooldown coroutine, so presses during cooldown are also ignored.
        if ((inGame.Stage == 0 && SingletonObject<EnemyManager>.Instance.ActiveObjects.Count == 0)    // 대기시간
            || (inGame.Boss && inGame.Boss.CurrentCharacterState == CharacterState.DieState)            // 보스 사망 연출
            || (SingletonObject<ItemManager>.Instance.IsBounsEvent)                                     // 아이템 드랍 연출
            || (!inGame.Player.isAlive())                                                               // 플레이어 디짐
            || (m_isLock))
        {
            return;
        }

        int count = PlayerInfoManager.Instance.GetItemCount(m_itemInfo.idx);

        // At zero the game is paused through the pause panel before the purchase popup opens, and
        // AcceptBuy handles the result.
        if (count == 0)
        {
            SingletonObject<UIManager>.Instance.OpenPanel(UIKey.InGameUIKey_PausePanel);
            BuyPopup.OpenPopup(m_itemInfo, AcceptBuy);
            return;
        }

        if (isBomb)
        {
            SingletonObject<ItemManager>.Instance.ActiveItemByBomb(m_strEffectName);
        }
        else
        {
            SingletonObject<EffectManager>.Instance.ShowEffect(m_strEffectName, inGame.Player.Position);
            // 회복형
            switch (m_itemInfo.effectType)
            {
                case ItemEffectType.HPRecovery:
                    inGame.Player.Recovery(m_itemInfo.ItemValue);
                    break;

                case ItemEffectType.Wepon:
                    // A true result returns before the sound, the cost and the cooldown, so the
                    // item is not spent.
                    if (Singleton<StringCommandManager>.Instance.Execute(GamePanel.CheckItemEventCommand))
                    {
                        return;
                    }
                    GameObject item = SingletonObject<ItemManager>.Instance.SpawnItem(m_itemInfo.Name, inGame.Player.Position + Vector3.up * 10f);
                    item.SendMessage("ActiveItemEffect", SendMessageOptions.DontRequireReceiver);
                    break;

                case ItemEffectType.Invincibility:
                    // A true result from SetInvincibility or from SetShield below likewise returns
                    // before any cost is taken.
                    if(inGame.Player.SetInvincibility(m_itemInfo.ItemValue, true))
                    {
                        return;
                    }
                    break;

                case ItemEffectType.Shield:
                    if (inGame.Player.SetShield(m_itemInfo.ItemValue, true))
                    {
                        return;
                    }
                    break;
            }
        }
        SingletonObject<SoundManager>.Instance.PlayFX(m_strSoundName, null);

        // 사용 코스트
        m_isLock = true;
        // Records the use for this equip slot; the pause panel's quit path reads these counts to
        // credit items back.
        inGame.UseItemCount[m_iEquipIdx] ++;
        // The lowered count is stored and shown directly, so the pop tween in SetCount does not
        // play.
        count--;
        PlayerInfoManager.Instance.SetItemCount(m_itemInfo.idx, count);
        m_iCount = count;
        m_ItemCountLabel.text = count.ToString();

        StartCoroutine(Cooldown());
    }

    private void AcceptBuy(bool isLupy, int count)
    {
        // Buys through the network, then queues an UpdateItemCommand under UpdateBuy so the count
        // is refreshed through SetCount when that command runs.
        SingletonObject<NetworkManager>.Instance.BuyItem(m_itemInfo.idx, 3002, isLupy, count);
        Singleton<StringCommandManager>.Instance.Add(CommandKey.UpdateBuy, new UpdateItemCommand(this));
    }

    private IEnumerator Cooldown()
    {
        m_ItemSprite.fillAmount = 0f;

        // The cooldown lasts SubItemValue seconds of scaled time, so it stalls while timeScale is
        // 0; the fill rises from 0 to 1, such as 0.5 after 5 s of a 10 s cooldown.
        float totalTime = m_itemInfo.SubItemValue;
        float beforeTime = Time.time;
        while (totalTime > 0f)
        {
            yield return null;

            float delta = Time.time - beforeTime;
            totalTime -= delta;
            beforeTime += delta;

            m_ItemSprite.fillAmount = 1f - totalTime / m_itemInfo.SubItemValue;
        }
        m_isLock = false;
    }
}
