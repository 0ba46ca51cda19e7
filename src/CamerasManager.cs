using UnityEngine;

/// <summary>
/// Switches between the 2D camera and the two eye cameras of the stereo rig, and sets which part
/// of the movie frame each eye sees.
/// </summary>
public class CamerasManager : MonoBehaviour {

	public Camera camera2D;
	public SBS_Camera sbsCamera;

	// How long the free version may show a movie in 3D, in seconds.
	const float fFree3DTime = 5 * 60f;
	float f3DCameraSetTime = 0;

	public void Set2DCamera()
	{
		camera2D.enabled = true;
		sbsCamera.leftCamera.enabled = false;
		sbsCamera.rightCamera.enabled = false;
	}

	public void Set3DCamera()
	{
		Set3DCameraParts(new Rect(0, 0, 1, 1), new Rect(0, 0, 1, 1));
	}

	/// <summary>Left eye sees the left half of the frame, right eye the right half.</summary>
	public void Set3DCameraSplitX()
	{
		Set3DCameraParts(new Rect(0, 0, 0.5f, 1), new Rect(0.5f, 0, 0.5f, 1));
	}

	/// <summary>Left eye sees the top half of the frame, right eye the bottom half.</summary>
	public void Set3DCameraSplitY()
	{
		Set3DCameraParts(new Rect(0, 0.5f, 1, 0.5f), new Rect(0, 0, 1, 0.5f));
	}

	void Set3DCameraParts(Rect leftPart, Rect rightPart)
	{
		sbsCamera.leftEyePart = leftPart;
		sbsCamera.rightEyePart = rightPart;
		camera2D.enabled = false;
		sbsCamera.leftCamera.enabled = true;
		sbsCamera.rightCamera.enabled = true;
		f3DCameraSetTime = Time.time;
	}

	public bool Is2DCamera()
	{
		return camera2D.enabled;
	}

	/// <summary>
	/// The free version's 3D time is over: a 3D camera has been on longer than the free 3D time.
	/// </summary>
	public bool FreeEnded()
	{
		return IsFreeVersion.IsFree && !Is2DCamera() && Time.time - f3DCameraSetTime > fFree3DTime;
	}
}
