using UnityEngine;

/// <summary>
/// Side-by-side stereo rig. Before each camera draws, the movie screen's material is set to the
/// part of the movie frame that camera sees: the eye's part for the eye cameras, the whole frame
/// for any other camera.
/// </summary>
public class SBS_Camera : MonoBehaviour {

	public Camera leftCamera;
	public Camera rightCamera;
	public Renderer screen;

	// Parts of the frame in texture coordinates, origin bottom left.
	public Rect leftEyePart = new Rect(0, 0, 1, 1);
	public Rect rightEyePart = new Rect(0, 0, 1, 1);

	void Awake ()
	{
		Camera.onPreRender += OnCameraPreRender;
	}

	void OnCameraPreRender(Camera cam)
	{
		Rect part = new Rect(0, 0, 1, 1);
		if(cam == leftCamera)
			part = leftEyePart;
		else
		if(cam == rightCamera)
			part = rightEyePart;

		screen.material.mainTextureScale = new Vector2(part.width, part.height);
		screen.material.mainTextureOffset = new Vector2(part.x, part.y);
	}
}
