/*
 * Drives the cinema scene from text commands. The constructor builds the scene, and Execute turns
 * each line either into an input change followed by frames of the loop, or into a report on the
 * state. Touches are converted from top-left GUI coordinates to the engine's bottom-left pixels
 * and last one frame each, because RunFrame clears touch and key input after every frame. Look
 * turns the GazeOrigin object toward a named object. Objects are looked up by name, and an unknown
 * name throws.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// The player host: builds the scene, runs the frame loop and turns typed commands into the
/// device's input (touch screen, back key, head gaze, AR camera, app pause).
/// </summary>
public class PlayerHost
{
    public const string Help = "Commands: tap X Y | drag X Y DY | key escape | look NAME | look none | wait SECONDS | track found | track lost | pause | resume | gui | show NAME";

    public PlayerHost()
    {
        // Building resets the frame loop first, and no frame runs until the first command.
        CinemaScene.Build();
    }

    /// <summary>Runs one command; returns what it prints.</summary>
    public string Execute(string line)
    {
        // Runs of spaces count as one separator, so extra spaces do no harm.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return string.Empty;
        // The switch key is the first two words, as in track found. Commands whose second word is
        // an argument fall through to the default branch, which checks the word count.
        switch (w[0] + (w.Length > 1 ? " " + w[1] : string.Empty))
        {
            // The key counts as up for one frame only, because RunFrame clears it at the end.
            case "key escape": Input.keyUp = KeyCode.Escape; FrameLoop.RunFrame(); break;
            // Points the gaze back along -z from the origin. Every collider lies at positive z, so
            // the ray hits nothing. No frame runs.
            case "look none": Find("GazeOrigin").transform.forward = new Vector3(0, 0, -1); break;
            // The status changes at once, without running a frame.
            case "track found": Find("ImageTarget").GetComponent<TrackableBehaviour>().ChangeStatus(TrackableBehaviour.Status.TRACKED); break;
            case "track lost": Find("ImageTarget").GetComponent<TrackableBehaviour>().ChangeStatus(TrackableBehaviour.Status.NOT_FOUND); break;
            // OnApplicationPause reaches behaviours of active objects even when they are disabled;
            // no frame runs.
            case "pause": FrameLoop.SendApplicationPause(true); break;
            case "resume": FrameLoop.SendApplicationPause(false); break;
            // GUI.calls is cleared just before OnGUI, so this lists only the last frame's calls.
            case "gui": return string.Join(Environment.NewLine, GUI.calls) + Environment.NewLine;
            default:
                // Each command needs its exact word count; any other form returns the help. wait
                // rounds seconds to whole frames: at 1/30 s a frame, wait 2 runs 60 frames and
                // wait 0.01 runs none. A bad number throws, and the console loop prints the error.
                if (w[0] == "tap" && w.Length == 3)
                    Tap(Number(w[1]), Number(w[2]));
                else if (w[0] == "drag" && w.Length == 4)
                    Drag(Number(w[1]), Number(w[2]), Number(w[3]));
                else if (w[0] == "look" && w.Length == 2)
                    Look(w[1]);
                else if (w[0] == "wait" && w.Length == 2)
                    for (int i = (int)Math.Round(Number(w[1]) / Time.deltaTime); i > 0; i--)
                        FrameLoop.RunFrame();
                else if (w[0] == "show" && w.Length == 2)
                    return Show(Find(w[1]));
                else
                    return "unknown command: " + line + Environment.NewLine + Help + Environment.NewLine;
                break;
        }
        return string.Empty;
    }

    /// <summary>A finger down and up at GUI point x,y (origin top left), then one more frame.</summary>
    void Tap(float x, float y)
    {
        // Began records where the finger went down, and Ended comes on the next frame. One more
        // frame then runs with no touch, making three frames in all.
        Touch(x, y, 0, TouchPhase.Began);
        Touch(x, y, 0, TouchPhase.Ended);
        FrameLoop.RunFrame();
    }

    /// <summary>A finger down at x,y, moved dy pixels up over five frames, released still moving.</summary>
    void Drag(float x, float y, float dy)
    {
        // Six equal steps: five Moved frames and the Ended frame, with no extra frame afterwards.
        // dy 300 from y 800 gives GUI y 750 down to 550, then 500 on release, each with a delta of
        // 50.
        float step = dy / 6;
        Touch(x, y, 0, TouchPhase.Began);
        for (int i = 1; i <= 5; i++)
            Touch(x, y - step * i, step, TouchPhase.Moved);
        Touch(x, y - dy, step, TouchPhase.Ended);
    }

    static void Touch(float x, float y, float dy, TouchPhase phase)
    {
        // GUI y is flipped to bottom-left pixels, so a tap at y 100 becomes 980 on the 1080-high
        // screen. A positive dy is an upward delta.
        Input.touches = new[] { new Touch { position = new Vector2(x, Screen.height - y), deltaPosition = new Vector2(0, dy), deltaTime = Time.deltaTime, phase = phase } };
        FrameLoop.RunFrame();
    }

    /// <summary>Turns the head so the gaze ray points at the object's centre.</summary>
    static void Look(string name)
    {
        Transform gaze = Find("GazeOrigin").transform;
        Vector3 direction = Find(name).transform.position - gaze.position;
        // The direction is normalised before it is set as forward; the gaze origin's position does
        // not move.
        direction.Normalize();
        gaze.forward = direction;
    }

    static string Show(GameObject o)
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine(o.name + " active=" + o.active + " position=" + o.transform.position + " scale=" + o.transform.localScale);
        // A renderer with no texture prints an empty name because of the null-conditional access.
        if (o.renderer != null)
            s.AppendLine("  renderer on=" + o.renderer.enabled + " texture=" + o.renderer.material.mainTexture?.name + " scale=" + o.renderer.material.mainTextureScale + " offset=" + o.renderer.material.mainTextureOffset);
        if (o.collider != null)
            s.AppendLine("  collider on=" + o.collider.enabled);
        if (o.GetComponent<Camera>() is Camera camera)
            s.AppendLine("  camera on=" + camera.enabled);
        if (o.GetComponent<Light>() is Light light)
            s.AppendLine("  light intensity=" + light.intensity.ToString(CultureInfo.InvariantCulture));
        if (o.animation != null)
            s.AppendLine("  animation clip=" + o.animation.clip);
        if (o.GetComponent<ParticleSystem>() is ParticleSystem particles)
            s.AppendLine("  particles emitted=" + particles.emitted);
        if (o.GetComponent<MediaPlayerCtrl>() is MediaPlayerCtrl player)
            s.AppendLine("  player file=" + player.m_strFileName + " state=" + player.GetState() + " position=" + player.GetSeekPosition() + " volume=" + player.volume.ToString(CultureInfo.InvariantCulture));
        return s.ToString();
    }

    static GameObject Find(string name)
    {
        // FrameLoop.Find returns the first object in its list with that name, so among duplicate
        // names only that one is reachable.
        return FrameLoop.Find(name) ?? throw new ArgumentException("no object named " + name);
    }

    static float Number(string s)
    {
        // Invariant culture makes the decimal point a dot whatever the system locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
