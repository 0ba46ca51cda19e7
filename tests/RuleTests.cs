/*
 * Each test starts its own Player, a fresh data and movie folder, then runs the app and checks one
 * rule through what the GUI drew, the saved data files or the scene's objects. Several tests
 * restart the app on the same folders with a new saved file, which is how a setting gets read back
 * on the next launch.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that those features rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// The list rows are the buttons of the recorded GUI pass, leaving out the back button.
    /// </summary>
    static string[] Rows()
    {
        return GUI.calls.Where(c => c.kind == "button" && c.text != "backButtonTexture").Select(c => c.text).ToArray();
    }

    [Fact]
    public void FolderListingFallsBackToTheRootsAndHidesHiddenFolders()
    {
        using Player p = new Player();
        // The dot folder is empty, so inside it the only row is the parent entry.
        Directory.CreateDirectory(Path.Combine(p.Movies, ".dot"));
        p.Start().Tap("chooseMovieTexture");
        p.Tap(".dot");
        Assert.Equal(new[] { "..\\" }, Rows());

        // For two bare roots and a folder that doesn't exist, the list doesn't open on the movies,
        // and the saved folder is rewritten as one empty line.
        foreach (string saved in new[] { "/mnt", "/storage", Path.Combine(p.Movies, "gone") })
        {
            p.Save("LastChoosenDirectory2_update123", saved);
            p.Start().Tap("chooseMovieTexture");
            Assert.DoesNotContain("a.mp4", Rows());
            Assert.Equal(new[] { "" }, p.Saved("LastChoosenDirectory2_update123"));
        }

        // The first path segment of the movie folder, for example /tmp from
        // /tmp/cinema-test-…/movies, lists some rows, and going up from it clears the saved
        // folder.
        p.Save("LastChoosenDirectory2_update123", "/" + p.Movies.Split('/')[1]);
        p.Start().Tap("chooseMovieTexture");
        Assert.True(Rows().Length > 1);
        p.Tap("..\\");
        Assert.Equal(new[] { "" }, p.Saved("LastChoosenDirectory2_update123"));
    }

    [Fact]
    public void CinemaOptionsAndResumeOffsetsAreReadBackInTheOrderTheyAreWritten()
    {
        using Player p = new Player();
        p.Save("cinemaOptions_2", 4, 5, 2);
        // a.mp4 is the second pair, so the lookup has to read past b.mp4's offset; the range below
        // leaves room for the 0.2 s of play.
        p.Save("MovieResumeDataFile", p.Url("b.mp4"), 100, p.Url("a.mp4"), 7000);
        p.Start().Play("a.mp4", "movieResumeTex");
        p.Do("wait 0.2");
        Assert.InRange(p.Video.GetSeekPosition(), 7000, 7200);
        Assert.Equal(5 / 9f, p.Video.volume, 3);
        Assert.Equal(0.45f, p.Get<Light>("MainLight").intensity, 3);
    }

    [Fact]
    public void ListInertiaStopsAfterItsDurationWithinTheListsBounds()
    {
        using Player p = new Player();
        string many = Directory.CreateDirectory(Path.Combine(p.Movies, "many")).FullName;
        // Nine files and the parent row make ten rows; the bound is 10 × 135 − 0.62 × 1080 =
        // 680.4.
        for (int i = 0; i < 9; i++)
            File.WriteAllText(Path.Combine(many, "m" + i + ".avi"), "m");
        p.Save("LastChoosenDirectory2_update123", many);
        p.Start().Tap("chooseMovieTexture");
        GUITouchScroll list = p.Get<GUITouchScroll>("TouchMenu");
        p.Do("drag 900 900 100", "wait 0.1");
        float moving = list.scrollPosition.y;
        p.Do("wait 0.7");
        float stopped = list.scrollPosition.y;
        Assert.True(stopped > moving);
        p.Do("wait 1");
        // A second later the position hasn't moved, so the inertia has ended.
        Assert.Equal(stopped, list.scrollPosition.y);

        p.Do("drag 900 900 400", "wait 1");
        Assert.InRange(list.scrollPosition.y, 0, 10 * 135 - 1080 * 0.62f);
        // Dragging back the other way is held inside the same range.
        p.Do("drag 900 400 -400", "wait 1");
        Assert.InRange(list.scrollPosition.y, 0, 10 * 135 - 1080 * 0.62f);
    }

    [Fact]
    public void GazeMenuFiresOneActionAGazeUntilTheGazeLeavesTheMenu()
    {
        using Player p = new Player();
        p.Start().Play("a.mp4", "moviePlayTex");
        p.OpenMenu();
        p.Gaze("pause");
        // Looking straight from pause to play, without looking away, doesn't re-arm the menu, so
        // the video stays paused.
        p.Do("look play", "wait 2.5");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PAUSED, p.Video.GetState());
        p.Gaze("play");
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
    }

    [Fact]
    public void ARHandlerRecordsTheCrashScreenOnlyOnTheFirstLoss()
    {
        using Player p = new Player();
        p.Start().OpenMenu();
        p.Do("track lost");
        Assert.False(p.Obj("ScreenCrash").active);
        p.Do("track found");
        Assert.True(p.Obj("ScreenCrash").active);
        p.Do("track lost");
        // After a second loss with no find in between, a forced-on crash screen stays on.
        p.Obj("ScreenCrash").active = true;
        p.Do("track lost");
        Assert.True(p.Obj("ScreenCrash").active);
    }

    [Fact]
    public void FreeTimeNeverEndsA2DMovie()
    {
        using Player p = new Player();
        p.Start().Play("a.mp4", "moviePlayTex");
        p.Do("wait 301");
        Assert.False(p.Obj("MenuBackground").active);
        Assert.Equal(MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING, p.Video.GetState());
    }

    [Fact]
    public void MovieBrowserPagesWithinItsListAndAnEmptyItemPlaysNothing()
    {
        using Player p = new Player();
        p.Save("ScreenBrowserMoviesList", p.Url("a.mp4"), p.Url("b.mp4"), p.Url("c.mp4"), p.Url("d.mp4"));
        p.Start().OpenMenu();
        p.Gaze("Folder");
        // Left on the first page stays there, so Movie0 still shows a.mp4.
        p.Gaze("Left", 1.2);
        p.Gaze("Movie0", 0.5);
        Assert.True(p.Drawn("a.mp4"));
        p.Gaze("Right", 2.2);
        p.Gaze("Movie0", 0.5);
        Assert.True(p.Drawn("d.mp4"));
        Assert.Equal("emptyItemTexture", p.Texture("Movie1"));
        p.Do("look Movie1", "wait 2.2");
        Assert.Equal("", p.Video.m_strFileName);
        Assert.False(p.Obj("Movie0").renderer.enabled);
    }
}
