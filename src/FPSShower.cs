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
		float fElapsed = Time.time - fSecondStartTime;
		if(fElapsed >= 1f)
		{
			iFPS = (int)(iFramesCount / fElapsed + 0.5f);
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
