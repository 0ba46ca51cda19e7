using UnityEngine;

/// <summary>
///   Default Trackable Event Handler.
/// </summary>
public class DefaultTrackableEventHandler : MonoBehaviour,
                                            ITrackableEventHandler
{
	/// <summary>
	///   This attribute holds the trackable behaviour being used.
	/// </summary>
	TrackableBehaviour mTrackableBehaviour;


    public GameObject 	objectActivate1;
    public GameObject 	objectActivate2;
    public GameObject 	objectActivate3;
    public GameObject 	objectActivate4;
	public GameObject 	objectActivate5Size;
	public GameObject 	objectActivate6type;

    public ScreenMenu   screenMenu;

	public Renderer [] rendererActivateArray;

    private bool        bWasCrashedScreenVisible = false;
    private bool bLossRecorded = false;

    public DefaultTrackableEventHandler()
    {
    }

    /// <summary>
    ///   Unity MonoBehaviour Methods.
    /// </summary>

    void Start()
    {
        // Without a TrackableBehaviour on this object, this handler is never registered and gets
        // no tracking callbacks.
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }
    #region PUBLIC_METHODS

    /// <summary>
    ///   Implementation of the ITrackableEventHandler function called when the
    ///   tracking state changes.
    /// </summary>
    public void OnTrackableStateChanged(
                                    TrackableBehaviour.Status previousStatus,
                                    TrackableBehaviour.Status newStatus)
    {
        // Extended tracking counts as found. Every other status, including not found, is treated
        // as lost.
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED 	||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
            return;
        }

        else // device lost
        {
            OnTrackingLost();
        }
    }

    #endregion // PUBLIC_METHODS

    #region PRIVATE_METHODS

    /// <summary>
    /// screenMenu must be assigned whenever objectActivate4, objectActivate5Size or
    /// objectActivate6type is set, and rendererActivateArray must not be null. The size and type
    /// icons show only when the menu flags allow, but are always hidden on loss.
    /// </summary>
    private void OnTrackingFound()
    {
        if (objectActivate1 != null)
            objectActivate1.active = true;

        if (objectActivate2 != null)
            objectActivate2.active = true;

        if (objectActivate3 != null)
            objectActivate3.active = true;

        // reset if the screen was reserved for crashed
        if (objectActivate4 != null)
        {
            // Follows the menu's crash flag. Clearing bLossRecorded lets the next loss record this
            // object's visibility again.
            objectActivate4.active = screenMenu.bIsScreenCrashActive;
            bLossRecorded = false;
        }

		// show icon for settings size screen
		if (objectActivate5Size != null && screenMenu.bShowScreen3DSize)
			objectActivate5Size.active = true;

		// show icon for settings type screen
		if (objectActivate6type != null && screenMenu.bShowScreen3DType)
			objectActivate6type.active = true;
        
		// show target activators
		for (int i = 0; i < rendererActivateArray.Length; i++)
		{
			if (rendererActivateArray[i] != null)
				rendererActivateArray[i].enabled = true;
		}
		
		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");		
	}

    private void OnTrackingLost()
    {
        if (objectActivate1 != null)
            objectActivate1.active = false;

        if (objectActivate2 != null)
            objectActivate2.active = false;

        if (objectActivate3 != null)
            objectActivate3.active = false;

        // Visibility is recorded and the object hidden only on the first loss after a find.
        if (objectActivate4 != null && bLossRecorded == false)
        {
            bWasCrashedScreenVisible = objectActivate4.active;
            objectActivate4.active = false;
            bLossRecorded = true;
        }

		// hide icon for settings size screen
		if (objectActivate5Size != null)
			objectActivate5Size.active = false;

		// hide icon for settings type screen
		if (objectActivate6type != null)
			objectActivate6type.active = false;
        
		// hide target activators
		for (int i = 0; i < rendererActivateArray.Length; i++)
		{
			if (rendererActivateArray[i] != null)
				rendererActivateArray[i].enabled = false;
		}

		Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
    }
    #endregion // PRIVATE_METHODS
}
