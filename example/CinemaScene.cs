/*
 * Builds the whole cinema scene in code and wires the scripts' public fields to one another:
 * cameras, video player, animated menu background, cinema screens, gaze menu and panels, touch
 * list, browser window and image target. Build first resets the frame loop. It then creates every
 * object through Make, which places, parents and tags it and can add a renderer and a box
 * collider. Spot and Panel lay the gaze items on the z = 20 plane. NameTextures fills a script's
 * still-empty public Texture2D fields with blank textures named after the fields.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The engine's part of loading the scene: builds every object in code and sets the public fields
/// of the scripts, as the scene file would. Art is blank textures named after their fields.
/// </summary>
public static class CinemaScene
{
    /// <summary>
    /// Gaze menu item names in order; Build lays them seven to a row, so the index decides the
    /// place: item 11 lands in column 4 of row 1.
    /// </summary>
    static readonly string[] menuItems =
    {
        "play", "pause", "stop", "backward", "forward", "exit", "CameraOrient",
        "LockCamera", "Chair", "Open", "Folder", "Bulb", "Cube_2_2_2", "Cube_1",
    };

    public static void Build()
    {
        // Clears earlier objects, behaviours, coroutines, the pre-render callback, GUI calls, time
        // and input, so a second Build starts from an empty scene instead of adding to the old
        // one.
        FrameLoop.Reset();

        Camera camera2D = Make("Camera2D", Vector3.zero).AddComponent<Camera>();
        Camera leftEye = Make("LeftEyeCamera", Vector3.zero).AddComponent<Camera>();
        Camera rightEye = Make("RightEyeCamera", Vector3.zero).AddComponent<Camera>();
        // All three cameras are tagged MainCamera, but Camera.main only returns an enabled camera
        // on an active object. With both eyes switched off on the next line, the 2D camera is the
        // only candidate at start.
        camera2D.tag = leftEye.tag = rightEye.tag = "MainCamera";
        leftEye.enabled = rightEye.enabled = false;
        // Each eye draws half the screen: at the default width of 1920 the left eye covers x 0 to
        // 960 and the right eye 960 to 1920, both at full height.
        leftEye.pixelRect = new Rect(0, 0, Screen.width / 2f, Screen.height);
        rightEye.pixelRect = new Rect(Screen.width / 2f, 0, Screen.width / 2f, Screen.height);
        // An empty object whose forward direction is the gaze ray; the player host's look commands
        // turn it, and the screen menu gets it below as its ray origin.
        GameObject gazeOrigin = Make("GazeOrigin", Vector3.zero);

        MediaPlayerCtrl player = Make("VideoPlayer", Vector3.zero).AddComponent<MediaPlayerCtrl>();

        GameObject menuBackground = Make("MenuBackground", new Vector3(0, 0, 2), null, null, true);
        // NameTextures fills only plain Texture2D fields such as DefaultTexture and
        // MovieNotRecognizedTexture. The frame arrays are not Texture2D fields, so they are set on
        // the next lines.
        MenuBackgroundManager backgroundManager = NameTextures(menuBackground.AddComponent<MenuBackgroundManager>());
        // An intro of 20 frames, then a loop of 10; at the manager's default of 10 frames a second
        // the intro lasts 2 seconds before the loop takes over.
        backgroundManager.introFrames = Frames("intro", 20);
        backgroundManager.loopFrames = Frames("loop", 10);

        // The cinema's children are scaled by the screen size; the three screens are among them.
        GameObject cinema = Make("Cinema", new Vector3(0, 0, 60));
        // The three screens share one spot at z 60; the window gets each of them below as its
        // screen objects.
        GameObject retroScreen = Make("RetroScreen", new Vector3(0, 0, 60), cinema.transform, null, true);
        GameObject lcdScreen = Make("LCDScreen", new Vector3(0, 0, 60), cinema.transform, null, true);
        GameObject curvedScreen = Make("CurvedScreen", new Vector3(0, 0, 60), cinema.transform, null, true);
        Make("Seats", new Vector3(0, -10, 40), cinema.transform, null, true);

        // The movie screen stands at z 59, one unit in front of the cinema screens, and has no
        // parent, so it is not one of the cinema's children. Its 32 by 18 scale gives a 16:9
        // surface.
        GameObject movieScreen = Make("MovieScreen", new Vector3(0, 0, 59), null, null, true);
        movieScreen.transform.localScale = new Vector3(32, 18, 0.1f);

        SBS_Camera sbsCamera = Make("SBSCamera", Vector3.zero).AddComponent<SBS_Camera>();
        sbsCamera.leftCamera = leftEye;
        sbsCamera.rightCamera = rightEye;
        // SBS_Camera sets this renderer's texture scale and offset before each camera draws, so
        // each eye sees its own part of the movie frame on the same screen.
        sbsCamera.screen = movieScreen.renderer;
        CamerasManager camerasManager = Make("CamerasManager", Vector3.zero).AddComponent<CamerasManager>();
        camerasManager.camera2D = camera2D;
        // CamerasManager switches between camera2D and the rig's two eye cameras, reaching the
        // eyes through sbsCamera.
        camerasManager.sbsCamera = sbsCamera;

        // The gaze menu: items stand 3 or more units apart on one plane, so a ray picks one alone.
        GameObject menu = Make("CinemaMenu", new Vector3(0, 0, 20));
        for (int i = 0; i < menuItems.Length; i++)
            Make(menuItems[i], Spot(-12 + 4 * (i % 7), 3 + 3 * (i / 7)), menu.transform, "CinemaMenu", true, true);
        GameObject pilot = Make("Pilot", Spot(0, -3), null, "CinemaMenu", true, true);
        Make("PilotCrossShower", Spot(4, -3), null, "PilotCrossShowerTag", true, true);
        GameObject screenCrash = Make("ScreenCrash", new Vector3(0, 0, 30), null, null, true);
        screenCrash.AddComponent<Animation>();
        // The crash effect starts hidden; the trackable handler and the screen menu receive it
        // below.
        screenCrash.active = false;
        // Panel rows lie under the gaze menu at y -6, -9, -12 and -15, and each tag passed here
        // goes to every item of its panel, close buttons included.
        GameObject screenType = Panel("ScreenType", -6, "CinemaMenu", "0screenType", "1screenType", "2screenType", "CloseScreenType");
        GameObject screenSize = Panel("ScreenSize", -9, "CinemaMenu", "0screenSize", "1screenSize", "2screenSize", "3screenSize", "CloseScreenSize");
        GameObject browserPanel = Panel("ScreenBrowser", -12, "Movie3DBrowserQuad", "CloseBrowser", "Left", "Right", "Movie0", "Movie1", "Movie2");
        GameObject lightPanel = Panel("LightPanel", -15, "LightLevel", "Light0", "Light1", "Light2", "Light3", "Light4", "CloseLight");
        LightLevel[] lightLevels = new LightLevel[5];
        for (int i = 0; i < lightLevels.Length; i++)
        {
            // GetChild(i) relies on Panel adding children in argument order. Children 0 to 4 are
            // Light0 to Light4, so each button's Level equals its digit, and CloseLight, child 5,
            // gets no LightLevel.
            lightLevels[i] = lightPanel.transform.GetChild(i).gameObject.AddComponent<LightLevel>();
            lightLevels[i].Level = i;
        }
        Light mainLight = Make("MainLight", new Vector3(0, 20, 40)).AddComponent<Light>();
        mainLight.intensity = 0.9f;

        // NameTextures gives emptyItemTexture a blank texture, which ScreenBrowser lays on items
        // with no thumbnail.
        ScreenBrowser screenBrowser = NameTextures(browserPanel.AddComponent<ScreenBrowser>());
        screenBrowser.videoBehaviour = player;
        screenBrowser.movieItems = new GameObject[3];
        for (int i = 0; i < 3; i++)
            screenBrowser.movieItems[i] = browserPanel.transform.GetChild(3 + i).gameObject;

        ScreenMenu screenMenu = NameTextures(menu.AddComponent<ScreenMenu>());
        screenMenu.screenBrowser = screenBrowser;
        screenMenu.screenBrowserTextureObject = browserPanel;
        screenMenu.lightTextureObject = lightPanel;
        // Circle gives each loading circle its own renderer and a texture named after it.
        screenMenu.LoadingCircleFull = Circle("LoadingCircleFull");
        screenMenu.LoadingCircle = Circle("LoadingCircle");
        screenMenu.LoadingCircleGreen = Circle("LoadingCircleGreen");
        screenMenu.rayCastOrgin = gazeOrigin;
        screenMenu.sbsLeftCamera = leftEye;
        screenMenu.sbsRightCamera = rightEye;
        screenMenu.cameraManager = camerasManager;
        screenMenu.ApproveParticleSystem = Make("ApproveParticles", Spot(0, 0)).AddComponent<ParticleSystem>();
        screenMenu.videoBehaviour = player;
        screenMenu.PilotGameObject = pilot;
        screenMenu.screenCrashObject = screenCrash;
        screenMenu.screenTypeObject = screenType;
        screenMenu.screenSizeObject = screenSize;
        screenMenu.mainLight = mainLight;
        screenMenu.lightLevels = lightLevels;

        // The touch list must be added before the window: its Awake clears the rows the window sets.
        GUITouchScroll touchScroll = Make("TouchMenu", Vector3.zero).AddComponent<GUITouchScroll>();
        touchScroll.labelFont = new Font { name = "labelFont" };
        touchScroll.optionsSkin = new GUISkin { name = "optionsSkin" };
        touchScroll.rowNotSelectedStyle = new GUIStyle();
        touchScroll.backgroundManager = backgroundManager;

        // The window sits on the movie screen object and receives every other part of the scene,
        // including the three screens and the cinema parent.
        BrowserTestWindowCSharp window = NameTextures(movieScreen.AddComponent<BrowserTestWindowCSharp>());
        window.videoBehaviour = player;
        window.MenuBackground = menuBackground;
        window.guiTouchScroll = touchScroll;
        window.cameraManager = camerasManager;
        window.fpsShower = Make("FPS", Vector3.zero).AddComponent<FPSShower>();
        window.menuBackgroundManager = backgroundManager;
        window.screenMenu = screenMenu;
        window.sbsCamera = sbsCamera;
        window.oldScreenObj = retroScreen;
        window.lcdScreenObj = lcdScreen;
        window.curvedScreenObj = curvedScreen;
        window.scaleCinema = cinema;
        window.screenBrowser = screenBrowser;
        // Set only now because the window did not exist earlier; the screen menu and the window
        // each hold the other.
        screenMenu.browserTestWindows = window;

        GameObject target = Make("ImageTarget", new Vector3(0, 0, 60));
        // The player host's track commands find this object by the name ImageTarget and change
        // this trackable's status.
        target.AddComponent<TrackableBehaviour>().TrackableName = "CinemaTarget";
        DefaultTrackableEventHandler handler = target.AddComponent<DefaultTrackableEventHandler>();
        handler.objectActivate1 = cinema;
        handler.objectActivate2 = menu;
        handler.objectActivate3 = pilot;
        handler.objectActivate4 = screenCrash;
        handler.objectActivate5Size = screenSize;
        handler.objectActivate6type = screenType;
        handler.screenMenu = screenMenu;
        handler.rendererActivateArray = new Renderer[] { movieScreen.renderer };
    }

    static Vector3 Spot(float x, float y)
    {
        // Every gaze item and panel lies on the z = 20 plane, the same depth as the menu parent.
        return new Vector3(x, y, 20);
    }

    static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = null, bool renderer = false, bool collider = false)
    {
        GameObject o = new GameObject(name);
        o.transform.position = position;
        o.transform.parent = parent;
        if (tag != null)
            o.tag = tag;
        if (renderer)
            o.AddComponent<MeshRenderer>();
        if (collider)
        {
            // Physics.Raycast sizes a collider's box by localScale, so flattening the depth to 0.1
            // makes each item a thin 1 by 1 target for the gaze ray.
            o.AddComponent<Collider>();
            o.transform.localScale = new Vector3(1, 1, 0.1f);
        }
        return o;
    }

    /// <summary>A parent with a row of items, each with a renderer and a collider, 4 units apart.</summary>
    static GameObject Panel(string name, float y, string tag, params string[] items)
    {
        GameObject panel = Make(name, Spot(0, y));
        for (int i = 0; i < items.Length; i++)
            Make(items[i], Spot(4 * i - 2 * (items.Length - 1), y), panel.transform, tag, true, true);
        return panel;
    }

    static GameObject Circle(string name)
    {
        GameObject circle = Make(name, Vector3.zero, null, null, true);
        // The texture name is what the host's show command prints for this renderer.
        circle.renderer.material.mainTexture = new Texture2D(64, 64) { name = name };
        return circle;
    }

    static Texture2D[] Frames(string name, int count)
    {
        Texture2D[] frames = new Texture2D[count];
        for (int i = 0; i < count; i++)
            frames[i] = new Texture2D(64, 64) { name = name + i };
        return frames;
    }

    /// <summary>Every public texture field left empty gets a blank texture named after the field.</summary>
    static T NameTextures<T>(T component)
    {
        // Fields are read from T, the type inferred at each call. Only fields typed exactly
        // Texture2D count, so arrays and Texture fields are skipped, and fields already set keep
        // their value.
        foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (field.FieldType == typeof(Texture2D) && field.GetValue(component) == null)
                field.SetValue(component, new Texture2D(64, 64) { name = field.Name });
        // Returns the same component, so a call can wrap AddComponent directly.
        return component;
    }
}
