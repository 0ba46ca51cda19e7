using UnityEngine;

/// <summary>
/// Plays the menu background's frames on its own renderer: the intro once, then the loop again
/// and again; or shows one still texture.
/// </summary>
public class MenuBackgroundManager : MonoBehaviour {

	public Texture2D DefaultTexture;
	public Texture2D MovieNotRecognizedTexture;
	public Texture2D[] introFrames;
	public Texture2D[] loopFrames;
	public float framesPerSecond = 10f;

	Texture2D[] playingFrames = null;
	float fPlayingTime = 0;
	float fIntroPlayedTime = 0;

	public void PlayIntro()
	{
		PlayFrames(introFrames);
	}

	public void PlayBackLoop()
	{
		PlayFrames(loopFrames);
	}

	/// <summary>
	/// Share of the intro shown so far, 0..1; 1 when there is no intro.
	/// </summary>
	public float GetInitMoviePlayPercentage()
	{
		if(introFrames == null || introFrames.Length == 0)
			return 1f;
		return Mathf.Min(fIntroPlayedTime * framesPerSecond / introFrames.Length, 1f);
	}

	/// <summary>
	/// Stops the frames and shows the texture on the menu background.
	/// </summary>
	public void SetTexture(Texture tex)
	{
		playingFrames = null;
		renderer.material.mainTexture = tex;
		gameObject.active = true;
	}

	void PlayFrames(Texture2D[] frames)
	{
		playingFrames = frames;
		fPlayingTime = 0;
		ShowFrame();
	}

	void Update ()
	{
		if(playingFrames == null)
			return;

		fPlayingTime += Time.deltaTime;
		if(playingFrames == introFrames)
		{
			fIntroPlayedTime = fPlayingTime;
			if(fPlayingTime * framesPerSecond >= introFrames.Length)
			{
				PlayBackLoop();
				return;
			}
		}
		ShowFrame();
	}

	void ShowFrame()
	{
		if(playingFrames == null || playingFrames.Length == 0)
			return;
		int iFrame = (int)(fPlayingTime * framesPerSecond) % playingFrames.Length;
		renderer.material.mainTexture = playingFrames[iFrame];
	}
}
