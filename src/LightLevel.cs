using UnityEngine;

/// <summary>
/// One light-level button of the gaze menu; ScreenMenu reads its level when it is gazed at.
/// </summary>
public class LightLevel : MonoBehaviour {

	public int Level;
}
