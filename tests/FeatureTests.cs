/*
 * Each test drives the app end to end through a Player host. The test creates a Player in a using
 * block, may seed saved values with Save, and calls Start. It then acts with Tap on a drawn GUI
 * button, Gaze on a scene object, Play, OpenMenu, and Do commands such as wait, key escape, pause,
 * resume, look, drag and track. Assertions read GUI.calls, which describes the latest GUI pass,
 * along with object flags, textures, saved values, the host log, and the video player's state and
 * seek position. Time moves only through waits and gaze durations, so positions are checked
 * against ranges rather than exact values.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each thing the app does, through the host's scene and its commands.</summary>
public class FeatureTests
{
    [Fact]
    public void StartUpPlaysTheIntroThenShowsTheMainMenuAndReadsTheSavedChoices()
    {
        using Player p = new Player();
        // Seeds screen type 2 and size 3 before start. The asserts below expect these restored as
        // the curved screen with a Seats scale of 5.1, the same scale the 80 size gives in the
        // next tests.
        p.Save("tvScreenOptions_2", 2, 3);
        p.Start(1);
        // Right after start the background shows an intro texture and the main menu is not drawn
        // yet; 1.1 s later all three main buttons are.
        Assert.StartsWith("intro", p.Texture("MenuBackground"));
        Assert.False(p.Drawn("chooseMovieTexture"));
        p.Do("wait 1.1");
        Assert.True(p.Drawn("chooseMovieTexture") && p.Drawn("chooseScreenTexture") && p.Drawn("fenredexTexture"));
        Assert.True(p.Obj("CurvedScreen").active);
        Assert.False(p.Obj("LCDScreen").active);
        Assert.Equal(5.1f, p.Obj("Seats").transform.localScale.x, 3);
        // The movie list opens in the movie folder, which holds a.mp4.
        p.Tap("chooseMovieTexture");
        Assert.True(p.Drawn("a.mp4"));
    }

    [Fact]
    public void BrowseListsFoldersThenMoviesOpensFoldersGoesUpAndScrolls()
    {
        using Player p = new Player();
        // Builds the folder: a dot folder, a sub folder of nine .mkv files, and a .txt and a .meta
        // file that must not be listed. Deleting empty.mp4 leaves a.mp4 and b.mp4 as the movies at
        // the top level.
        Directory.CreateDirectory(Path.Combine(p.Movies, ".dot"));
        string sub = Directory.CreateDirectory(Path.Combine(p.Movies, "sub")).FullName;
        for (int i = 0; i < 9; i++)
            File.WriteAllText(Path.Combine(sub, "m" + i + ".mkv"), "m");
        File.WriteAllText(Path.Combine(p.Movies, "notes.txt"), "x");
        File.WriteAllText(Path.Combine(p.Movies, "a.mp4.meta"), "x");
        File.Delete(Path.Combine(p.Movies, "empty.mp4"));
        p.Start().Tap("chooseMovieTexture");
        // Rows are all buttons but the back button, in drawn order: the up row first, then folders
        // with sub before .dot, then movies. The movies' order is not fixed, hence the sort.
        string[] rows = GUI.calls.Where(c => c.kind == "button" && c.text != "backButtonTexture").Select(c => c.text).ToArray();
        Assert.Equal(new[] { "..\\", "sub", ".dot" }, rows.Take(3));
        Assert.Equal(new[] { "a.mp4", "b.mp4" }, rows.Skip(3).OrderBy(r => r));

        p.Tap("sub");
        // Only four of the nine .mkv rows are drawn in one pass, which leaves the drag below
        // something to scroll.
        Assert.Equal(4, GUI.calls.Count(c => c.text.EndsWith(".mkv")));
        // Opening a folder saves its full path as the first saved value, and going up saves the
        // parent, here the movie folder.
        Assert.Equal(sub, p.Saved("LastChoosenDirectory2_update123")[0]);
        p.Tap("..\\");
        Assert.True(p.Drawn("sub"));
        Assert.Equal(p.Movies, p.Saved("LastChoosenDirectory2_update123")[0]);

        p.Tap("sub");
        GUITouchScroll list = p.Get<GUITouchScroll>("TouchMenu");
        // The drag leaves the list at about 250, and 0.2 s with no touch moves it further, so
        // scrolling keeps going after release.
        p.Do("drag 900 900 100");
        float released = list.scrollPosition.y;
        Assert.InRange(released, 249, 251);
        p.Do("wait 0.2");
        Assert.True(list.scrollPosition.y > released, "inertia after release");

        // A folder that can't be read lists empty; one gone since the listing leads to the roots.
        Directory.CreateSymbolicLink(Path.Combine(sub, "locked"), "/proc/1/map_files");
        // Restarting reads the folders afresh and reopens sub, the last saved folder, so the new
        // link is listed there.
        p.Start().Tap("chooseMovieTexture");
        p.Tap("locked");
        Assert.Equal(new[] { "..\\" }, GUI.calls.Where(c => c.kind == "button" && c.text != "backButtonTexture").Select(c => c.text));
        // Two steps up reach the movie folder while its listing still shows sub; sub is then
        // deleted and its stale row tapped.
        p.Tap("..\\");
        p.Tap("..\\");
        Directory.Delete(sub, true);
        p.Tap("sub");
        Assert.False(p.Drawn("sub") || p.Drawn("a.mp4"));
        Assert.True(p.Drawn("..\\"));
    }

    [Fact]
    public void ChooseScreenShowsThatScreenScalesTheCinemaAndIsSavedAndRestored()
    {
        using Player p = new Player();
        // Retro type with the 80 size scales the seats to 5.1; the two escapes then step back to
        // the main menu.
        p.Start().Tap("chooseScreenTexture");
        p.Tap("retroScreen");
        p.Tap("screen80");
        Assert.Equal(5.1f, p.Obj("Seats").transform.localScale.x, 3);
        p.Do("key escape", "key escape");
        p.Tap("chooseScreenTexture");
        p.Tap("retroScreen");
        // Choosing a size goes on to the movie list. Retro with 55 gives a scale of 4.9 and is
        // saved as type 0, size 2.
        p.Tap("screen55");
        Assert.True(p.Drawn("..\\"));
        Assert.True(p.Obj("RetroScreen").active);
        Assert.False(p.Obj("LCDScreen").active || p.Obj("CurvedScreen").active);
        Assert.Equal(4.9f, p.Obj("Seats").transform.localScale.x, 3);
        Assert.Equal(new[] { "0", "2" }, p.Saved("tvScreenOptions_2"));
        // A fresh start restores the saved screen and its scale.
        p.Start();
        Assert.True(p.Obj("RetroScreen").active);
        Assert.Equal(4.9f, p.Obj("Seats").transform.localScale.x, 3);
    }

    [Fact]
    public void PlaySetsTheCamerasLoadsAndPlaysAndResumeSeeksToTheSavedOffset()
    {
        using Player p = new Player();
        // Playing swaps the 2D camera and menu background for the two eye cameras. It also loads
        // the movie by URL at full volume and sets the main light to 0.9.
        p.Start().Play("a.mp4", "movie3DlensTexLimited", "movie3DXsourceTex", "moviePlayTex");
        Assert.False(p.Obj("MenuBackground").active);
        Assert.False(p.Get<Camera>("Camera2D").enabled);
        Assert.True(p.Get<Camera>("LeftEyeCamera").enabled && p.Get<Camera>("RightEyeCamera").enabled);
        Assert.Equal(new Vector2(0.5f, 0), p.Obj("MovieScreen").renderer.material.mainTextureOffset);
        Assert.Equal(p.Url("a.mp4"), p.Video.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
        Assert.Equal(1f, p.Video.volume);
        Assert.Equal(0.9f, p.Get<Light>("MainLight").intensity, 3);
        // After 1.5 s of play the movie heads the saved browser list.
        p.Do("wait 1.5");
        Assert.Equal(p.Url("a.mp4"), p.Saved("ScreenBrowserMoviesList")[0]);
        p.Do("wait 2", "key escape");
        // Escape after 3.5 s of play keeps this position; resume must start within 300 ms of it
        // after 0.2 s.
        int saved = p.Video.GetSeekPosition();
        p.Tap("a.mp4");
        p.Tap("movieResumeTex");
        p.Do("wait 0.2");
        Assert.InRange(p.Video.GetSeekPosition(), saved, saved + 300);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
    }

    [Fact]
    public void AMovieThatCantPlayShowsNotRecognizedThenTheList()
    {
        using Player p = new Player();
        // empty.mp4 cannot load. The failure screen appears between 4.9 and 5.2 s after play, and
        // the default background with the list returns 3 s later.
        p.Start().Play("empty.mp4", "moviePlayTex");
        p.Do("wait 4.9");
        Assert.False(p.Obj("MenuBackground").active);
        p.Do("wait 0.3");
        Assert.True(p.Obj("MenuBackground").active);
        Assert.Equal("MovieNotRecognizedTexture", p.Texture("MenuBackground"));
        Assert.False(p.Drawn("..\\"));
        p.Do("wait 3");
        Assert.Equal("DefaultTexture", p.Texture("MenuBackground"));
        Assert.True(p.Drawn("..\\"));
    }

    [Fact]
    public void BackGoesOneStepFromEachScreenAndLeavingAMovieSavesAndPauses()
    {
        using Player p = new Player();
        // Each back step, by escape or the back button, goes one screen: screen size to screen
        // type, screen type to the main menu, movie options to the list, and the list to the main
        // menu.
        p.Start().Tap("chooseScreenTexture");
        p.Tap("lcdScreen");
        p.Do("key escape");
        Assert.True(p.Drawn("lcdScreen"));
        p.Tap("backButtonTexture");
        Assert.True(p.Drawn("chooseMovieTexture"));
        p.Play("a.mp4");
        p.Do("key escape");
        Assert.True(p.Drawn("..\\"));
        p.Tap("a.mp4");
        p.Tap("backButtonTexture");
        Assert.True(p.Drawn("..\\"));
        p.Do("key escape");
        Assert.True(p.Drawn("chooseMovieTexture"));

        // Leaving a playing movie pauses it and saves its URL with its position, the cinema
        // options and the browser list. It then brings back the 2D camera and the looping menu
        // background over the list.
        p.Play("b.mp4", "movie3DlensTexLimited", "moviePlayTex");
        p.Do("wait 2", "key escape");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        Assert.Equal(new[] { p.Url("b.mp4"), p.Video.GetSeekPosition().ToString() }, p.Saved("MovieResumeDataFile"));
        Assert.Equal(new[] { "4", "9", "4" }, p.Saved("cinemaOptions_2"));
        Assert.Equal(p.Url("b.mp4"), p.Saved("ScreenBrowserMoviesList")[0]);
        Assert.True(p.Get<Camera>("Camera2D").enabled);
        Assert.True(p.Obj("MenuBackground").active);
        Assert.StartsWith("loop", p.Texture("MenuBackground"));
        Assert.True(p.Drawn("..\\"));
    }

    [Fact]
    public void AppPauseSavesAndPausesAndResumeGoesOnOnlyWhenAMovieWasPlaying()
    {
        using Player p = new Player();
        p.Start().Play("a.mp4", "moviePlayTex");
        // Pausing the app pauses the movie and saves its position as the second resume value.
        // Resuming goes on within 200 ms and shows the 3 s recentre countdown.
        p.Do("wait 4", "pause", "wait 1");
        int offset = p.Video.GetSeekPosition();
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        Assert.Equal(offset.ToString(), p.Saved("MovieResumeDataFile")[1]);
        p.Do("resume", "wait 0.1");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
        Assert.InRange(p.Video.GetSeekPosition(), offset, offset + 200);
        Assert.Contains(GUI.calls, c => c.text.StartsWith("You have 3 seconds"));

        // A movie left with escape stays paused through an app pause and resume. This holds even
        // after 1 s of gaze on Pilot, short of the 2 s that opens the menu.
        p.Do("key escape", "pause", "resume");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        p.Tap("b.mp4");
        p.Tap("moviePlayTex");
        p.Do("look Pilot", "wait 1", "key escape", "look none", "wait 1", "pause", "resume");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
    }

    [Fact]
    public void FreeVersionOffersProLimits3DTimeAndOpensTheStudioPage()
    {
        using Player p = new Player();
        // Each opened page shows up as an OpenURL line in the host log.
        p.Start().Tap("fenredexTexture");
        Assert.Contains("OpenURL http://www.studio.example", p.Log);
        p.Play("a.mp4");
        Assert.True(p.Drawn("movie3DlensTexLimited"));
        Assert.False(p.Drawn("movie3DlensTex"));
        p.Tap("buyProTexture");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.cinemaviewer", p.Log);
        p.Tap("movie3DlensTexLimited");
        p.Tap("moviePlayTex");
        // The limited 3D mode still plays at 299 s and has stopped by 301 s: the movie pauses and
        // the 2D list returns.
        p.Do("wait 299");
        Assert.False(p.Obj("MenuBackground").active);
        p.Do("wait 2");
        Assert.True(p.Obj("MenuBackground").active);
        Assert.True(p.Get<Camera>("Camera2D").enabled);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        Assert.True(p.Drawn("..\\"));
    }

    [Fact]
    public void TwoSecondsOfGazeOnPilotOpenTheMenuWithTheReticleTurningGreen()
    {
        using Player p = new Player();
        // One second of gaze on Pilot shows the loading circle. ScreenCrash appears only by 2.1 s,
        // with its animation clip and 30 particles.
        p.Start().Do("look Pilot", "wait 1");
        Assert.True(p.Obj("LoadingCircle").renderer.enabled);
        Assert.False(p.Obj("ScreenCrash").active);
        p.Do("wait 1.1");
        Assert.True(p.Obj("ScreenCrash").active);
        Assert.Equal("C4D Animation Take", p.Obj("ScreenCrash").animation.clip);
        Assert.Equal(30, p.Get<ParticleSystem>("ApproveParticles").emitted);
        // On exit the reticle is still the plain circle after 0.9 s and green by 1.1 s.
        p.Gaze("exit", 0.9);
        Assert.True(p.Obj("LoadingCircle").renderer.enabled);
        Assert.False(p.Obj("LoadingCircleGreen").renderer.enabled);
        p.Do("wait 0.2");
        Assert.True(p.Obj("LoadingCircleGreen").renderer.enabled);
        Assert.False(p.Obj("LoadingCircle").renderer.enabled);
    }

    [Fact]
    public void MenuActionsControlThePlayingMovie()
    {
        using Player p = new Player();
        // Pause and play toggle the state, and stop brings the position back near 0.
        p.Start().Play("a.mp4", "moviePlayTex");
        p.OpenMenu();
        p.Gaze("pause");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        p.Gaze("play");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
        p.Gaze("stop");
        Assert.InRange(p.Video.GetSeekPosition(), 0, 600);
        // 0.9 s of gaze on forward plus 0.5 s more puts the position 10 to 15 s ahead; 1.5 s on
        // backward moves it more than 10 s back.
        p.Gaze("forward", 0.9);
        int before = p.Video.GetSeekPosition();
        p.Do("wait 0.5");
        Assert.InRange(p.Video.GetSeekPosition(), before + 10000, before + 15000);
        int ahead = p.Video.GetSeekPosition();
        p.Gaze("backward", 1.5);
        Assert.True(p.Video.GetSeekPosition() < ahead - 10000);
        // Exit closes the menu only after about 2 s of gaze: it is still open at 1 s and closed by
        // 2.1 s, and ScreenCrash hides with it.
        p.Gaze("pause", 1.9);
        p.Do("look exit", "wait 1");
        Assert.True(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        p.Do("wait 1.1");
        Assert.False(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        Assert.False(p.Obj("ScreenCrash").active);
    }

    [Fact]
    public void RecentreAndLockRunTheirCountdownsOnOneEyeIn2DAndBothIn3D()
    {
        using Player p = new Player();
        // In 3D each eye draws the recentre countdown, so there are two labels; both clear after
        // 3.1 s.
        p.Start().Play("a.mp4", "movie3DlensTexLimited", "moviePlayTex");
        Assert.Equal(2, GUI.calls.Count(c => c.text.StartsWith("You have 3 seconds")));
        p.Do("wait 3.1");
        Assert.DoesNotContain(GUI.calls, c => c.text.StartsWith("You have"));
        p.Do("key escape");
        p.OpenMenu();
        // Back in 2D, CameraOrient draws a single countdown, and the menu stays open after it
        // ends.
        p.Gaze("CameraOrient");
        Assert.Single(GUI.calls, c => c.text.StartsWith("You have"));
        p.Do("look none", "wait 3");
        Assert.DoesNotContain(GUI.calls, c => c.text.StartsWith("You have"));
        Assert.True(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        // LockCamera counts 6 s and closes the menu when done: the menu is open at 5.5 s and
        // closed by 6.5 s.
        p.Gaze("LockCamera");
        Assert.Single(GUI.calls, c => c.text.StartsWith("You have 6 seconds"));
        p.Do("look none", "wait 5.5");
        Assert.True(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        p.Do("wait 1");
        Assert.False(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
    }

    [Fact]
    public void MovieBrowserShowsSavedMoviesAndPlaysTheGazedOneFromItsOffset()
    {
        using Player p = new Player();
        // Seeds the browser list with a then b, and a resume offset of 5000 ms for b.
        p.Save("ScreenBrowserMoviesList", p.Url("a.mp4"), p.Url("b.mp4"));
        p.Save("MovieResumeDataFile", p.Url("b.mp4"), 5000);
        p.Start().OpenMenu();
        p.Gaze("Cube_1");
        Assert.True(p.Obj("Movie1").renderer.enabled && p.Obj("Movie1").collider.enabled);
        // CloseBrowser hides the movie entries and turns off their colliders too.
        p.Gaze("CloseBrowser", 1.2);
        Assert.False(p.Obj("Movie1").renderer.enabled || p.Obj("Movie1").collider.enabled);
        p.OpenMenu();
        p.Gaze("Folder");
        // After 1 s of gaze on Movie1 the title shows but nothing loads. By 2.3 s b.mp4 plays from
        // its saved 5000 ms and the browser and menu close. A second later b heads the list and
        // fills Movie0.
        p.Gaze("Movie0", 1.9);
        p.Do("look Movie1", "wait 1");
        Assert.True(string.IsNullOrEmpty(p.Video.m_strFileName));
        Assert.True(p.Drawn("b.mp4"));
        p.Do("wait 1.3");
        Assert.Equal(p.Url("b.mp4"), p.Video.m_strFileName);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
        Assert.InRange(p.Video.GetSeekPosition(), 5000, 5300);
        Assert.False(p.Obj("Movie1").renderer.enabled);
        Assert.False(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        p.Do("wait 1");
        Assert.Equal(new[] { p.Url("b.mp4"), p.Url("a.mp4") }, p.Saved("ScreenBrowserMoviesList"));
        Assert.Equal("b.mp4", p.Texture("Movie0"));
    }

    [Fact]
    public void LightLevelsSetTheIntensityAndMarkerThenCloseBackToTheMenu()
    {
        using Player p = new Player();
        p.Start().OpenMenu();
        // Bulb swaps the menu for the light levels. Level 1 sets the light to 0.225, marks level 1
        // chosen and leaves level 4 empty, and CloseLight brings the menu back.
        p.Gaze("Bulb");
        Assert.True(p.Obj("Light0").renderer.enabled);
        Assert.False(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        p.Gaze("Light1", 0.1);
        Assert.Equal(0.225f, p.Get<Light>("MainLight").intensity, 3);
        Assert.Equal("choosedLighLevel", p.Texture("Light1"));
        Assert.Equal("emptyLighLevel", p.Texture("Light4"));
        p.Gaze("CloseLight", 1.2);
        Assert.False(p.Obj("Light0").renderer.enabled);
        Assert.True(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
        Assert.True(p.Obj("play").renderer.enabled);
    }

    [Fact]
    public void ScreenTypeThenSizeChosenByGaze()
    {
        using Player p = new Player();
        p.Start().OpenMenu();
        // Cube_2_2_2 opens the screen type panel. Closing it opens the size panel, and closing
        // that closes the menu as well.
        p.Gaze("Cube_2_2_2");
        Assert.True(p.Obj("ScreenType").active);
        p.Gaze("0screenType");
        Assert.True(p.Obj("RetroScreen").active);
        p.Gaze("CloseScreenType");
        Assert.False(p.Obj("ScreenType").active);
        Assert.True(p.Obj("ScreenSize").active);
        p.Gaze("3screenSize");
        Assert.Equal(5.1f, p.Obj("Seats").transform.localScale.x, 3);
        Assert.Equal(new[] { "0", "3" }, p.Saved("tvScreenOptions_2"));
        p.Gaze("CloseScreenSize");
        Assert.False(p.Obj("ScreenSize").active);
        Assert.False(p.Get<ScreenMenu>("CinemaMenu").IsMenuEnabled);
    }

    [Fact]
    public void ARTargetFoundShowsTheCinemaAndLostHidesIt()
    {
        using Player p = new Player();
        // Losing the target logs it and hides the cinema, menu, Pilot and movie screen. Finding it
        // again shows them, but not ScreenCrash.
        p.Start().Do("track lost");
        Assert.Contains("Trackable CinemaTarget lost", p.Log);
        Assert.False(p.Obj("Cinema").active || p.Obj("CinemaMenu").active || p.Obj("Pilot").active);
        Assert.False(p.Obj("MovieScreen").renderer.enabled);
        p.Do("track found");
        Assert.Contains("Trackable CinemaTarget found", p.Log);
        Assert.True(p.Obj("Cinema").active && p.Obj("CinemaMenu").active && p.Obj("Pilot").active);
        Assert.True(p.Obj("MovieScreen").renderer.enabled);
        Assert.False(p.Obj("ScreenCrash").active);
    }

    [Fact]
    public void FpsCounterIsDrawn()
    {
        using Player p = new Player();
        p.Start();
        // The FPS label reads 30 right after start.
        Assert.True(p.Drawn("FPS: 30"));
    }
}
