using UnityEngine;

/// <summary>
/// Simple script that calculates the necessary rect for the camera so it appears to be fullscreen
/// while keeping constant width or height.
/// 
/// Usage: attach the script to the camera that will have its rect changed. Specify fullSize aspect ratio,
/// the toLeft and botRight object below which are used to determine the fullScreen area, and also the main
/// camera that renders these objects for a correct sreen to world space conversion.
/// 
/// This technique draws the left and right sides of the screen only for this script's camera.
/// If you aren't clearing the rest of the screen by default, you should create a cube and attach
/// the colored material. Move it far away from this script's camera so it can be seen all the time.
/// Also don't forget to set this script's camera Depth to a value higher than that of the main
/// camera so the viewport camera is drawn last.
/// </summary>

[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start()
    {
        mCam = GetComponent<Camera>();
        if (sourceCamera == null)
        {
            sourceCamera = Camera.main;
        }
    }

    void LateUpdate()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Viewport rects are fractions of the screen with the origin at bottom-left, so y
            // starts at bottomRight. Example: tl.x 160 and br.x 800 on a 960-wide screen give x
            // 0.167 and width 0.667.
            Rect rect = new Rect(
                tl.x / Screen.width,
                br.y / Screen.height,
                (br.x - tl.x) / Screen.width,
                (tl.y - br.y) / Screen.height);

            // Scaling by the rect height keeps world units per pixel as at full screen; fullSize 1
            // with height 0.5 gives size 0.5.
            float size = fullSize * rect.height;

            // Writes happen only when a value changed, not every frame.
            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
