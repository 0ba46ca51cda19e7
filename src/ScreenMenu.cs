/*
 * Drives a gaze-operated menu in the scene. Each frame, Update casts a ray along rayCastOrgin's
 * forward axis and places and scales a loading-circle cursor at the hit. It also runs dwell timers
 * that fire an item's action once the gaze has stayed on that item long enough. The hit collider's
 * tag picks which panel handles the gaze (light levels, movie browser or cinema menu), and its
 * name picks the action: video seeking or playback, the file browser, screen type and size, or the
 * main light. IsMenuEnabled, bChoosingLightLevels and bChoosingNewMovie decide which panels react,
 * while CloseMenu and Close3DBrowser are the shared exits that hide the panels again.
 */
using UnityEngine;

public class ScreenMenu : MonoBehaviour {

	public ScreenBrowser screenBrowser;
	public GameObject screenBrowserTextureObject;
	public GameObject lightTextureObject;
	public BrowserTestWindowCSharp browserTestWindows;

	public GameObject LoadingCircleFull;
	public GameObject LoadingCircle;
	public GameObject LoadingCircleGreen;

	/// <summary>
	/// Dwell time in seconds for a cinema-menu or Pilot action. The cursor turns green after half
	/// of it, and the action fires once it is exceeded.
	/// </summary>
	public float TimeToAprove = 2f;
	/// <summary>
	/// Dwell time in seconds on "backward" or "forward" before seeking starts. Seeking then repeats
	/// every frame while the gaze stays on the item.
	/// </summary>
	public float TimeToRewind = 1f;
	private float CurrentTimeApprove;
	private float CurrentTimeApprovePilot;
	public float fCurrentTimeToRewind;

	public GameObject rayCastOrgin;
	/// <summary>
	/// Cleared when a cinema-menu action fires, and set again only when the gaze leaves the cinema
	/// menu or hits nothing. As a result, each action fires once per gaze visit rather than every
	/// TimeToAprove seconds.
	/// </summary>
	bool bActionEnabled = true;

	public bool IsMenuEnabled = false;

	float fOrginDistanceToScreen = 0;
	Vector3 vOrginScale;

	Vector3 vOrginalPilotPos = Vector3.zero;
	Quaternion vOrginalPilotOrient = Quaternion.identity;
	Vector3 vOrginalCameraPos = Vector3.zero;
	Quaternion vOrginalCameraRotation = Quaternion.identity;

	public Camera sbsLeftCamera;
	public Camera sbsRightCamera;
	GUIStyle counterGUIStyle;
	public CamerasManager cameraManager;

	bool bRestartOrientationCountDownEnabled = false;
	bool bIsLockedCameraPosition = false;
	float fRestarPosAndOrientCurrTime = 0f;
	float fCurrentTimeToRestart = 3f;

	public bool bHitted = false;
	public bool bHittedRunningAction = false;

	public ParticleSystem ApproveParticleSystem;
	public MediaPlayerCtrl videoBehaviour;

	void Start () 
	{
		//Sets the Pilot position and gets it, so that we can reset it later
		vOrginalPilotPos = PilotGameObject.transform.position;
		vOrginalPilotOrient = PilotGameObject.transform.rotation;
		vOrginalCameraPos = Camera.main.transform.position;
		vOrginalCameraRotation = Camera.main.transform.rotation;

		LoadingCircleFull.GetComponent<MeshRenderer>().enabled = true;
		LoadingCircle.GetComponent<MeshRenderer>().enabled = false;
		LoadingCircleGreen.GetComponent<MeshRenderer>().enabled = false;

		//Gets the orgin distance of the screen from the camera
		fOrginDistanceToScreen = (Camera.main.transform.position-transform.position).magnitude;
		vOrginScale = transform.localScale;

		//Inits the children of the menu
		//Turns off all of the meshes, they are turned on when the menu is enabled
		for (int Cur= 0 ; Cur <  transform.childCount;Cur++)
		{
			// Each direct child of the menu must have a MeshRenderer, or GetComponent returns null
			// here and in the other child loops.
			transform.GetChild(Cur).GetComponent<MeshRenderer>().enabled = false;
		}

		//Gets the main fonr and text style
		counterGUIStyle = new GUIStyle();
		counterGUIStyle.normal.textColor = Color.white;
		counterGUIStyle.fontSize = 40;

		// The browser and light-level panels start hidden, with their colliders off, so the ray
		// cannot hit their items until a menu action turns them on.
		for (int Curr= 0 ; Curr <  screenBrowserTextureObject.transform.childCount;Curr++)
		{
			screenBrowserTextureObject.transform.GetChild(Curr).renderer.enabled = false;
			if ( screenBrowserTextureObject.transform.GetChild(Curr).collider != null)
			{
				screenBrowserTextureObject.transform.GetChild(Curr).collider.enabled = false;
			}
		}

		for (int Curr= 0 ; Curr <  lightTextureObject.transform.childCount;Curr++)
		{
			lightTextureObject.transform.GetChild(Curr).renderer.enabled = false;
			if ( lightTextureObject.transform.GetChild(Curr).collider != null)
			{
				lightTextureObject.transform.GetChild(Curr).collider.enabled = false;
			}
		}

		screenSizeObject.active = false;
		screenTypeObject.active = false;

	}

	/// <summary>
	/// Restarts the 3-second head-positioning countdown without locking. When it ends, the menu is
	/// left open, unlike the 6-second countdown started from the LockCamera item.
	/// </summary>
	public void RestartOrientationCountDown()
	{
		bRestartOrientationCountDownEnabled = true;
		fCurrentTimeToRestart = 3f;
		bIsLockedCameraPosition = false;
	}

	void OnGUI()
	{
		GUI.Label(new Rect(0,0,10,10),".");
		if( bRestartOrientationCountDownEnabled)
		{
			// In 2D mode a single label is drawn near the centre; otherwise one copy is drawn in
			// each half of the screen. The count shows (int)time+1, so 2.5 seconds left reads as 3
			// and 0.2 reads as 1.
			if( cameraManager.Is2DCamera() )
			{
				GUI.Label(new Rect(Screen.width/2f-180,Screen.height/2f-100, 50,50), "You have "+((int)fCurrentTimeToRestart+1).ToString()+" seconds\nto set your head in a \ncomfortable position." , counterGUIStyle);
			}
			else
			{
				GUI.Label(new Rect(Screen.width/7f,Screen.height/2f-120, 50,50), "You have "+((int)fCurrentTimeToRestart+1).ToString()+" seconds\nto set your head in a \ncomfortable position.", counterGUIStyle);
				GUI.Label(new Rect(Screen.width/2f+Screen.width/7f,Screen.height/2f-120, 50,50), "You have "+((int)fCurrentTimeToRestart+1).ToString()+" seconds\nto set your head in a \ncomfortable position." , counterGUIStyle);
			}
		}
	}

	/// <summary>
	/// Called once per frame from Update. When the countdown drops below zero it stops, and it
	/// closes the menu only if it was started as a camera lock.
	/// </summary>
	void RunRestartOrientationCounter()
	{
		if( !bRestartOrientationCountDownEnabled )
		{
			return;
		}

		fCurrentTimeToRestart -= Time.deltaTime;
		if(fCurrentTimeToRestart < 0f)
		{
			bRestartOrientationCountDownEnabled = false;
			if(bIsLockedCameraPosition)
			{
				CloseMenu();
			}
		}

	}	

	public GameObject PilotGameObject;

	public GameObject screenCrashObject;

	public GameObject screenTypeObject;
	public GameObject screenSizeObject;

	public bool bShowScreen3DType ;
	public bool bShowScreen3DSize ;


	// Update is called once per frame
	void Update ()
	{
		// Cleared every frame and set only by branches that are timing an action. The cursor
		// texture chosen at the end of Update depends on it.
		bHittedRunningAction = false;

		RunRestartOrientationCounter();

		float fCurrDistance = (Camera.main.transform.position - transform.position).magnitude;
		//Scales the panel size according to its distance from the camera
		if(fLastDistanceToScreen != fCurrDistance )
		{
			fLastDistanceToScreen = fCurrDistance;
			float fScale = fCurrDistance / fOrginDistanceToScreen;
			transform.localScale = vOrginScale * fScale ;
		}

		Vector3 forward = rayCastOrgin.transform.forward;
		forward.Normalize();
		
		Debug.DrawRay(rayCastOrgin.transform.position, forward * 1000,Color.cyan);

		RaycastHit hit;
		// The ray starts one unit ahead of the origin, so hit.distance is measured from there.
		// Colliders within that first unit are not hit.
		Physics.Raycast( new Ray(rayCastOrgin.transform.position+forward,forward), out hit, 10000.0f );	

		//Places the LoadingCircle

		LoadingCircleFull.transform.position = rayCastOrgin.transform.position+rayCastOrgin.transform.forward*4f;
		LoadingCircle.transform.position = LoadingCircleGreen.transform.position = LoadingCircleFull.transform.position;

		//Default is to not show the cross

		if(IsMenuEnabled == false)
		{
			bHitted = false;
			LoadingCircleFull.GetComponent<MeshRenderer>().enabled = false;
		}
		else
		{
			bHitted = true;
		}
		// All three circles are hidden by default here, and the branches below re-enable the one
		// that matches the current state.
		LoadingCircle.GetComponent<MeshRenderer>().enabled = false;
		LoadingCircleGreen.GetComponent<MeshRenderer>().enabled = false;
		LoadingCircleFull.GetComponent<MeshRenderer>().enabled = false;

		if( hit.collider != null)
		{
			// The full circle appears over any collider only while the menu, the light panel or
			// the browser is open.
			if( IsMenuEnabled || bChoosingLightLevels|| bChoosingNewMovie)
				LoadingCircleFull.GetComponent<MeshRenderer>().enabled= true;
			Debug.Log(hit.collider.name);

			// Because the ray starts one unit ahead, this puts the cursor 6 units in front of the
			// hit point. For example, with hit.distance 20 the circle sits 15 units from the
			// origin and the hit point 21 units away.
			LoadingCircleFull.transform.position = rayCastOrgin.transform.position+ rayCastOrgin.transform.forward*(hit.distance-5);
			LoadingCircle.transform.position =  LoadingCircleGreen.transform.position =  LoadingCircleFull.transform.position;

			if(vLastHitPoint != hit.point)
			{
				// The scale is 0.04 times the hit distance, so a hit at 50 units gives a scale of
				// 2. It is recomputed only when the hit point moves.
				LoadingCircle.transform.localScale = LoadingCircleFull.transform.localScale = LoadingCircleGreen.transform.localScale = new Vector3(0.2f*hit.distance*0.2f,0.2f*hit.distance*0.2f,1);
				vLastHitPoint = hit.point;
			}

			// Each dwell timer resets as soon as the gaze leaves its own item, so a selection needs
			// continuous gaze on that item.
			if(hit.collider != lastHitCollider)
			{
				fCurrentLoad3DBrowserTime = fCurrentLighTime = CurrentTimeApprove = CurrentTimeApprovePilot = fCurrentTimeToRewind = 0f;
				lastHitCollider = hit.collider;
			}
			if(hit.collider.tag != "Movie3DBrowserQuad")
				fCurrentLoad3DBrowserTime = 0f;

			if(hit.collider.tag != "LightLevel")
				fCurrentLighTime = 0f;

			if(hit.collider.tag == "LightLevel")
			{
				LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
				LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
				LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;
				fCurrentLighTime += Time.deltaTime;
				// CloseLight needs more than 1 second of dwell. It hides the light panel, shows
				// the menu buttons except the one tagged CinemaMenuE3Restart, and reopens the
				// menu.
				if(hit.collider.name == "CloseLight")
				{
					if(fCurrentLighTime > 1f)
					{
						for (int Curr= 0 ; Curr <  lightTextureObject.transform.childCount;Curr++)
						{
							lightTextureObject.transform.GetChild(Curr).renderer.enabled = false;
							if ( lightTextureObject.transform.GetChild(Curr).collider != null)
							{
								lightTextureObject.transform.GetChild(Curr).collider.enabled = false;
							}
						}

						// When the light levels are closed, all of the menu buttons are displayed
						for (int Cur= 0 ; Cur <  transform.childCount;Cur++)
						{
							if(transform.GetChild(Cur).tag != "CinemaMenuE3Restart")
								transform.GetChild(Cur).GetComponent<MeshRenderer>().enabled = true;
						}
						IsMenuEnabled = true;

						bChoosingLightLevels = false;

						ApproveParticleSystem.Emit(30);
					}
				}
				else
				{
					// Any other light-level item applies its level immediately and again every
					// frame it is gazed at, with no dwell threshold. The collider must carry a
					// LightLevel component.
					int iLL = hit.collider.GetComponent<LightLevel>().Level;
					SetLightLevel(iLL);
				}
			}
			else
			if( hit.collider.tag == "Movie3DBrowserQuad")
			{
				fCurrentLoad3DBrowserTime+= Time.deltaTime;
				LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
				LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
				LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;
				// The hovered file name is cleared every frame and set again below only while a
				// file item is under the gaze.
				screenBrowser.ShowFileName(null);
				if(hit.collider.name == "CloseBrowser")
				{
					if(fCurrentLoad3DBrowserTime > 1f)
					{
						Close3DBrowser();
						ApproveParticleSystem.Emit(30);
					}
				}
				else
				if(hit.collider.name == "Left")
				{
					if(fCurrentLoad3DBrowserTime > 1f)
					{
						// Resetting the timer makes paging repeat about once per second of
						// continued gaze instead of firing every frame.
						fCurrentLoad3DBrowserTime = 0f;
						screenBrowser.ShowPrevPage();
						ApproveParticleSystem.Emit(30);
					}
				}
				else
				if(hit.collider.name == "Right")
				{
					if(fCurrentLoad3DBrowserTime > 1f)
					{
						fCurrentLoad3DBrowserTime = 0f;
						screenBrowser.ShowNextPage();
						ApproveParticleSystem.Emit(30);
					}
				}
				else
				{
					screenBrowser.ShowFileName(hit.collider.transform.gameObject);
					// A file item needs more than 2 seconds of dwell. A thumbnail is saved under
					// the name of the file currently loaded in the player before the new path is
					// played, and an empty path only closes the browser.
					if(fCurrentLoad3DBrowserTime > 2f)
					{
						string fileNameToPlay = screenBrowser.GetVideoPath(hit.collider.transform.gameObject);

						screenBrowser.SaveThumbnail(browserTestWindows.videoBehaviour.m_strFileName);
						if(fileNameToPlay != string.Empty)
						browserTestWindows.PlayVideo(fileNameToPlay);
						fCurrentLoad3DBrowserTime = 0f;
						ApproveParticleSystem.Emit(30);
						Close3DBrowser();
					}
				}
			}
			else
			if( hit.collider.tag == "CinemaMenu" && IsMenuEnabled == true && bRestartOrientationCountDownEnabled == false)
			{
				bHitted = true;
				LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
				LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
				LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;
				bool bContinue = false;
				if( hit.collider.name == "backward")
				{
					bHittedRunningAction = true;
					// Both seek items share fCurrentTimeToRewind. After TimeToRewind seconds,
					// every frame moves the seek position by 1000 in the player's units, so a
					// longer gaze seeks further.
					fCurrentTimeToRewind+= Time.deltaTime;
					if(fCurrentTimeToRewind > TimeToRewind)
					{
						LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=true;
						LoadingCircle.GetComponent<MeshRenderer>().enabled=false;
						LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
						videoBehaviour.SeekTo(videoBehaviour.GetSeekPosition() - 1000);
					}
					bContinue = true;
				}
				else
					if( hit.collider.name == "forward")
				{
					bHittedRunningAction = true;
					fCurrentTimeToRewind+= Time.deltaTime;
					if(fCurrentTimeToRewind > TimeToRewind)
					{
						LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=true;
						LoadingCircle.GetComponent<MeshRenderer>().enabled=false;
						LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
						videoBehaviour.SeekTo(videoBehaviour.GetSeekPosition() + 1000);
					}
					bContinue = true;
				}
				else
				{
					fCurrentTimeToRewind = 0f;
				}

				// While a seek item is gazed at, Update ends here. The Pilot check and the cursor
				// texture choice at the end are skipped for that frame.
				if(bContinue)
				{
					return;
				}

				if( bActionEnabled == true)
				{
					bHittedRunningAction = true;
					LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
					LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
					LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;

					CurrentTimeApprove += Time.deltaTime;

					// With the default TimeToAprove of 2, the circle stays grey up to 1 second,
					// turns green after that, and the action fires once 2 seconds are passed.
					if(CurrentTimeApprove > TimeToAprove*0.5f)
					{
						LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=true;
						LoadingCircle.GetComponent<MeshRenderer>().enabled=false;
					}
					else if(CurrentTimeApprove < TimeToAprove*0.5f)
					{
						LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;
						LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
					}
					
					if(CurrentTimeApprove > TimeToAprove)
					{
						ApproveParticleSystem.Emit(30);
						CurrentTimeApprove = 0f;
						bActionEnabled = false;
						// CameraOrient and LockCamera start the countdown with 3 and 6 seconds.
						// Only LockCamera makes the countdown close the menu when it ends.
						if(hit.collider.name == "CameraOrient")
						{
							bRestartOrientationCountDownEnabled = true;
							fCurrentTimeToRestart = 3f;
							bIsLockedCameraPosition = false;
						}
						else
						if(hit.collider.name == "LockCamera")
						{
							bRestartOrientationCountDownEnabled = true;
							fCurrentTimeToRestart = 6f;
							bIsLockedCameraPosition = true;
						}
							// This name chain is not joined to the countdown branches by else, so
							// it is tested for every item whose dwell completes.
							if( hit.collider.name == "Chair")
							{
							}
							else
								if( hit.collider.name == "Open")
						{
						} 
						else 
								if( hit.collider.name == "pause")
						{
							videoBehaviour.Pause();

						} 
						else 
									if( hit.collider.name == "play")
						{
							videoBehaviour.Play();
						} 
										else 
										if( hit.collider.name == "exit")
						{
							CloseMenu();
						} 
										else 
											if( hit.collider.name == "stop")
						{
							videoBehaviour.SeekTo(0);
						} 
											else 
											if( hit.collider.name == "Folder")
						{
							// Folder shows the file browser and its colliders and sets
							// bChoosingNewMovie, so the full cursor keeps showing while the menu
							// state changes.
							for (int Curr= 0 ; Curr <  screenBrowserTextureObject.transform.childCount;Curr++)
							{
								screenBrowserTextureObject.transform.GetChild(Curr).renderer.enabled = true;
								if ( screenBrowserTextureObject.transform.GetChild(Curr).collider != null)
								{
									screenBrowserTextureObject.transform.GetChild(Curr).collider.enabled = true;
								}
							}

							bChoosingNewMovie = true;

						} 
											else 
											if( hit.collider.name == "Bulb")
						{
							// Bulb shows the light-level panel and then closes the menu.
							// bChoosingLightLevels keeps the full cursor visible while a level is
							// chosen.
							for (int Curr= 0 ; Curr <  lightTextureObject.transform.childCount;Curr++)
							{
								lightTextureObject.transform.GetChild(Curr).renderer.enabled = true;
								if ( lightTextureObject.transform.GetChild(Curr).collider != null)
								{
									lightTextureObject.transform.GetChild(Curr).collider.enabled = true;
								}
							}
							CloseMenu();

							bChoosingLightLevels = true;
						} 
											else 
											if( hit.collider.name == "Cube_2_2_2")
						{
							// Cube_2_2_2 swaps the animated screen for the screen-type panel.
							// CloseScreenType then opens the size panel, and CloseScreenSize
							// closes the menu, giving a type-then-size sequence.
							screenCrashObject.active = false;
							bIsScreenCrashActive = false;
							screenTypeObject.active = true;
							bShowScreen3DType = true;
						} 
											else 
											if( hit.collider.name == "Cube_1")
						{
							// Cube_1 swaps the animated screen for the file browser, which is the
							// same panel the Folder item opens.
							screenCrashObject.active = false;
							bIsScreenCrashActive = false;

							for (int Curr= 0 ; Curr <  screenBrowserTextureObject.transform.childCount;Curr++)
							{
								screenBrowserTextureObject.transform.GetChild(Curr).renderer.enabled = true;
								if ( screenBrowserTextureObject.transform.GetChild(Curr).collider != null)
								{
									screenBrowserTextureObject.transform.GetChild(Curr).collider.enabled = true;
								}
							}
							bChoosingNewMovie = true;
							bIsScreenBrowseActive = true;
						}
											else 
											if( hit.collider.name == "0screenType")
						{
							browserTestWindows.SetScreenType(0);
						}
										else 
										if( hit.collider.name == "1screenType")
						{
							browserTestWindows.SetScreenType(1);
						}
										else 
										if( hit.collider.name == "2screenType")
						{
							browserTestWindows.SetScreenType(2);
						}
										else 
										if( hit.collider.name == "0screenSize")
						{
							browserTestWindows.SetScreenSize(0);
						}
										else 
										if( hit.collider.name == "1screenSize")
						{
							browserTestWindows.SetScreenSize(1);
						}
										else 
										if( hit.collider.name == "2screenSize")
						{
							browserTestWindows.SetScreenSize(2);
						}
										else 
										if( hit.collider.name == "3screenSize")
						{
							browserTestWindows.SetScreenSize(3);
						}
										else 
										if( hit.collider.name == "CloseScreenSize")
						{
							screenSizeObject.active = false;
							bShowScreen3DSize = false;
							CloseMenu();
						}
										else 
										if( hit.collider.name == "CloseScreenType")
						{
							screenTypeObject.active = false;
							bShowScreen3DType = false;
							screenSizeObject.active = true;
							bShowScreen3DSize = true;
						}
					}

				}

			}
			else
			{
				// Reached when the hit is not an active cinema-menu item. The approve and seek
				// timers clear and actions are re-armed for the next visit.
				CurrentTimeApprove = 0f;
				fCurrentTimeToRewind =0f;
				bActionEnabled = true;
			}
			if( IsMenuEnabled==false && hit.collider.tag == "PilotCrossShowerTag")
			{
				bHitted = true;
				LoadingCircleFull.GetComponent<MeshRenderer>().enabled=true;
			}

			if( hit.collider.tag == "CinemaMenu")
			{

				// The Pilot item is the way into the menu. After more than TimeToAprove seconds of
				// gaze while the menu is closed, it shows the animated screen, plays its animation
				// and sets IsMenuEnabled.
				if(  hit.collider.name == "Pilot" && IsMenuEnabled==false)
				{
					bHittedRunningAction = true;
					bHitted = true;
					CurrentTimeApprovePilot+=Time.deltaTime;
					LoadingCircle.GetComponent<MeshRenderer>().enabled=true;
					LoadingCircleFull.GetComponent<MeshRenderer>().enabled=false;
					LoadingCircleGreen.GetComponent<MeshRenderer>().enabled=false;
					if(CurrentTimeApprovePilot > TimeToAprove)
					{
						screenCrashObject.active = true;
						bIsScreenCrashActive = true;
						screenCrashObject.animation.CrossFade("C4D Animation Take");
						IsMenuEnabled = true;
						ApproveParticleSystem.Emit(30);
					}
				}
			}
			else
			{ 
			// The Pilot timer clears whenever the gaze is on anything not tagged CinemaMenu.
			CurrentTimeApprovePilot = 0f;
			}
		}
		else
		{
			// With no hit, every cinema-menu timer resets and lastHitCollider is cleared, so
			// gazing back at the same item restarts its dwell from zero.
			CurrentTimeApprove = 0f;
			fCurrentTimeToRewind =0f;
			bActionEnabled = true;
			lastHitCollider = null;

		}

		// The grey circle texture is used while something is targeted. The green texture overrides
		// it while an action is being timed, and crosTex keeps its last value otherwise.
		if(bHitted)
			crosTex  = LoadingCircle.GetComponent<MeshRenderer>().material.mainTexture;
		if(bHittedRunningAction)
			crosTex  = LoadingCircleGreen.GetComponent<MeshRenderer>().material.mainTexture;

	}

	/// <summary>
	/// Holds the texture of the circle that matches the current gaze state and is updated at the
	/// end of each Update.
	/// </summary>
	public Texture crosTex;

	/// <summary>
	/// Starts at 0, so the first Update always applies a scale.
	/// </summary>
	float fLastDistanceToScreen = 0;

	float fCurrentLoad3DBrowserTime = 0;
	float fCurrentLighTime = 0;

	bool bChoosingLightLevels = false;
	bool bChoosingNewMovie = false;

	public bool bIsScreenCrashActive = false;
	public bool bIsScreenBrowseActive = false;

	public Light mainLight;
	/// <summary>
	/// Index of the tile currently marked as chosen. It starts at 4, so lightLevels needs at least
	/// five entries before the first SetLightLevel call.
	/// </summary>
	int iLightLevel = 4;
	public LightLevel[] lightLevels;
	public Texture2D emptyLighLevel;
	public Texture2D choosedLighLevel;

	/// <summary>
	/// Lets the cursor scale be recomputed only when the hit point changes.
	/// </summary>
	Vector3 vLastHitPoint = Vector3.zero;
	/// <summary>
	/// Collider hit in the previous frame. A change of collider zeroes every dwell timer in Update.
	/// </summary>
	Collider lastHitCollider = null;

	/// <summary>
	/// Does nothing when no light is assigned. Otherwise it unmarks the previous tile, sets
	/// intensity to 0.225 per level (level 4 gives 0.9), and marks the new tile, so iLevel must be
	/// a valid index into lightLevels.
	/// </summary>
	public void SetLightLevel(int iLevel)
	{
		if(mainLight == null)
			return;

		lightLevels[iLightLevel].renderer.material.mainTexture = emptyLighLevel;
		mainLight.intensity = iLevel * 0.225f;
		iLightLevel = iLevel;
		lightLevels[iLightLevel].renderer.material.mainTexture = choosedLighLevel;
	}

	public int GetLightLevel()
	{
		return iLightLevel;
	}

	/// <summary>
	/// Hides the browser and its colliders, then shows the menu buttons. The CloseMenu call that
	/// follows hides all buttons again and clears IsMenuEnabled.
	/// </summary>
	void Close3DBrowser()
	{
		bChoosingNewMovie = false;

		fCurrentLoad3DBrowserTime = 0f;

		for (int Curr= 0 ; Curr <  screenBrowserTextureObject.transform.childCount;Curr++)
		{
			screenBrowserTextureObject.transform.GetChild(Curr).renderer.enabled = false;
			if ( screenBrowserTextureObject.transform.GetChild(Curr).collider != null)
			{
				screenBrowserTextureObject.transform.GetChild(Curr).collider.enabled = false;
			}
		}
		
		// When the browser is closed, all of the menu buttons are displayed
		for (int Cur= 0 ; Cur <  transform.childCount;Cur++)
		{
			if(transform.GetChild(Cur).tag != "CinemaMenuE3Restart")
				transform.GetChild(Cur).GetComponent<MeshRenderer>().enabled = true;
		}
		CloseMenu();
	}

	/// <summary>
	/// Shared exit used by the exit item, the countdown, Bulb, CloseScreenSize and Close3DBrowser.
	/// It also clears the Pilot timer and stops and hides the animated screen.
	/// </summary>
	void CloseMenu()
	{
		// When the menu close, all of the menu buttons are turned off
		for (int Cur= 0 ; Cur <  transform.childCount;Cur++)
		{
			transform.GetChild(Cur).GetComponent<MeshRenderer>().enabled = false;
		}
		IsMenuEnabled = false;
		CurrentTimeApprovePilot = 0f;
		screenCrashObject.animation.Stop();
		screenCrashObject.active = false;
		bIsScreenCrashActive = false;
	}
}
