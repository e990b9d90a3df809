/*
 * Shows a boss notice whose vehicle and boss sprites are chosen from the stage number, repeating
 * every six stages, then plays its animation.
 */
using UnityEngine;

public class BossNotiPanel : BasePanel
{
	public UISprite BossVehicle;
	public UISprite Boss;

	string[] vehicleNames = new string[]{
		"bike",
		"armored",
		"tank"
	};

	public override void ShowPanel (System.Action action)
	{
		base.ShowPanel(action);

		// Stages map to 1..6, so stage 6 gives 6 and stage 7 gives 1; the index (n-1)%3 makes
		// stages 1 and 4 use "bike" and stages 3 and 6 use "tank".
		int stageNumber = SingletonObject<InGameManager>.Instance.Stage % 6;
		stageNumber = (stageNumber == 0) ? 6 : stageNumber;

		BossVehicle.spriteName = string.Format("boss_noti_{0}", vehicleNames[(stageNumber - 1) % 3]);
		BossVehicle.MakePixelPerfect();
		BossVehicle.height = 320;

		Boss.spriteName = string.Format("boss_noti_{0:00}", stageNumber);
		Boss.MakePixelPerfect();
		Boss.height = 400;

		animator.Play("Boss_noti");
	}
}
