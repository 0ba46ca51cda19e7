// Stand-in for the video plug-in: a plain player with no decoding. A file loads when it exists and
// is not empty; the position grows with the frame time while playing.
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, PLAYING, PAUSED, STOPPED, ERROR }

    public string m_strFileName = string.Empty;
    public float volume = 1;

    MEDIAPLAYER_STATE state = MEDIAPLAYER_STATE.NOT_READY;
    float positionMs;
    Texture2D videoTexture;

    /// <summary>The path may start with file://.</summary>
    public void Load(string path)
    {
        m_strFileName = path;
        positionMs = 0;
        string file = path.StartsWith("file://") ? path.Substring("file://".Length) : path;
        bool playable = File.Exists(file) && new FileInfo(file).Length > 0;
        state = playable ? MEDIAPLAYER_STATE.READY : MEDIAPLAYER_STATE.ERROR;
        // No frames are ever decoded into this texture. A playable file gets a blank 1280 by 720
        // texture named after the file, where the plug-in would show video.
        videoTexture = playable ? new Texture2D(1280, 720) { name = Path.GetFileName(file) } : null;
    }

    public void Play()
    {
        if (state == MEDIAPLAYER_STATE.READY || state == MEDIAPLAYER_STATE.PAUSED || state == MEDIAPLAYER_STATE.STOPPED)
            state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
            state = MEDIAPLAYER_STATE.PAUSED;
    }

    public void Stop()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING || state == MEDIAPLAYER_STATE.PAUSED)
            state = MEDIAPLAYER_STATE.STOPPED;
        positionMs = 0;
    }

    public void SeekTo(int ms) { positionMs = System.Math.Max(0, ms); }

    public int GetSeekPosition() { return (int)positionMs; }

    public void SetVolume(float f) { volume = f; }

    public MEDIAPLAYER_STATE GetState() { return state; }

    public Texture2D GetVideoTexture() { return videoTexture; }

    void Update()
    {
        if (state == MEDIAPLAYER_STATE.PLAYING)
            positionMs += Time.deltaTime * 1000;
    }
}
