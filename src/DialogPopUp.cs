/*
 * Message dialog that plays its show animation and waits one real-time second. It then passes the
 * end of the hide animation to EndPanel.
 */
using UnityEngine;
using System.Collections;

public class DialogPopUp : BasePanel
{
    public UILabel m_MessageLabel;

	// Use this for initialization
	void Start () {
	
	}

    public void SetText(string text)
    {
        m_MessageLabel.text = text;
    }

    public override void ShowPanel(System.Action action)
    {
        base.ShowPanel(action);
		animator.Play("DialogPopUpPanelBasic");
        StartCoroutine(EndCheck());
    }

    IEnumerator EndCheck()
    {
        // Real time is used so the wait still passes when Time.timeScale is zero.
        float beforeTIme = Time.realtimeSinceStartup;

        while (Time.realtimeSinceStartup - beforeTIme < 1.0f)
        {
            yield return null;
        }

		Utility.AnimationEndCheck(animator, "DialogPopUpPanelHide", EndPanel);
    }

	// Update is called once per frame
	void Update () {
	
	}
}
