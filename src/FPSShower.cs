using UnityEngine;

/// <summary>
/// Counts the frames of each second and draws the rate.
/// </summary>
public class FPSShower : MonoBehaviour {

	int iFramesCount = 0;
	int iFPS = 0;
	float fSecondStartTime = 0;

	void Update ()
	{
		if(Time.time - fSecondStartTime >= 1f)
		{
			iFPS = iFramesCount;
			iFramesCount = 0;
			fSecondStartTime = Time.time;
		}
		iFramesCount++;
	}

	void OnGUI()
	{
		GUI.Label(new Rect(Screen.width - 200, 0, 200, 50), "FPS: " + iFPS);
	}
}
