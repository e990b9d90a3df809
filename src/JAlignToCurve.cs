/*
 * Places the object at its parent's position plus an offset that grows with the square of the
 * parent's camera-space depth, moving it sideways and down, and recomputes this every frame.
 */
using UnityEngine;

public class JAlignToCurve : BaseMonoBehaviour {

	static float offsetY = 0.1f;
	public static float coX	= 100000;
	static float coY	= -3000;
	
	void OnEnable()
	{
		FitZ();
	}
	// Update is called once per frame
	void Update () {
		FitZ();
	}
	
	void FitZ()
	{
		if( transform.parent == null ) 
			return;
		
		var pos = transform.parent.position;
		pos += GetOffset(transform.parent.position);
		pos.y += offsetY;
		transform.position = pos;
	}
	
	public static Vector3 GetOffset(Vector3 pos)
	{
		// Example: depth -30 squares to 900, giving an offset of (0.009, -0.3, 0) before the 0.1
		// lift.
		float z = Camera.main.worldToCameraMatrix.MultiplyPoint(pos).z;
		z*=z;
		return new Vector3(z/coX, z/coY, 0f);
	}
}
