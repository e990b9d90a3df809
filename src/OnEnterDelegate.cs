using UnityEngine;

/// <summary>
/// Calls OnEnter each time the object is enabled; nothing is called if no callback was assigned.
/// </summary>
public class OnEnterDelegate : MonoBehaviour
{

    #region Variables (UI in Inspector)

    public delegate void OnEnterCallBack();
    public OnEnterCallBack OnEnter;

    #endregion


    void OnEnable()
    {
        if (OnEnter != null)
            OnEnter();
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
