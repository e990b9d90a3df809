/*
 * Base class for scripts: gameObject and transform hide Unity's own properties and fetch the real
 * values once into fields. Rigidbody and Animator are looked up lazily the same way. Position,
 * scale and rotation wrappers all route through the cached transform.
 */
using UnityEngine;

/// <summary>
/// 所有⑦縺ｮMonoBehaviour迴ｷ謠｡縺ｮ蝓ｺ蜷代け繝ｩ繧ｹ
/// </summary>
public class BaseMonoBehaviour : MonoBehaviour
{
    // -------------------------
    // 繝｡繝ｳ繝蠑包轤・

    protected GameObject	m_gameObject;
	/// <summary>
	/// 縺昴・GameObject
	/// </summary>
	public new GameObject	gameObject
	{
		// The field is filled on first read. Unity's overloaded == treats a destroyed object as
		// null, so the lookup simply repeats then.
		get { if ( m_gameObject == null ) { m_gameObject = base.gameObject;	}	return m_gameObject; }
	}

    protected UnityEngine.Transform m_tran;
	/// <summary>
	/// 縺昴・縺溯・霄ｫ縺ｮTransform
	/// </summary>
	public new Transform	transform
	{
		get { if ( m_tran == null ) { m_tran = base.transform;	}	return m_tran; }
	}


    /// <summary>
	/// 蠎ｧ讓吶・隱ｭ縺ｿ譖ｸ縺崎・蜀
	/// </summary>
	public virtual Vector3		Position	{ set { transform.position = value; }		get { return transform.position; } }

	/// <summary>
	/// Subtracting only the axis difference keeps the other axes, e.g. Position (3,1,2) with value
	/// 5 gives (3,1,2) - (-2,0,0) = (5,1,2). It goes through the virtual Position, so overrides
	/// apply.
	/// </summary>
	public float				PositionX	{ set { Position -= Vector3.right * ( Position.x - value ); }	get { return Position.x; } }
	public float				PositionY	{ set { Position -= Vector3.up * ( Position.y - value );    }	get { return Position.y; } }
	public float				PositionZ	{ set { Position -= Vector3.forward * ( Position.z - value );   }	get { return Position.z; } }

	/// <summary>
	/// 繧ｹ繧ｱ繝ｼ繝ｫ縺ｮ隱ｭ縺ｿ譖ｸ縺崎・蜀
	/// </summary>
	public Vector3				localScale	{ set { transform.localScale = value; }	get { return transform.localScale; } }
	
	/// <summary>
	/// 蝗櫁ｻ｢蛟､縺ｮ隱ｭ縺ｿ譖ｸ縺崎・蜀
	/// </summary>
	public Vector3				EulerAngles	{ set { transform.localEulerAngles = value; }	get { return transform.localEulerAngles; } }

    /// <summary>
    /// This rotation is world-space, unlike EulerAngles, which uses local angles.
    /// </summary>
    public Quaternion rotation { set { transform.rotation = value; } get { return transform.rotation; } }

	/// <summary>
	/// Rigidbody迴ｷ繝ｻﾎｩ
	/// </summary>
	private Rigidbody m_rigidbody;
	public Rigidbody rigidbody
	{
		get
		{
			if ( m_rigidbody == null )
			{
				// GetComponent returns null when there is no Rigidbody, so the search repeats on
				// every read until one is added.
				m_rigidbody = GetComponent<Rigidbody>();
			}

			return m_rigidbody;
		}
	}

    protected Animator m_Animator;
    public virtual Animator animator
    {
        // This goes through the cached gameObject. Virtual, so subclasses may supply a different
        // Animator.
        get { if (m_Animator == null) { m_Animator = gameObject.GetComponent<Animator>(); } return m_Animator; }
    }
}
