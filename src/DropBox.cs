/*
 * Breakable box dropped from height 6 under gravity with a parachute; it uses drop table index 6.
 */
using UnityEngine;

public class DropBox : BaseObject {
    Transform m_ParachuteObejct;

    protected override void Start(){
        base.Start();
        m_iDropIdx = 6;
    }

    public override void SetInfo(StageItemSpawnInfo info){
        base.SetInfo(info);
        PositionY = 6.0f;
        m_ParachuteObejct = Utility.CreateParachute(this.transform,false, 2.0f);
        rigidbody.useGravity = true;
    }

    protected override void Update () {
        // The parachute reference is cleared after the landing message, so the message is sent
        // once, when the box has fallen to y 1 or lower.
        if(m_ParachuteObejct != null && PositionY <= 1.0f){
            m_ParachuteObejct.SendMessage("Landing", SendMessageOptions.DontRequireReceiver);
            m_ParachuteObejct = null;
        }
        base.Update();
	}
}
