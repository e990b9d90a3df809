/*
 * Flashes the boss warning: the background alpha ramps between 0 and 0.7 three times and the
 * warning sprite fades in over the top 30% of that range. After the third pulse the panel closes
 * itself. isActive keeps a second ShowPanel from starting another flash while one is running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaringPanel : BasePanel
{
    public UISprite m_BGSprite;
    public UISprite m_WaringSprite;
    private bool isActive = false;
    public float m_fTIme = 2f;

    public override void ShowPanel(System.Action action)
    {
        base.ShowPanel(action);
        if (!isActive)
            StartCoroutine(WaringIEnumerator());
        isActive = true;
    }

    IEnumerator WaringIEnumerator()
    {
        m_BGSprite.alpha = m_WaringSprite.alpha = 0f;
        bool isUP = true;
        int count = 0;
        float beforeTime = Time.time;

        while(count < 3)
        {
            yield return null;
            float delta = Time.time - beforeTime;
            // Each half of a pulse takes m_fTIme seconds; with 2 s the alpha changes by 0.35 per
            // second.
            m_BGSprite.alpha += (isUP ? 0.7f : -0.7f) * delta / m_fTIme;
            beforeTime += delta;

            if (m_BGSprite.alpha > 0.7f - 0.7f * 0.3f)
            {
                if (isUP && m_WaringSprite.alpha == 0)
                    SingletonObject<SoundManager>.Instance.PlayFX("eff_war_boss", null);
                // The threshold is 0.49, so a background alpha of 0.595 gives a warning alpha of
                // 0.5; the boss sound plays once per rise, as the warning first leaves 0.
                m_WaringSprite.alpha = (m_BGSprite.alpha - (0.7f - 0.7f * 0.3f)) / (0.7f * 0.3f);
            }
            else
            {
                m_WaringSprite.alpha = 0f;
            }

            if(m_BGSprite.alpha <= 0f || m_BGSprite.alpha >= 0.7f)
            {
                // Direction flips at either bound, and each return to 0 counts one pulse, so three
                // counts end the loop.
                isUP = m_BGSprite.alpha <= 0f;
                if (isUP)
                    ++count;
            }
        }
        isActive = false;
        base.EndPanel();
    }
}
