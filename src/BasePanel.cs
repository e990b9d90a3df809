/*
 * Base for panels: ShowPanel stores a completion callback and activates the object, and EndPanel
 * runs that callback before deactivating it. The coroutine turns effects on one at a time and
 * calls EndPanel after the last one.
 */
using System;
using System.Collections;
using UnityEngine;

public class BasePanel : BaseMonoBehaviour
{
    protected Action m_endAction;
    public virtual void ShowPanel( Action action )
    {
        m_endAction = action;
        gameObject.SetActive( true );
    }

    protected IEnumerator BulletEffectIEnumerator( GameObject[] effects, float intervalTime )
    {
        int count = 0;
        while ( count < effects.Length )
        {
            effects[count].SetActive( true );

            // realtimeSinceStartup ignores Time.timeScale, so the wait still runs while the game
            // is paused. With 3 effects and 0.5 seconds, EndPanel runs about 1.5 seconds in.
            float fNextTime = intervalTime + Time.realtimeSinceStartup;
            while ( fNextTime > Time.realtimeSinceStartup )
            {
                yield return null;
            }
            ++count;
        }

        EndPanel();
        yield break;
    }

    public virtual void EndPanel()
    {
        if( m_endAction != null )
        {
            m_endAction();
        }
        gameObject.SetActive( false );
    }
}
