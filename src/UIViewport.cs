using UnityEngine;

/// <summary>
/// Attaching this script to a camera and specifying a target lets you define a viewport rectangle for the camera.
/// It's useful if you want your 2D view, for example, to take only half of the screen, with a side menu on the right.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// What camera will be used as the source of the world.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// What rectangle position will be used for the viewport.
	/// </summary>

	public Transform topLeft, bottomRight;

	/// <summary>
	/// Camera that's being adjusted.
	/// </summary>

	Camera mCam;

	/// <summary>
	/// How tall the viewport will be.
	/// </summary>

	public float fullSize = 1f;

	/// <summary>
	/// Cache the camera and the source camera.
	/// </summary>

	void Start ()
	{
		mCam = GetComponent<Camera>();
		// Falls back to the main camera when no source camera is assigned.
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// Update the camera rect on LateUpdate to work with Screen.width / height changes.
	/// </summary>

	void LateUpdate ()
	{
		// Nothing is adjusted until both markers are set.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Normalized viewport rect, with y measured from the bottom. Example: p0 (100,500), p1
			// (500,100) on a 1000x1000 screen gives (0.1, 0.1, 0.4, 0.4).
			Rect screenRect = new Rect(

				p0.x / Screen.width,
				p1.y / Screen.height,
				(p1.x - p0.x) / Screen.width,
				(p0.y - p1.y) / Screen.height);

			// Scales the orthographic size with the rect height, so a half-height viewport gets
			// half of fullSize.
			float size = fullSize * screenRect.height;

			// Assigns only on change, which avoids rewriting the camera every frame.
			if (screenRect != mCam.rect) mCam.rect = screenRect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
