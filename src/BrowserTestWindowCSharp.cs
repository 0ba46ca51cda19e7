/*
 * Drives a touch menu that browses local storage for video files, lets the user pick a screen
 * model, a screen size and a 2D or 3D lens mode, and then hands the chosen file to the media
 * player. One enum field holds the current menu screen. OnGUINew draws that screen's buttons each
 * frame, and Update handles Escape and the rows clicked in guiTouchScroll. Button handlers move
 * forward between screens and BackAction steps back. ShowDirContent fills four parallel path lists
 * through SearchDirForFiles and turns them into scroll rows whose object index points back into
 * those lists. Settings are kept as one-value-per-line text files under
 * Application.persistentDataPath: they are read in Awake and Start and rewritten whenever they
 * change, while coroutines handle the resume seek, the thumbnail capture and a playback timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.IO;

public class BrowserTestWindowCSharp : MonoBehaviour {
	
	
	
	/// <summary>
	/// FilePaths and FilePathsShort are parallel lists: the same index holds a file's full path and
	/// the text after its last '/'. DirPaths and DirPathsShort pair up the same way for folders.
	/// ShowDirContent replaces all four, and a clicked row's iObjectIndex indexes into them.
	/// </summary>
	private List<String> FilePaths = null;
	private List<String> FilePathsShort = null;
	private List<String> DirPaths = null;
	private List<String> DirPathsShort = null;
	
	
	public MediaPlayerCtrl videoBehaviour;
	public GameObject MenuBackground; 
	public GUITouchScroll guiTouchScroll;
	public CamerasManager cameraManager;
	public FPSShower fpsShower;
	public MenuBackgroundManager menuBackgroundManager;
	public ScreenMenu screenMenu;
	public SBS_Camera sbsCamera;
	
	public GUIStyle defaultButtonStyle;
	public Texture2D chooseMovieTexture;
	public Texture2D chooseScreenTexture;
	public Texture2D fenredexTexture;
	public Texture2D backButtonTexture;
	public Texture2D defaultButtonTexture;
	public Texture2D startButtonTexture;
	public Texture2D playButtonTexture;
	
	public Texture2D screenBackTex;
	public Texture2D retroScreen, lcdScreen, curvedScreen;
	public Texture2D screen36, screen48, screen55, screen80;
	public Texture2D optionQuad;
	public Texture2D scaleOptionsTex;
	
	/// <summary>
	/// Cinema options puting
	/// </summary>
	public Texture2D putPhoneOnFlat;
	public Texture2D putWatchOnFlat;
	public Texture2D putObramowka;
	public Texture2D[] putWatchNumbers;
	public Texture2D movie3DlensTex;
	public Texture2D movie3DlensTexLimited;
	public Texture2D movie2DlensTex;
	public Texture2D movie2DsourceTex;
	public Texture2D movie3DXsourceTex;
	public Texture2D movie3DYsourceTex;
	public Texture2D movieResumeTex;
	public Texture2D moviePlayTex;
	public GameObject oldScreenObj, lcdScreenObj, curvedScreenObj;
	public GameObject scaleCinema;
	/// <summary>
	/// Holds each child of scaleCinema at the local scale it had in Start. SetScreenSize multiplies
	/// these stored values instead of the current scale, so picking sizes over and over never
	/// compounds. The array must be filled before the first SetScreenSize call.
	/// </summary>
	private Vector3[] scaleCinemaOrginalScale;
	
	public Texture2D buyProTexture;
	
	
	/// <summary>
	/// MovieName -> OffsetSeekPosition
	/// </summary>
	private List<KeyValuePair<string, int>> kvResumeMovieNamesOffset;

	
	/// <summary>
	/// iCurrentScreenType 0..2 picks one of the three screen objects, and iCurrentScreenSize 0..3
	/// picks a scale multiplier. Both stay 1 until the screen options file is loaded in Start.
	/// </summary>
	private int iCurrentScreenType = 1, iCurrentScreenSize = 1;
	public ScreenBrowser screenBrowser;
	
	private enum EMenuScreenType {MAIN_MENU, CHOOSE_MOVIE, CHOOSE_SCREEN, CHOOSE_SIZE, PLAY_MOVIE_OPTIONS, MOVIE_PLAYING};
	private EMenuScreenType eCurrentScreen;
	
	/// <summary>
	/// Each name starts with '/' because it is appended straight onto
	/// Application.persistentDataPath with no separator.
	/// </summary>
	private string strCallibrationDataFileName = "/CallibrationDataNew_ReleaseCandidate11_8";
	private string strMovieResumeFileName = "/MovieResumeDataFile";
	private string strLastChoosenDirFileName = "/LastChoosenDirectory2_update123";
	private string strCinemaOptionsFileName = "/cinemaOptions_2";
	private string strTVScreenOptions = "/tvScreenOptions_2";
	/// <summary>
	/// Paths are split only on '/'. The backslash form is handled only for the literal "D:\" root,
	/// both here and in ShowBackDirectory.
	/// </summary>
	private char slashCharacter = '/';
	private string strCurrentDir = String.Empty;
	private bool bShowGUI = true;
	
    private bool bResumeFilePlay = false;
	
	/// <summary>
	/// ApplyCinemaOptions divides iSoundVolumeIndex by 9, so 9 gives volume 1.0 and 4 gives about
	/// 0.44. iLightIntensityIndex goes to screenMenu.SetLightLevel. In this class
	/// iCamer3DEffectIndex is only saved and loaded.
	/// </summary>
	private int iCamer3DEffectIndex = 4;
	private int iSoundVolumeIndex = 9;
	private int iLightIntensityIndex = 4;
	/// <summary>
	/// Lens index 0 is 2D and 1 is 3D. Source type 0 is a plain source, 1 is split along X and 2 is
	/// split along Y. The source type only counts when the 3D lens is chosen, and picking the 2D
	/// lens resets it to 0.
	/// </summary>
	private int iCurrentSelectedLensIndex = 0;
	private int iCurrentSelectedMovieSourceTypeIndex = 0;
	
	/// <summary>
	/// Saved when the user enters a subfolder and restored by ShowBackDirectory. Only the latest
	/// value is kept, not one per level.
	/// </summary>
	private Vector2 vBackButtonScrollPosition = Vector2.zero;
	private bool bAplicationStarted = true;
	private string strMovieFileToPlay = String.Empty;
	
	/// <summary>
	/// An empty path builds the root list. That list gets at most one internal-storage entry (the
	/// first of four candidates that exists), at most one external-card entry, and the USB path.
	/// Any other path is listed as its folders followed by its matching video files. The lists are
	/// only appended to, so the caller must reset them first.
	/// </summary>
	void SearchDirForFiles(string strDirToSearch)
	{
		if(strDirToSearch == String.Empty)
		{	
			if(System.IO.Directory.Exists("D:\\"))
			{
				DirPaths.Add("D:\\");
				DirPathsShort.Add("D:\\");
			}
			else
			if(System.IO.Directory.Exists("/sdcard/"))
			{
				DirPaths.Add("/sdcard");
				DirPathsShort.Add("/sdcard");
			}
			else
			if(System.IO.Directory.Exists("/storage/sdcard0/"))
			{
				DirPaths.Add("/storage/sdcard0");
				DirPathsShort.Add("/storage/sdcard0");
			}
			else
			if(System.IO.Directory.Exists("/mnt/sdcard/"))
			{
				DirPaths.Add("/mnt/sdcard");
				DirPathsShort.Add("/mnt/sdcard");
			}
			
			
			// GetFiles works as a readability probe. If a card is mounted but can't be listed, it
			// throws, and the entry is left out because the exception is swallowed before the Add
			// calls run.
			if(System.IO.Directory.Exists("/storage/extSdCard/"))
			{
				try {
					DirectoryInfo dirInfo = new DirectoryInfo("/storage/extSdCard");
					dirInfo.GetFiles();
					DirPaths.Add("/storage/extSdCard");
					DirPathsShort.Add("/storage/extSdCard");
				}
				catch(System.Exception e)
				{
					
				}
			}
			else
			if(System.IO.Directory.Exists("/storage/sdcard1/"))
			{	
				try {
					DirectoryInfo dirInfo = new DirectoryInfo("/storage/sdcard1");
					dirInfo.GetFiles();
					DirPaths.Add("/storage/sdcard1");
					DirPathsShort.Add("/storage/sdcard1");
				}
				catch(System.Exception e)
				{
					
				}
			}
			else
			if(System.IO.Directory.Exists("/mnt/extSdCard/"))
			{	
				try {
					DirectoryInfo dirInfo = new DirectoryInfo("/mnt/extSdCard");
					dirInfo.GetFiles();
					DirPaths.Add("/mnt/extSdCard");
					DirPathsShort.Add("/mnt/extSdCard");
				}
				catch(System.Exception e)
				{
					
				}
			}
			
			if(System.IO.Directory.Exists("/storage/usbcard1/"))
			{	
				try {
					DirectoryInfo dirInfo = new DirectoryInfo("/storage/usbcard1");
					dirInfo.GetFiles();
					DirPaths.Add("/storage/usbcard1");
					DirPathsShort.Add("/storage/usbcard1");
				}
				catch(System.Exception e)
				{
					
				}
			}
			return;
		}
		// A path that begins with '.' gives no entries at all.
		if(strDirToSearch.Length > 0 && strDirToSearch[0] == '.')
			return;
		
		// This check returns before any folder or file is added, so a hidden or system folder
		// lists as empty.
		DirectoryInfo dirInfoZwykly = new DirectoryInfo(strDirToSearch);
		// Hidden and System folders give an empty listing, except the "D:\" root.
		if((dirInfoZwykly.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden
			|| (dirInfoZwykly.Attributes & FileAttributes.System) == FileAttributes.System)
		{
			if(strDirToSearch != "D:\\")
				return;
		}
		
		// Folders whose names don't start with '.' are added first, in GetDirectories order.
		// Dot-folders are added afterwards by the reverse loop below, so they sit at the end in
		// reverse order.
		string[] dirs = System.IO.Directory.GetDirectories(strDirToSearch);
		foreach(var dir in dirs)
		{	
			Debug.Log(dir + dir[0]);
			
			// The short name is the text after the last '/'. A path with no '/', such as
			// "D:\Movies", gives LastIndexOf -1, so the whole string is kept.
			int lastSlashIndex = dir.LastIndexOf(slashCharacter);
			string shortDir = dir.Substring(lastSlashIndex + 1, dir.Length - lastSlashIndex - 1);
			if(shortDir[0] == '.')
				continue;
			
			
			DirPaths.Add(dir);
			DirPathsShort.Add(shortDir);
			
		}
		
		for(int i = dirs.Length - 1; i >= 0; --i)
		{
			string dir = dirs[i];
			int lastSlashIndex = dir.LastIndexOf(slashCharacter);
			string shortDir = dir.Substring(lastSlashIndex + 1, dir.Length - lastSlashIndex - 1);
			
			if(shortDir[0] != '.')
				continue;
			
			
			DirPaths.Add(dir);
			DirPathsShort.Add(shortDir);
		}
		
		
		
		// Matching uses Contains on the lowercased full path, not just the extension. Any path
		// containing ".meta" is dropped, and a path with ".mp4" anywhere in it, including a folder
		// segment, is kept.
		string[] files = System.IO.Directory.GetFiles(strDirToSearch);
		foreach(var file in files)
		{
			string lcFile = file.ToLower();
			if(lcFile.Contains(".meta")
				|| (!lcFile.Contains(".m4p")
					&& !lcFile.Contains(".mp4")
					&& !lcFile.Contains(".m4v")
					 && !lcFile.Contains(".avi")
					 && !lcFile.Contains(".mkv")))
				continue;
			
			int lastSlashIndex = file.LastIndexOf(slashCharacter);
			string shortFile = file.Substring(lastSlashIndex + 1, file.Length - lastSlashIndex - 1);
			
			FilePaths.Add(file);
			FilePathsShort.Add(shortFile);
		}
	}
	
	
	/// <summary>
	/// Lists a folder into the scroll view and returns false, without changing strCurrentDir, if a
	/// non-empty path doesn't exist. "/storage" and "/mnt" are treated as the root list. Row 0 is
	/// always the "..\" up row with index 9999. Folder rows come next, then file rows, and each
	/// group's object index restarts at 0. Example: 2 folders and 3 files make 6 rows: the up row,
	/// folders at indices 0-1, then files at indices 0-2. The isFileButton flag tells which list an
	/// index belongs to.
	/// </summary>
	bool ShowDirContent(String strDirPath)
	{	
		if(strDirPath == "/storage" || strDirPath == "/mnt")
			strDirPath = string.Empty;
		Debug.Log("Showing Dir Content: " + strDirPath);
			
		// The lists are replaced before the existence check, so a false return still leaves them
		// empty until the caller lists something else.
		FilePaths = new List<String>();
		FilePathsShort = new List<String>();
		
		DirPaths = new List<String>();
		DirPathsShort = new List<String>();
		
		if(strDirPath != String.Empty && !System.IO.Directory.Exists(strDirPath))
			return false;
		
		strCurrentDir = strDirPath;
		// A folder that can't be read gives an empty listing, as a hidden one does.
		try {
			SearchDirForFiles(strDirPath);
		}
		catch(System.Exception e)
		{
			
		}
		
		// The count includes one extra row for the up entry.
		int iNumRows = DirPathsShort.Count + FilePathsShort.Count;
		guiTouchScroll.SetNumRows(iNumRows + 1);
		int rowIndex = 0;
		
		
		guiTouchScroll.SetRow(rowIndex, 9999, "..\\", false);
		++rowIndex;
		
		int iObjIndex = 0;
		foreach(var dir in DirPathsShort)
		{
			guiTouchScroll.SetRow(rowIndex, iObjIndex, dir, false);
			++rowIndex;
			++iObjIndex;
		}
		
		iObjIndex = 0;
		foreach(var file in FilePathsShort)
		{
			guiTouchScroll.SetRow(rowIndex, iObjIndex, file, true);
			++rowIndex;
			++iObjIndex;
		}
		
		// The shown path is written even when it is the empty root, and Awake reopens it on the
		// next launch.
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strLastChoosenDirFileName);
		sw.WriteLine(strDirPath);
		sw.Close();
		return true;
	}
	
	/// <summary>
	/// Maps each screen to the one before it. Entering the movie list turns scrolling on and
	/// leaving it turns scrolling off, because Update ignores row clicks while scrolling is off.
	/// Leaving playback first reads the light level from screenMenu so a change made during the
	/// movie gets saved. The thumbnail and seek position are saved before Pause, and then the menu
	/// background and 2D camera come back.
	/// </summary>
	private void BackAction()
	{
		if(eCurrentScreen == EMenuScreenType.MAIN_MENU)
		{
			
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_SCREEN)
		{
			eCurrentScreen = EMenuScreenType.MAIN_MENU;
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_SIZE)
		{
			eCurrentScreen = EMenuScreenType.CHOOSE_SCREEN;
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_MOVIE)
		{
			eCurrentScreen = EMenuScreenType.MAIN_MENU;
			guiTouchScroll.bEnabledScroll = false;
		}
		else if(eCurrentScreen == EMenuScreenType.PLAY_MOVIE_OPTIONS)
		{
			eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
			guiTouchScroll.bEnabledScroll = true;
		}
		else if(eCurrentScreen == EMenuScreenType.MOVIE_PLAYING)
		{
			iLightIntensityIndex = screenMenu.GetLightLevel();
			
			SaveToFileCinemaOptions();
			screenBrowser.SaveThumbnail(videoBehaviour.m_strFileName);
			SaveSeekPositionToFile();
			videoBehaviour.Pause();
			
			guiTouchScroll.bEnabledScroll = true;
			MenuBackground.active = true;
			eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
			cameraManager.Set2DCamera();
			
			strMovieFileToPlay = String.Empty;
			
			menuBackgroundManager.PlayBackLoop();
		}
			
	}
	
	/// <summary>
	/// Writes three lines in a fixed order (3D effect, volume, light), and Awake reads them back in
	/// that same order.
	/// </summary>
	private void SaveToFileCinemaOptions()
	{
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strCinemaOptionsFileName);
		sw.WriteLine(iCamer3DEffectIndex);
		sw.WriteLine(iSoundVolumeIndex);
		sw.WriteLine(iLightIntensityIndex);
		
		sw.Close();
	}
		
	/// <summary>
	/// Immediate-mode menu, run on every OnGUI call. Nothing is drawn during playback or until the
	/// intro has reached 1. All buttons share defaultButtonStyle, and its background is set just
	/// before each GUI.Button so each one shows its own texture. Every rect is a fraction of
	/// Screen.width or Screen.height, so the layout scales with resolution.
	/// </summary>
	void OnGUINew()
	{
		if(eCurrentScreen == EMenuScreenType.MOVIE_PLAYING)
		{
			return ;
		}
		
		if(menuBackgroundManager.GetInitMoviePlayPercentage() < 1)
			return ;
		
		if(IsFreeVersion.IsFree && eCurrentScreen == EMenuScreenType.PLAY_MOVIE_OPTIONS)
		{
			// In the free build this extra button sits in the top-right of the lens and source
			// options screen and opens a store page.
			defaultButtonStyle.normal.background = buyProTexture;
			if(GUI.Button(new Rect(Screen.width * 0.8333333f, Screen.height * 0.046296295f, Screen.width * 0.13333334f, Screen.height * 0.23703703f), string.Empty, defaultButtonStyle))
			{
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cinemaviewer");
			}
		}
		
		if(eCurrentScreen == EMenuScreenType.MAIN_MENU)
		{
			Vector2 buttonSizeScreenRes = new Vector2(Screen.width * 0.1432f, Screen.height * 0.2574f);
			
			defaultButtonStyle.normal.background = chooseMovieTexture;
			// Only the movie list turns scrolling on. Update handles clicked rows only while it is
			// on.
			if(GUI.Button(new Rect(0.765f * Screen.width, 0.147f * Screen.height, buttonSizeScreenRes.x, buttonSizeScreenRes.y), string.Empty, defaultButtonStyle))
			{
				guiTouchScroll.bEnabledScroll = true;
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
			}
					
			defaultButtonStyle.normal.background = chooseScreenTexture;
			if(GUI.Button(new Rect(0.765f * Screen.width, 0.382f * Screen.height, buttonSizeScreenRes.x, buttonSizeScreenRes.y), string.Empty, defaultButtonStyle))
			{
				eCurrentScreen = EMenuScreenType.CHOOSE_SCREEN;
			}		
			
			defaultButtonStyle.normal.background = fenredexTexture;
			if(GUI.Button(new Rect(0.765f * Screen.width, 0.625f * Screen.height, buttonSizeScreenRes.x, buttonSizeScreenRes.y), string.Empty, defaultButtonStyle))
			{	
				Application.OpenURL("http://www.studio.example");
			}
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_MOVIE)
		{
			defaultButtonStyle.normal.background = backButtonTexture;
			if(GUI.Button(new Rect(0.065f * Screen.width, 0.69f * Screen.height , Screen.width * 0.1593750f, Screen.height * 0.28333333f), string.Empty, defaultButtonStyle))
			{	
				BackAction();
			}
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_SCREEN)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width,Screen.height), screenBackTex);
			
			// optionQuad is drawn behind the current choice as a highlight, before the buttons so
			// they render on top of it.
			if(iCurrentScreenType == 0)
			{
				GUI.DrawTexture(new Rect(0.072f * Screen.width, 0.428f * Screen.height, Screen.width * 0.17135416f, Screen.height * 0.22685185f), optionQuad);
			}
			else
			if(iCurrentScreenType == 1)
			{
				GUI.DrawTexture(new Rect(0.372f * Screen.width, 0.405f*Screen.height,Screen.width * 0.26562500f, Screen.height * 0.25740740f), optionQuad);
			}
			else
			if(iCurrentScreenType == 2)
			{
				GUI.DrawTexture(new Rect(0.725f * Screen.width, 0.408f * Screen.height,Screen.width * 0.24479167f, Screen.height * 0.25648147f), optionQuad);
			}
			
			defaultButtonStyle.normal.background = retroScreen;
			// Picking a screen model applies it and saves it at once through SetScreenType, then
			// moves on to size selection.
			if(GUI.Button(new Rect(0.078f * Screen.width, 0.437f * Screen.height,Screen.width * 0.1609375f, Screen.height * 0.20833333f), string.Empty, defaultButtonStyle))
			{
				
				eCurrentScreen = EMenuScreenType.CHOOSE_SIZE;
				SetScreenType(0);
			}
			
			
			defaultButtonStyle.normal.background = lcdScreen;
			if(GUI.Button(new Rect(0.378f * Screen.width, 0.417f * Screen.height,Screen.width * 0.25520834f, Screen.height * 0.23888889f), string.Empty, defaultButtonStyle))
			{	
				eCurrentScreen = EMenuScreenType.CHOOSE_SIZE;
				SetScreenType(1);
			}
			
			defaultButtonStyle.normal.background = curvedScreen;
			if(GUI.Button(new Rect(0.731f * Screen.width, 0.417f * Screen.height,Screen.width * 0.23437500f, Screen.height * 0.23796296f), string.Empty, defaultButtonStyle))
			{
				
				eCurrentScreen = EMenuScreenType.CHOOSE_SIZE;
				SetScreenType(2);
			}
			
			defaultButtonStyle.normal.background = backButtonTexture;
			if(GUI.Button(new Rect(0.065f * Screen.width, 0.69f * Screen.height , Screen.width * 0.1593750f, Screen.height * 0.28333333f), string.Empty, defaultButtonStyle))
			{	
				BackAction();
			}
		}
		else if(eCurrentScreen == EMenuScreenType.CHOOSE_SIZE)
		{
			GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width ,Screen.height ), screenBackTex);
			
			if(iCurrentScreenSize == 0)
			{
				GUI.DrawTexture(new Rect(0.238f * Screen.width, 0.468f*Screen.height,Screen.width * 0.09531250f, Screen.height * 0.16851851f), optionQuad);
			}
			else
			if(iCurrentScreenSize == 1)
			{
				GUI.DrawTexture(new Rect(0.375f * Screen.width, 0.452f * Screen.height,Screen.width * 0.1078125f, Screen.height * 0.19074073f), optionQuad);
			}
			else
			if(iCurrentScreenSize == 2)
			{
				GUI.DrawTexture(new Rect(0.5085f * Screen.width, 0.422f * Screen.height,Screen.width * 0.12552084f, Screen.height * 0.22314815f), optionQuad);
			}
			else
			if(iCurrentScreenSize == 3)
			{
				GUI.DrawTexture(new Rect(0.652f * Screen.width, 0.390f*Screen.height,Screen.width * 0.14270833f, Screen.height * 0.25370370f), optionQuad);
			}
			
			defaultButtonStyle.normal.background = screen36;
			// Picking a size goes straight to the movie list rather than back to the main menu.
			if(GUI.Button(new Rect(0.243f * Screen.width, 0.478f * Screen.height,Screen.width * 0.08489583f, Screen.height * 0.15f), string.Empty, defaultButtonStyle))
			{
				SetScreenSize(0);
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
				guiTouchScroll.bEnabledScroll = true;
			}
			
			defaultButtonStyle.normal.background = screen48;
			if(GUI.Button(new Rect(0.38f * Screen.width, 0.462f * Screen.height,Screen.width * 0.09739583f, Screen.height * 0.17222223f), string.Empty, defaultButtonStyle))
			{
				SetScreenSize(1);
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
				guiTouchScroll.bEnabledScroll = true;
			}
			defaultButtonStyle.normal.background = screen55;
			if(GUI.Button(new Rect(0.514f * Screen.width, 0.430f * Screen.height,Screen.width * 0.11510417f, Screen.height * 0.20462963f), string.Empty, defaultButtonStyle))
			{
				SetScreenSize(2);
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
				guiTouchScroll.bEnabledScroll = true;
			}
			
			defaultButtonStyle.normal.background = screen80;
			if(GUI.Button(new Rect(0.658f * Screen.width,0.400f * Screen.height,Screen.width * 0.13229166f, Screen.height * 0.23518519f), string.Empty, defaultButtonStyle))
			{
				SetScreenSize(3);
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
				guiTouchScroll.bEnabledScroll = true;
			}
			
			defaultButtonStyle.normal.background = backButtonTexture;
			if(GUI.Button(new Rect(0.065f * Screen.width, 0.69f * Screen.height , Screen.width * 0.1593750f, Screen.height * 0.28333333f), string.Empty, defaultButtonStyle))
			{	
				BackAction();
			}
		}
		else if(eCurrentScreen == EMenuScreenType.PLAY_MOVIE_OPTIONS)
		{
			if(iCurrentSelectedLensIndex == 0)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.0484375f, 0.3611111f * Screen.height, Screen.width * 0.20729166f, Screen.height * 0.28148147f), optionQuad);
			}
			else
			if(iCurrentSelectedLensIndex == 1)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.0484375f, 0.6851852f * Screen.height, Screen.width * 0.20729166f, Screen.height * 0.28148147f), optionQuad);
			}
			
			defaultButtonStyle.normal.background = movie2DlensTex;
			if(GUI.Button(new Rect(Screen.width * 0.053645834f, 0.37037036f * Screen.height, Screen.width * 0.196875f, Screen.height * 0.26296297f), string.Empty, defaultButtonStyle))
			{
				iCurrentSelectedLensIndex = 0;
				iCurrentSelectedMovieSourceTypeIndex = 0;
			}
			// The free build only swaps this button's texture. The 3D lens can still be selected.
			if(IsFreeVersion.IsFree)
				defaultButtonStyle.normal.background = movie3DlensTexLimited;
			else
				defaultButtonStyle.normal.background = movie3DlensTex;
			if(GUI.Button(new Rect(Screen.width * 0.053645834f, 0.6944444f * Screen.height, Screen.width * 0.196875f, Screen.height * 0.26296297f), string.Empty, defaultButtonStyle))
			{
				iCurrentSelectedLensIndex = 1;
			}
			
			if(iCurrentSelectedMovieSourceTypeIndex == 0)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.3828125f, 0.37037036f * Screen.height, Screen.width * 0.23333333f, Screen.height * 0.19629629f), optionQuad);
			}
			else if(iCurrentSelectedMovieSourceTypeIndex == 1)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.3828125f, 0.5740741f * Screen.height, Screen.width * 0.23333333f, Screen.height * 0.19629629f), optionQuad);
			}
			else if(iCurrentSelectedMovieSourceTypeIndex == 2)
			{
				GUI.DrawTexture(new Rect(Screen.width * 0.3828125f, 0.7777778f * Screen.height, Screen.width * 0.23333333f, Screen.height * 0.19629629f), optionQuad);
			}
			
			defaultButtonStyle.normal.background = movie2DsourceTex;
			if(GUI.Button(new Rect(Screen.width * 0.38802084f, 0.3787037f * Screen.height, Screen.width * 0.22291666f, Screen.height * 0.17777778f), string.Empty, defaultButtonStyle))
			{
				iCurrentSelectedMovieSourceTypeIndex = 0;
			}
			// The split-source buttons exist only while the 3D lens is selected, so source types 1
			// and 2 can't be chosen with the 2D lens.
			if(iCurrentSelectedLensIndex == 1)
			{
				defaultButtonStyle.normal.background = movie3DXsourceTex;
				if(GUI.Button(new Rect(Screen.width * 0.38802084f, 0.5833333f * Screen.height, Screen.width * 0.22291666f, Screen.height * 0.17777778f), string.Empty, defaultButtonStyle))
				{
					iCurrentSelectedMovieSourceTypeIndex = 1;
				}
				defaultButtonStyle.normal.background = movie3DYsourceTex;
				if(GUI.Button(new Rect(Screen.width * 0.38802084f, 0.787037f * Screen.height, Screen.width * 0.22291666f, Screen.height * 0.17777778f), string.Empty, defaultButtonStyle))
				{
					iCurrentSelectedMovieSourceTypeIndex = 2;
				}
			}
			
			
			defaultButtonStyle.normal.background = moviePlayTex;
			// Play and Resume set up the camera the same way, from the lens and then the source
			// type. They differ only in bResumeFilePlay, which decides whether the saved offset is
			// sought.
			if(GUI.Button(new Rect(Screen.width * 0.78125f, 0.37037036f * Screen.height, Screen.width * 0.104166664f, Screen.height * 0.18518518f), string.Empty, defaultButtonStyle))
			{
				if(iCurrentSelectedLensIndex == 0)
				{
					cameraManager.Set2DCamera();
				}
				else
				if(iCurrentSelectedLensIndex == 1)
				{
					if(iCurrentSelectedMovieSourceTypeIndex == 0)
					{
						cameraManager.Set3DCamera();
					}
					else
					if(iCurrentSelectedMovieSourceTypeIndex == 1)
					{
						cameraManager.Set3DCameraSplitX();
					}
					else
					if(iCurrentSelectedMovieSourceTypeIndex == 2)
					{
						cameraManager.Set3DCameraSplitY();
					}
				}
				
				bResumeFilePlay = false;
				AfterMovieTypeChoosen();
				
			}
			
			defaultButtonStyle.normal.background = movieResumeTex;
			if(GUI.Button(new Rect(Screen.width * 0.78125f, 0.5787037f * Screen.height, Screen.width * 0.104166664f, Screen.height * 0.18518518f), string.Empty, defaultButtonStyle))
			{
				if(iCurrentSelectedLensIndex == 0)
				{
					cameraManager.Set2DCamera();
				}
				else
				if(iCurrentSelectedLensIndex == 1)
				{
					if(iCurrentSelectedMovieSourceTypeIndex == 0)
					{
						cameraManager.Set3DCamera();
					}
					else
					if(iCurrentSelectedMovieSourceTypeIndex == 1)
					{
						cameraManager.Set3DCameraSplitX();
					}
					else
					if(iCurrentSelectedMovieSourceTypeIndex == 2)
					{
						cameraManager.Set3DCameraSplitY();
					}
				}
				
				bResumeFilePlay = true;
				AfterMovieTypeChoosen();
				
			}
			
			
			defaultButtonStyle.normal.background = backButtonTexture;
			if(GUI.Button(new Rect(Screen.width * 0.7734375f, 0.74f * Screen.height , Screen.width * 0.125f, Screen.height * 0.22222222f), string.Empty, defaultButtonStyle))
			{	
				BackAction();
			}
		}
	}

	void OnGUI()
	{
		OnGUINew();
	}
	
	
	// Use this for initialization
	void Awake () 
	{	
		// Restores the last listed folder. If it no longer exists, ShowDirContent returns false
		// and the root list is shown instead.
		if(File.Exists(Application.persistentDataPath + strLastChoosenDirFileName))
		{
			StreamReader sr = new StreamReader(Application.persistentDataPath + strLastChoosenDirFileName);
			if(sr != null)
			{
				String strLine = sr.ReadLine();
				sr.Close();
				if(!ShowDirContent(strLine))
				{
					ShowDirContent(String.Empty);
				}
			}
		}
		else
			ShowDirContent(String.Empty);
		
		// The three values are read in the order SaveToFileCinemaOptions writes them.
		if(File.Exists(Application.persistentDataPath + strCinemaOptionsFileName))
		{
			StreamReader sr = new StreamReader(Application.persistentDataPath + strCinemaOptionsFileName);
			if(sr != null)
			{
				int i3DEffectIndex = Convert.ToInt32(sr.ReadLine());
				int iSoundIndex = Convert.ToInt32(sr.ReadLine());
				int iLightIndex = Convert.ToInt32(sr.ReadLine());
				
				sr.Close();
				iCamer3DEffectIndex = i3DEffectIndex;
				iSoundVolumeIndex = iSoundIndex;
				iLightIntensityIndex = iLightIndex;
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Original scales are captured here, before the screen options below call SetScreenSize,
		// which depends on them.
		scaleCinemaOrginalScale = new Vector3[scaleCinema.transform.childCount];
		for(int i = 0;i < scaleCinema.transform.childCount;i++)
		{
			scaleCinemaOrginalScale[i] = scaleCinema.transform.GetChild(i).transform.localScale;
		}
		
		menuBackgroundManager.PlayIntro();
		
		// A fresh GUIStyle replaces the assigned one. Every button's background is set per draw in
		// OnGUINew.
		defaultButtonStyle = new GUIStyle();
		
		guiTouchScroll.bEnabledScroll = false;
		
		kvResumeMovieNamesOffset = new List<KeyValuePair<string, int>>();
		
		
		// The resume file holds pairs of lines, a movie name then its integer offset, and each
		// loop pass reads one pair.
		if(File.Exists(Application.persistentDataPath + strMovieResumeFileName))
		{
			StreamReader sr = new StreamReader(Application.persistentDataPath + strMovieResumeFileName);
			String strLine = string.Empty;
			int iOffset = 0;
			while(sr.EndOfStream == false)
			{ 
				strLine = sr.ReadLine();
				iOffset = Convert.ToInt32(sr.ReadLine());
				kvResumeMovieNamesOffset.Add(new KeyValuePair<string, int>(strLine, iOffset));
			}
			sr.Close();
		}
		if(File.Exists(Application.persistentDataPath + strTVScreenOptions))
		{
			StreamReader sr = new StreamReader(Application.persistentDataPath + strTVScreenOptions);
			int type = Convert.ToInt32(sr.ReadLine());
			int size = Convert.ToInt32(sr.ReadLine());
			// Closed before SetScreenTypeSize, which writes this same file.
			sr.Close();
			SetScreenTypeSize(type,size);
		}
	}
	
	/// <summary>
	/// Both fields are set first because SetScreenType and SetScreenSize each write both values to
	/// the options file. That way the first write already records the new size and not the old one.
	/// </summary>
	public void SetScreenTypeSize(int iType,int iSize)
	{
		iCurrentScreenType = iType;
		iCurrentScreenSize = iSize;
		
		SetScreenType(iType);
		SetScreenSize(iSize);
	}
	
	/// <summary>
	/// All three screen objects are hidden and then at most one is shown. A type outside 0..2
	/// leaves all of them hidden but is still stored and saved.
	/// </summary>
	public void SetScreenType(int iType)
	{
		iCurrentScreenType = iType;
			
		oldScreenObj.active = false;
		lcdScreenObj.active = false;
		curvedScreenObj.active = false;
		
		
		switch(iType)
		{
			case 0:
				oldScreenObj.active = true;
				break;
			case 1:
				lcdScreenObj.active = true;
				break;
			case 2:
				curvedScreenObj.active = true;
				break;
			default:
				break;
		}
		
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strTVScreenOptions);
		sw.WriteLine(iCurrentScreenType);
		sw.WriteLine(iCurrentScreenSize);
		
		sw.Flush();
		sw.Close();
	}
	
	/// <summary>
	/// Scales every child of scaleCinema from its Start-time scale: 4.5, 4.7, 4.9 or 5.1 for sizes
	/// 0 to 3. Example: a child that started at (1,1,1) becomes (4.9,4.9,4.9) for size 2. Any other
	/// size leaves the scales as they are but still saves the value.
	/// </summary>
	public void SetScreenSize(int iSize)
	{
		iCurrentScreenSize = iSize;
		switch(iCurrentScreenSize)
		{
			case 0:
				for(int i = 0; i < scaleCinema.transform.childCount; i++)
				{
					scaleCinema.transform.GetChild(i).transform.localScale = scaleCinemaOrginalScale[i] * 4.5f;
				}
				break;
			case 1:
				for(int i = 0; i < scaleCinema.transform.childCount; i++)
				{
					scaleCinema.transform.GetChild(i).transform.localScale = scaleCinemaOrginalScale[i] * 4.7f;
				}
				break;
			case 2:
				for(int i = 0; i < scaleCinema.transform.childCount; i++)
				{
					scaleCinema.transform.GetChild(i).transform.localScale = scaleCinemaOrginalScale[i] * 4.9f;
				}
				break;
			case 3:
				for(int i = 0; i < scaleCinema.transform.childCount; i++)
				{
					scaleCinema.transform.GetChild(i).transform.localScale = scaleCinemaOrginalScale[i] * 5.1f;
				}
				break;
			default:
				break;
		}
			
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strTVScreenOptions);
		sw.WriteLine(iCurrentScreenType);
		sw.WriteLine(iCurrentScreenSize);
		
		sw.Flush();
		sw.Close();
	}
	
	bool bIsCallibratingSensor = false;
	float fCallibratingSensorCurTime = 0;
	bool bRestartOrientAfterMoviePlay = false;
	
	
	
	// Update is called once per frame
	void Update () 
	{	
		// When cameraManager reports FreeEnded during playback, playback exits exactly as the back
		// action does.
		if(cameraManager.FreeEnded() && eCurrentScreen == EMenuScreenType.MOVIE_PLAYING)
		{
			BackAction();
		}
		
		// The calibration timer returns to the main menu after more than 3 seconds of frame time.
		if(bIsCallibratingSensor)
		{
			fCallibratingSensorCurTime += Time.deltaTime;
			if(fCallibratingSensorCurTime > 3.0f)
			{
				fCallibratingSensorCurTime = 0;
				bIsCallibratingSensor = false;
				eCurrentScreen = EMenuScreenType.MAIN_MENU;
			}
		}
		
		// While the "movie not recognized" texture is showing, Update stops here, so Escape and
		// row clicks are ignored. After 3 seconds it restores the default texture, the menu and
		// the 2D camera, and returns to the movie list.
		if(bShowingMovieErrorPlayInfo)
		{
			ErrorMovieInfoCurrTime += Time.deltaTime;
			if(ErrorMovieInfoCurrTime >= 3.0f)
			{
				ErrorMovieInfoCurrTime = 0;
				bShowingMovieErrorPlayInfo = false;
				menuBackgroundManager.SetTexture(menuBackgroundManager.DefaultTexture);
				guiTouchScroll.bEnabledScroll = true;
				MenuBackground.active = true;
				cameraManager.Set2DCamera();
				
				eCurrentScreen = EMenuScreenType.CHOOSE_MOVIE;
				
			}
			return;
		}
		
		
		// Escape calls BackAction on every screen. The three branches do the same thing.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(eCurrentScreen == EMenuScreenType.MOVIE_PLAYING)
			{
				BackAction();	
			}
			else
			if(eCurrentScreen == EMenuScreenType.CHOOSE_MOVIE)
			{
				BackAction();
			}
			else
			{
				BackAction();
			}
		}
		
		// Rows are handled only while scrolling is on, which in practice means the movie list.
		if(guiTouchScroll.bEnabledScroll == false)
			return ;
		
		GUITouchScroll.ButtonRow buttonRow = guiTouchScroll.GetLastClickedRow();
		
		if(buttonRow != null)
		{
			// The click is cleared before it is handled, so each click is acted on once.
			guiTouchScroll.ResetLastClicked();
			
			// The up row is recognised by its "..\" text, not by its 9999 index.
			if(buttonRow.strButtonName == "..\\")
			{
				ShowBackDirectory();
			}
			else
			if(buttonRow.isFileButton == false)
			{
				vBackButtonScrollPosition = guiTouchScroll.scrollPosition;
				// A folder that is gone since the listing falls back to the roots, as in Awake.
				if(!ShowDirContent(DirPaths[buttonRow.iObjectIndex]))
					ShowDirContent(String.Empty);
			}
			else
			if(buttonRow.isFileButton == true)
			{
				// iObjectIndex indexes FilePaths here because this row is a file row.
				strMovieFileToPlay = FilePaths[buttonRow.iObjectIndex];
				guiTouchScroll.bEnabledScroll = false;
				eCurrentScreen = EMenuScreenType.PLAY_MOVIE_OPTIONS;
			}
		}
	}
	
	/// <summary>
	/// Updates the current movie's entry, or appends a new one, then rewrites the whole resume file
	/// as name and offset line pairs. Entries are matched by exact string equality with
	/// m_strFileName, so the key is whatever string the player was loaded with.
	/// </summary>
	void SaveSeekPositionToFile()
	{
		
		bool bFound = false;
		for (int i = 0; i < kvResumeMovieNamesOffset.Count; i++)
		{
			if (kvResumeMovieNamesOffset [i].Key == videoBehaviour.m_strFileName)
			{
				kvResumeMovieNamesOffset [i] = new KeyValuePair<string, int> (videoBehaviour.m_strFileName, videoBehaviour.GetSeekPosition());
				bFound = true;
				Debug.Log("Unity seek SAVE " + videoBehaviour.m_strFileName + "  " + videoBehaviour.GetSeekPosition());
				break;
			}
		}
		
		if(bFound == false)
		{
			kvResumeMovieNamesOffset.Add(new KeyValuePair<string, int> (videoBehaviour.m_strFileName, videoBehaviour.GetSeekPosition()));
			Debug.Log("Unity seek SAVE " + videoBehaviour.m_strFileName + "  " + videoBehaviour.GetSeekPosition());
		}
		StreamWriter sw = new StreamWriter(Application.persistentDataPath + strMovieResumeFileName);
		for(int j = 0; j < kvResumeMovieNamesOffset.Count; ++j)
		{
			sw.WriteLine(kvResumeMovieNamesOffset[j].Key);
			sw.WriteLine(kvResumeMovieNamesOffset[j].Value);
		}
		sw.Close();
	}
	
	void ShowBackDirectory()
	{
		// Drops the last path segment, for example "/storage/sdcard0" becomes "/storage", which
		// ShowDirContent maps to the root list. A path whose only slash is the leading one, such
		// as "/sdcard", goes straight to the roots, as does "D:\", which has no forward slash.
		if(strCurrentDir == "D:\\" || strCurrentDir.LastIndexOf(slashCharacter) != -1)
		{
			// Math.Max keeps the length at 0 or above. Example: "/storage/sdcard0/Movies" becomes
			// "/storage/sdcard0".
			string newPath = strCurrentDir.Substring(0, Math.Max(strCurrentDir.LastIndexOf(slashCharacter), 0));
			// If no '/' is left, one is added so the result still names a directory.
			if(newPath.IndexOf(slashCharacter) == -1)
				newPath += slashCharacter;
			
			if(strCurrentDir == "D:\\" || strCurrentDir.LastIndexOf(slashCharacter) == 0)
			{
				ShowDirContent(String.Empty);
				guiTouchScroll.scrollPosition = vBackButtonScrollPosition;
				return ;
			}
			
			// If the parent no longer exists, the current listing stays as it is, but the saved
			// scroll position is still restored.
			if(System.IO.Directory.Exists(newPath))
			{
				ShowDirContent(newPath);
			}
			guiTouchScroll.scrollPosition = vBackButtonScrollPosition;
		}
	}
	
	private bool bWasPlayingBeforePause = false;
	
	/// <summary>
	/// On pause, it records whether the movie was playing, saves its seek position and thumbnail,
	/// and pauses. On resume, it does nothing if the menu is showing or nothing was playing.
	/// Otherwise it plays and seeks back to the offset just saved for the same file name.
	/// </summary>
	void OnApplicationPause(bool bPause)
	{
		if(bPause)
		{
			bWasPlayingBeforePause = videoBehaviour.GetState() == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING;
			SaveSeekPositionToFile();
			screenBrowser.SaveThumbnail(videoBehaviour.m_strFileName);
			videoBehaviour.Pause();
		}
		else
		{
			if(MenuBackground.active == true)
				return;
			
			if(bWasPlayingBeforePause == false)
				return ;
			
			
			videoBehaviour.Play();
			screenMenu.RestartOrientationCountDown();
			for (int i = 0; i < kvResumeMovieNamesOffset.Count; i++)
			{
				if (kvResumeMovieNamesOffset [i].Key == videoBehaviour.m_strFileName)
				{
					videoBehaviour.SeekTo(kvResumeMovieNamesOffset[i].Value);
					break;
				}
			}
			
			bRestartOrientAfterMoviePlay = true;
			MenuBackground.active = false;
		}
	}
	
	IEnumerator SeekRoutine() // Bugfix - widow's craft on Galaxy Nexus with invalid position of movie (rewind from 0 to 5 sec)
	{
		// The target stays 0 when the current file has no saved entry.
		int iSeekTo = 0;
		videoBehaviour.Pause();
		Debug.Log("Unity seek " + kvResumeMovieNamesOffset.Count);
		for(int i = 0; i < kvResumeMovieNamesOffset.Count; ++i)
		{
			Debug.Log("Unity seek " + kvResumeMovieNamesOffset[i].Key + " " + videoBehaviour.m_strFileName + " " + kvResumeMovieNamesOffset[i].Value + "  " + videoBehaviour.GetSeekPosition());
			if(kvResumeMovieNamesOffset[i].Key == videoBehaviour.m_strFileName)
			{
				iSeekTo = kvResumeMovieNamesOffset[i].Value;
				break;
			}
		}
		
		// Seeks again every 0.1 s, up to 10 times, until the reported position is within 2000 of
		// the target, so it gives up after about one second. Example: target 60000 with a reported
		// 59000 is a difference of 1000, so it stops after that try.
		int iTryCount = 0;
		do
		{
			Debug.Log("Nilo news Trying to sekkto : " + iSeekTo + " currentSeek: " + videoBehaviour.GetSeekPosition());
			videoBehaviour.SeekTo(iSeekTo);
			yield return new WaitForSeconds(0.1f);
			iTryCount++;
		}
		while(Math.Abs(videoBehaviour.GetSeekPosition() - iSeekTo) > 2000 && iTryCount < 10);
		
		videoBehaviour.Play();
		
		StartCoroutine(WaitUntilPlayed());
		
		// The thumbnail is taken one second after playback resumes.
		yield return new WaitForSeconds(1);
		screenBrowser.Show(true);
		screenBrowser.SaveThumbnail(videoBehaviour.m_strFileName);
	}
	
	/// <summary>
	/// Used for a fresh start with no resume seek: it shows the screen browser and saves a
	/// thumbnail one second after playback starts.
	/// </summary>
	IEnumerator ThumbnailSave()
	{
		yield return new WaitForSeconds(1);
		screenBrowser.Show(true);
		screenBrowser.SaveThumbnail(videoBehaviour.m_strFileName);	
	}
	
	/// <summary>
	/// Clears this object's material texture and then checks at the end of each frame until the
	/// player reports PLAYING, then assigns the video texture. There is no timeout, so it keeps
	/// waiting for as long as the player never plays.
	/// </summary>
	IEnumerator WaitUntilPlayed()
	{	
		renderer.material.mainTexture = null;
		while(videoBehaviour.GetState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
		{
			yield return new WaitForEndOfFrame();
		}
		
		renderer.material.mainTexture = videoBehaviour.GetVideoTexture();
		
	}
	
	public void PlayVideo(string strPath)
	{	
		if(strPath == videoBehaviour.m_strFileName)
		{	
			return ;
		}
		
		strMovieFileToPlay = strPath;
		bResumeFilePlay = true;
		
		SaveSeekPositionToFile();
		
		videoBehaviour.Stop();
		
		videoBehaviour.Load(strPath);
		
		videoBehaviour.Play();
		
		StartCoroutine(WaitUntilPlayed());
		
		ApplyCinemaOptions();
		if(bResumeFilePlay )
			StartCoroutine(SeekRoutine());
	}
	
	
	/// <summary>
	/// Starts the movie chosen in the options screen. It hides the menu background, applies volume
	/// and light, loads and plays the file, and starts either the resume seek or the plain
	/// thumbnail save. CheckVideoError runs alongside to catch a file that never plays. The state
	/// becomes MOVIE_PLAYING last, which stops OnGUINew from drawing.
	/// </summary>
	void AfterMovieTypeChoosen()
	{
		MenuBackground.active = false;
		
		ApplyCinemaOptions();
		
		string strPathToPlay = ("file://" + strMovieFileToPlay).Trim();
		
		Debug.Log("Unity Pimo path play: " + strPathToPlay);
		
		videoBehaviour.Load(strPathToPlay);
		
		videoBehaviour.Play();
		videoBehaviour.SeekTo(videoBehaviour.GetSeekPosition());
		if(bResumeFilePlay)
			StartCoroutine(SeekRoutine());
		else
			StartCoroutine(ThumbnailSave());
		
		screenMenu.RestartOrientationCountDown();
		
		StartCoroutine(CheckVideoError());
		
		bRestartOrientAfterMoviePlay = true;
		eCurrentScreen = EMenuScreenType.MOVIE_PLAYING;
	}
	
	void ApplyCinemaOptions()
	{
		videoBehaviour.SetVolume(iSoundVolumeIndex / 9.0f);
		
		screenMenu.SetLightLevel(iLightIntensityIndex);
	}
	
	/// <summary>
	/// Shared by CheckVideoError, which sets the flag, and Update, which times the three-second
	/// message and then clears it.
	/// </summary>
	bool bShowingMovieErrorPlayInfo = false;
	float ErrorMovieInfoCurrTime = 0;
	
	/// <summary>
	/// Waits up to 5 seconds of summed frame time for the player to reach PLAYING. On timeout it
	/// switches to the 2D camera and the "movie not recognized" texture and resets the message
	/// timer, and Update takes over from there. If the movie plays in time, it just keeps the menu
	/// background hidden.
	/// </summary>
	IEnumerator CheckVideoError()
	{
		float fMaxWaitTime = 5.0f;
		float fCurrWaitTime = 0;
		while(videoBehaviour.GetState() != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING)
		{
			fCurrWaitTime += Time.deltaTime;
			if(fCurrWaitTime > fMaxWaitTime)
			{
				bShowingMovieErrorPlayInfo = true;	
				break;
			}
			yield return null;
		}
		
		if(bShowingMovieErrorPlayInfo == true)
		{	
			cameraManager.Set2DCamera();
			menuBackgroundManager.SetTexture(menuBackgroundManager.MovieNotRecognizedTexture);
			ErrorMovieInfoCurrTime = 0;
		}
		else
		{
			MenuBackground.active = false;
		}
		
		bRestartOrientAfterMoviePlay = true;
	}
}
