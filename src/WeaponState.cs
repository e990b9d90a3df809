/*
 * Fills a weapon stat panel for one weapon id the same way the character panel does. Base stats
 * and increments come from DataManager and upgrade levels from PlayerInfoManager. Each stat gets a
 * current and an upgraded slider, plus a label at 300 times each fraction.
 */
using UnityEngine;

public class WeaponState : MonoBehaviour
{

    #region Variables (UI in Inspector)
    public UISlider powSlider;
    public UISlider revSlider;
    public UISlider ragSlider;
    public UISlider powUpSlider;
    public UISlider revUpSlider;
    public UISlider ragUpSlider;
    public UILabel powLabel;
    public UILabel revLabel;
    public UILabel ragLabel;
    public UILabel weaponName;
    #endregion
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetState(int weaponType)
    {
        PlayerWeaponStats stat = Singleton<DataManager>.Instance.GetPlayerWeponInfo(weaponType);
		WeaponData data = PlayerInfoManager.Instance.GetWeaponData (weaponType);

        float MaxPow = 25f, MinRev = 0.09f, MaxRag = 128f;
		float pow = stat.Attack;
		float spd = stat.CSSpeed;
		float rag = stat.Range;

		float sPow = stat.Attack;
		float sSpd = stat.CSSpeed;
		float sRag = stat.Range;

		// Without WeaponData the current bars show the bare base stats.
		if (data != null)
		{
			sPow += data.Pow*stat.LvUPAttack;
			// Lower CSSpeed is better, so levels subtract from it.
			sSpd -= data.Rev*stat.LvUPCSSpeed;
			sRag += data.Ran*stat.LvUPRange;
		}

        powSlider.value = sPow / MaxPow;
        // Inverted ratio: a smaller value gives a longer bar. Example: CSSpeed 0.3, LvUPCSSpeed
        // 0.01 and Rev 5 give 0.25, so 0.09 / 0.25 = 0.36, which the label shows as 108.
        revSlider.value = MinRev / sSpd;
        ragSlider.value = sRag / MaxRag;
        powUpSlider.value = (pow + stat.LvUPAttack*14) / MaxPow;
        // With the example above: 0.3 - 0.14 = 0.16, so 0.09 / 0.16 = 0.5625, which the label
        // shows as 168.
        revUpSlider.value = MinRev / (spd - stat.LvUPCSSpeed*14);
        ragUpSlider.value = (rag + stat.LvUPRange*14) / MaxRag;
        weaponName.text = stat.Name;
        powLabel.text = ((int)(powSlider.value * 300f)).ToString() + " / " + ((int)(powUpSlider.value * 300f)).ToString();
        revLabel.text = ((int)(revSlider.value * 300f)).ToString() + " / " + ((int)(revUpSlider.value * 300f)).ToString();
        ragLabel.text = ((int)(ragSlider.value * 300f)).ToString() + " / " + ((int)(ragUpSlider.value * 300f)).ToString();
    }
}
