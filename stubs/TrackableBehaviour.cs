// Stand-in for the AR plug-in's image target: the host tells it when the camera finds or loses
// the printed target, and it hands the change to every registered handler. No camera, no tracking.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

    readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

    public string TrackableName;
    public Status CurrentStatus = Status.NOT_FOUND;

    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        handlers.Add(handler);
    }

    /// <summary>Called by the host when the camera finds or loses the target.</summary>
    public void ChangeStatus(Status newStatus)
    {
        Status previous = CurrentStatus;
        CurrentStatus = newStatus;
        foreach (ITrackableEventHandler handler in handlers)
            handler.OnTrackableStateChanged(previous, newStatus);
    }
}
