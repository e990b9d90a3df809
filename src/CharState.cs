/*
 * Fills a character's stat panel from two sources: base stats and per-level increments from
 * DataManager, and the player's upgrade levels for that character from PlayerInfoManager. Each
 * stat gets a current slider and an "upgraded" slider, both as a fraction of a fixed maximum, and
 * a label built from those two slider values.
 */
using UnityEngine;

public class CharState : MonoBehaviour
{
    #region Variables (UI in Inspector)
    public UISlider staSlider;
    public UISlider attSlider;
    public UISlider spdSlider;
    public UISlider staUpSlider;
    public UISlider attUpSlider;
    public UISlider spdUpSlider;
    public UILabel staLabel;
    public UILabel attLabel;
    public UILabel spdLabel;
    public UILabel charName;
    #endregion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetState(PlayerCharacterType type)
    {
        Debug.Log("---CharState SetState() start----");
        PlayerCharacterStats stat = Singleton<DataManager>.Instance.GetPlayerCharacterStats(type);
		CharData data = PlayerInfoManager.Instance.GetCharData(type);

		// Fixed denominators: each slider value is the stat divided by its maximum.
		float MaxSta = 250f, MaxAtt = 100f, MaxSpeed = 8f;

        float sta = stat.HP;
		float att = stat.Accuracy;
		float speed = stat.MoveSpeed;

        float sSta = stat.HP;
		float sAtt = stat.Accuracy;
		float SSpeed = stat.MoveSpeed;

		// With no CharData for this type, the current sliders show the bare base stats.
		if (data != null)
		{
			// Example: HP 100, LvUPHP 5 and Sta 4 give sSta 120, so staSlider is 120 / 250 = 0.48.
			sSta += stat.LvUPHP*data.Sta;
			sAtt += stat.LvUPAccuracy*data.Acc;
			SSpeed += stat.LvUPMoveSpeed*data.Spd;
		}

        staSlider.value = sSta / MaxSta;
        spdSlider.value = SSpeed / MaxSpeed;
        attSlider.value = sAtt / MaxAtt;
        // The upgraded bars always use base plus 14 increments and ignore the player's levels;
        // with the numbers above this is (100 + 70) / 250 = 0.68.
        staUpSlider.value = (sta + stat.LvUPHP*14) / MaxSta;
        attUpSlider.value = (att + stat.LvUPAccuracy*14) / MaxAtt;
        spdUpSlider.value = (speed + stat.LvUPMoveSpeed*14) / MaxSpeed;

        // Labels come from the slider fractions times 300, truncated by the int cast, so the
        // example reads "144 / 204".
        staLabel.text = ((int)(staSlider.value * 300f)).ToString() + " / " + ((int)(staUpSlider.value * 300f)).ToString();
        attLabel.text = ((int)(attSlider.value * 300f)).ToString() + " / " + ((int)(attUpSlider.value * 300f)).ToString();
        spdLabel.text = ((int)(spdSlider.value * 300f)).ToString() + " / " + ((int)(spdUpSlider.value * 300f)).ToString();

        charName.text = type.ToString().ToUpper();

		Debug.Log ("---CharState SetState() end----");
    }
}
