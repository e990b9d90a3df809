/*
 * Pickup that bobs in place until the player comes within m_fDist, then homes in with rising
 * speed. OnEnable resets it to bobbing and attaches a pooled shadow. Update alternates between the
 * distance check and Move. Touching the player calls TriggerEvent, whose base returns the item to
 * the pool, and subclasses add the reward. LateUpdate pools items behind z -5 and restarts bobbing
 * when a falling item drops below y 1.
 */
using UnityEngine;

public class FieldItemBase : BaseMonoBehaviour {

    private float Speed = StaticData.MapMoveSpeed;

    private float Acceleration = 30.0f; 

    protected TweenPosition m_twPos;

    protected TweenRotation m_twRot;

    private float m_fDist = 4.0f;

    public float m_fShadowScale = 1;

    private GameObject m_ShadowObject;
    
    protected ItemInfo m_ItemData{get;set;}

    void Awake(){

        m_twRot = GetComponent<TweenRotation>();
        m_twPos = GetComponent<TweenPosition>();
        
    }

    protected virtual void Start(){
        // Item data is looked up by the object's name; when none is found, m_ItemData keeps its
        // default.
        ItemInfo? info = Singleton<DataManager>.Instance.GetItemInfo(name);
        if(info == null) return;

        m_ItemData = info.Value;
    }

    private bool isMove;

    protected virtual void OnEnable(){
        isMove = false;
        ActiveTween(true);

        
        GetComponent<Collider>().enabled = true;

        m_ShadowObject = SingletonObject<ObjectManager>.Instance.PopObject("Shadow");

        // Without a shadow the method returns here, so speed, distance and acceleration keep the
        // values from the item's previous use.
        if(m_ShadowObject == null) return;

        m_ShadowObject.SendMessage("SetParent", this.transform, SendMessageOptions.DontRequireReceiver);
        m_ShadowObject.SendMessage("SetScale", m_fShadowScale, SendMessageOptions.DontRequireReceiver);

        bool isSetFieldItemSpeed = SingletonObject<InGameManager>.Instance.Boss == null || SingletonObject<ItemManager>.Instance.IsBounsEvent;
        Speed = StaticData.MapMoveSpeed;
        // Items are attracted from 3 units when there is no boss or a bonus event is running, and
        // from 80 units during a boss fight.
        m_fDist =  isSetFieldItemSpeed? 3 : 80.0f;
        Acceleration = StaticData.ItemAcceleration;
    }

    protected virtual void OnDisable(){
        if(m_ShadowObject != null){
            SingletonObject<ObjectManager>.Instance.Push(m_ShadowObject);
        }
        ResetRigid();
    }

    private void ResetRigid(){
        rigidbody.useGravity = false;
        rigidbody.isKinematic = false;
    }

    public virtual void SetInfo(Vector3 pos){
        Position = pos;
        PositionY = 1;

        if(m_twPos == null){
            m_twPos = GetComponent<TweenPosition>();
        }

        SetTweenPos(transform.localPosition);
    }

    void SetTweenPos(Vector3 pos){

        if(m_twPos == null) return;

            m_twPos.enabled = true;
            m_twPos.from =  pos;
            // Bobbing runs from the given position to 0.5 units above it.
            m_twPos.to =  m_twPos.from + Vector3.up * 0.5f;
    }

    public virtual void SetInfo(StageItemSpawnInfo info){
        
        SetInfo(Vector3.right * info.SpawnPosX + Vector3.forward * info.Meter);
        // Stage-placed items sit at their spawn x and metre along z and do not bob until
        // StartPointTween.
        m_twPos.enabled = false;
    }

    void OnTriggerEnter(Collider other){
        if(other == null) return;
        if(other.gameObject.layer == LayerNumber.PlayerLayer){
            TriggerEvent(other.transform);
        }
    }

    protected virtual void TriggerEvent(Transform tran){
        SingletonObject<ItemManager>.Instance.Push(gameObject);
    }

    protected virtual void LateUpdate () {
        if(PositionZ < - 5.0f){
            SingletonObject<ItemManager>.Instance.Push(gameObject);
        }
        
        if(PositionY < 1){
            if(rigidbody.velocity.y < 0){
                StartPointTween();
            }
        }
	}

    protected virtual void StartPointTween(){
        // Skipped when the item is already bobbing or homing, so a falling item is reset only once
        // and an attracted item is never pulled back.
        if(m_twPos.enabled || isMove)return;

        ActiveTween(true);
        SetInfo(Position);
        ResetRigid();
    }

    protected virtual void ActiveTween(bool active){

        if(m_twPos == null) return;

        m_twPos.enabled = active;
        m_twRot.enabled = active;
    }

    void Update () {

        if(isMove){
            Move();
        }else{
            CalcDistToPlayer();
        }
    }

    void CalcDistToPlayer(){
        // Only the first frame within range switches to homing; velocity and the bobbing tween are
        // stopped so they do not fight the manual movement.
        if(Vector3.Distance(SingletonObject<InGameManager>.Instance.Player.Position, transform.position) < m_fDist){
            isMove = true;
            rigidbody.velocity = Vector3.zero;
            if(m_twPos) m_twPos.enabled =false;
        }
    }

    void Move(){
        // Speed grows linearly with time, so with an acceleration of 30 it rises by 15 every half
        // second.
        Speed += Acceleration * Time.deltaTime;
        
        // The direction is normalized, so each frame moves Speed times deltaTime toward the
        // player's x and z while easing toward height 1.
        Position += new Vector3(SingletonObject<InGameManager>.Instance.Player.PositionX - PositionX, 
                                1 - PositionY, 
                                SingletonObject<InGameManager>.Instance.Player.PositionZ - PositionZ).normalized * Speed * Time.deltaTime;
    }
}
