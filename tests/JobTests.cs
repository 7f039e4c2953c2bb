/*
 * Most tests drive the game end to end: Run starts the example host process on scripted commands,
 * Shows splits its output at each show, and the asserts match the printed scene text. Fresh gives
 * a first-launch folder, and Returning gives one with two launches saved in VR mode. Network
 * effects are read from the log of the one media server Host starts for all tests, so log counts
 * are taken before a run and compared after it.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using Xunit;
using static Host;

/// <summary>One test a job, run through the example host as the player would.</summary>
public class JobTests
{
	/// <summary>
	/// Picks VR on the mode select and then starts, which takes a launch through the tutorial.
	/// </summary>
	const string Tutorial = "gaze VRButton; click; gaze StartButton; click";

	[Fact]
	public void Job01_TwoTutorialLaunchesThenTheSavedModeAndEachLaunchReportsAccess ()
	{
		string dir = Fresh ();
		// The server log keeps growing across tests, so this count is the base that the three
		// launches below add to.
		int accesses = Count (ServerLog, "tracker event access");
		string first = Run (dir, "show; " + Tutorial);
		Assert.Contains ("vr off head off", first);
		Assert.Contains ("ModeSelectCanvas", first);
		// The second launch still opens on the mode select; only the third skips the tutorial and
		// starts in the VR mode it saved.
		Assert.Contains ("ModeSelectCanvas", Run (dir, "show; " + Tutorial));
		string third = Shows (Run (dir, "wait 0.1; show"))[0];
		Assert.Contains ("vr on head on", third);
		Assert.Contains ("Category \"Music\"", third);
		Assert.DoesNotContain ("Tutorial", third);
		WaitForServer ("tracker event access", accesses + 3);
	}

	[Fact]
	public void Job02_TutorialShowsTheChosenCanvasThenSavesTheModeAndOpensTheList ()
	{
		string dir = Fresh ();
		string[] shows = Shows (Run (dir, "gaze NormalButton; click; show; gaze StartButton; click; show"));
		Assert.Contains ("NormalModeCanvas", shows[0]);
		Assert.DoesNotContain ("ModeSelectCanvas", shows[0]);
		Assert.Contains ("vr off head on", shows[1]);
		Assert.Contains ("Category \"Music\"", shows[1]);
		Assert.DoesNotContain ("Tutorial", shows[1]);
		// Making the run's folder current lets GameData read the settings the host saved there:
		// one launch, normal mode.
		Directory.SetCurrentDirectory (dir);
		Assert.Equal (1, GameData.launchCount);
		Assert.Equal (0, GameData.isVrMode);
		Assert.EndsWith ("Application.Quit\n", Run (Fresh (), "key escape; show"));
	}

	[Fact]
	public void Job03_CornerSwitchTogglesVrAndSavesIt ()
	{
		string dir = Returning ();
		// A press and release both at (1900, 20), the top-right corner, turns the returning
		// player's VR mode off and saves it.
		Assert.Contains ("vr off", Shows (Run (dir, "down 1900 20; up 1900 20; wait 0.1; show"))[0]);
		Directory.SetCurrentDirectory (dir);
		Assert.Equal (0, GameData.isVrMode);
	}

	[Fact]
	public void Job04_CategoriesFromTheServerOpenTheirVideosAndBackQuits ()
	{
		string output = Run (Returning (), "wait 0.1; show; gaze Category 2; click; wait 0.1; show; key escape; key escape");
		string[] shows = Shows (output);
		Assert.Equal (3, Count (shows[0], "    Category \""));
		Assert.Contains ("Category \"Travel\"", shows[0]);
		Assert.Contains ("CategoryName \"Travel\"", shows[1]);
		Assert.Contains ("\"Above the fjords\"", shows[1]);
		Assert.EndsWith ("Application.Quit\n", output);
	}

	[Fact]
	public void Job05_CategoryRecenterFiresAfterTheFuseFillsThenCoolsDown ()
	{
		// After 1.1 s of gaze the fill reads 0.9-something and the yaw is still 60, and 0.15 s
		// later the camera is at yaw 0. A second gaze of 1.5 s right afterwards leaves yaw 60, so
		// the recenter does not fire again that soon.
		string[] shows = Shows (Run (Returning (), "wait 1; look 20 60; gaze RecenterButton; wait 1.1; show; wait 0.15; show; "
			+ "gaze; look 20 60; gaze RecenterButton; wait 1.5; show"));
		Assert.Contains ("angles (20.0, 60.0, 0.0)", shows[0]);
		Assert.Matches ("Fuse sprite fuse fill 0.9", shows[0]);
		Assert.Contains ("head on angles (20.0, 0.0, 0.0)", shows[1]);
		Assert.Contains ("head on angles (20.0, 60.0, 0.0)", shows[2]);
	}

	[Fact]
	public void Job06_VideoListShowsItsItemsAndBackReturnsToTheCategories ()
	{
		// After 2.5 s the space-padded long title is no longer at x 540 and appears twice.
		string[] shows = Shows (Run (Returning (), "gaze Category 1; click; wait 0.1; show; wait 2.5; show; key escape; show; gaze Category 2; click; wait 0.1; show"));
		foreach (string shown in new[] { "\"Night drive\"", "\"Lumen\"", "sprite youtube", "sprite facebook", "Preview sprite thumbnail/m1.png", "Preview sprite thumbnail/m2.png" })
			Assert.Contains (shown, shows[0]);
		string longTitle = "Text \"Live at the harbour: the whole concert, front row     \"";
		Assert.Contains (longTitle + " at (540.0, 0.0, 0.0)", shows[0]);
		Assert.Equal (2, Count (shows[1], longTitle));
		Assert.DoesNotContain (longTitle + " at (540.0, 0.0, 0.0)", shows[1]);
		Assert.Contains ("CategoryList", shows[2]);
		Assert.DoesNotContain ("VideoItem", shows[2]);
		// Two items of one key load the same thumbnail at once.
		Assert.Equal (2, Count (shows[3], "Preview sprite thumbnail/t1.png"));
	}

	[Fact]
	public void Job07_GazedItemPlaysItsPreviewAndHidesThePlayButtonUnlessItIsGazed ()
	{
		// With item 1's play button gazed, its preview plane plays in place of the thumbnail after
		// 6 s and two play buttons show. Gazing VideoItem 1 itself leaves one play button, and
		// gazing nothing ends the preview.
		string[] shows = Shows (Run (Returning (), "gaze Category 1; click; gaze PlayButton 1; wait 6; show; gaze VideoItem 1; show; gaze; show"));
		Assert.Contains ("VideoPlane PLAYING", shows[0]);
		Assert.DoesNotContain ("thumbnail/m1.png", shows[0]);
		Assert.Equal (2, Count (shows[0], "PlayButton"));
		Assert.Equal (1, Count (shows[1], "PlayButton"));
		Assert.DoesNotContain ("VideoPlane", shows[2]);
		Assert.Contains ("Preview sprite thumbnail/m1.png", shows[2]);
	}

	[Fact]
	public void Job08_PlayOpensThePlayerWithItsTutorialOnceAndBackAllowsAnotherVideo ()
	{
		// On a fresh launch, Play first shows the spinner. 0.3 s later the screen plays with the
		// player tutorial over a dim plane at alpha 0.70, and both are gone 5.5 s after that.
		// Escape then lets item 2 play.
		string[] shows = Shows (Run (Fresh (), Tutorial + "; gaze Category 1; click; gaze PlayButton 1; click; show; wait 0.3; show; "
			+ "wait 5.5; show; key escape; wait 0.1; gaze PlayButton 2; click; wait 0.1; show"));
		Assert.Contains ("Spinner", shows[0]);
		Assert.DoesNotContain ("Spinner", shows[1]);
		Assert.Contains ("Screen PLAYING", shows[1]);
		Assert.Contains ("PlayerTutorial", shows[1]);
		Assert.Contains ("DimPlane alpha 0.70", shows[1]);
		Assert.DoesNotContain ("PlayerTutorial", shows[2]);
		Assert.DoesNotContain ("DimPlane", shows[2]);
		Assert.Contains ("Screen PLAYING", shows[3]);
	}

	[Fact]
	public void Job09_PlayerMenuFadesWithThePitchFollowsTheHeadingAndItsButtonsWork ()
	{
		string[] shows = Shows (Run (Returning (), "gaze Category 1; click; gaze PlayButton 1; click; wait 6; look 0 90; wait 2; show; "
			+ "look 30 90; wait 0.5; show; gaze PauseButton; wait 1.5; show; gaze; gaze PauseButton; wait 2.3; show; "
			+ "gaze RecenterButton; wait 2.3; show; gaze BackButton; wait 2.3; show; gaze PlayButton 1; click; gaze HomeButton; wait 1.5; show"));
		// Looking level at heading 90 leaves the menu at alpha 0, 1.5 along that heading. Pitching
		// to 30 brings it to alpha 1.
		Assert.Contains ("Menu alpha 0.00 at (1.5, -1.0, 0.0)", shows[0]);
		Assert.Contains ("Menu alpha 1.00", shows[1]);
		Assert.Contains ("Screen PAUSED", shows[2]);
		Assert.Contains ("Icon sprite play", shows[2]);
		Assert.Contains ("Screen PLAYING", shows[3]);
		Assert.Contains ("Icon sprite pause", shows[3]);
		// Recenter sets the yaw back to 0 and keeps pitch 30, and the menu moves with it to 1.5
		// along z.
		Assert.Contains ("head on angles (30.0, 0.0, 0.0)", shows[4]);
		Assert.Contains ("Menu alpha 1.00 at (0.0, -1.0, 1.5)", shows[4]);
		Assert.Contains ("VideoList", shows[5]);
		Assert.Contains ("CategoryList", shows[6]);
	}

	[Fact]
	public void Job10_OfflineShowsTheNoConnectionCanvasAndOnlineReloadsTheList ()
	{
		string[] shows = Shows (Run (Fresh (), "net off; show; net on; show"));
		Assert.Contains ("NoConnectionCanvas", shows[0]);
		Assert.DoesNotContain ("NoConnectionCanvas", shows[1]);
		int lists = Count (ServerLog, "get_category_list.php");
		shows = Shows (Run (Returning (), "net off; look 0 90; show; net on; show"));
		// In VR the world-space canvas sits 1.1 along the heading, so at yaw 90 it is at (1.1, 0,
		// 0).
		Assert.Contains ("NoConnectionWorldspaceCanvas at (1.1, 0.0, 0.0) angles (0.0, 90.0, 0.0)", shows[0]);
		Assert.Contains ("DimPlane alpha 0.70", shows[0]);
		Assert.DoesNotContain ("NoConnection", shows[1]);
		Assert.DoesNotContain ("DimPlane", shows[1]);
		WaitForServer ("get_category_list.php", lists + 2);
	}

	[Fact]
	public void Job11_AccessAndPurchaseReachTheTrackerWithTheirQuery ()
	{
		// Sends the tracker's requests through the media server as a proxy so that they show up in
		// its log.
		WebRequest.DefaultWebProxy = new WebProxy (Proxy);
		RestApiHelper.access ();
		RestApiHelper.purchase ("gem_pack", 2.5f, "USD");
		WaitForServer ("tracker event purchase");
		WaitForServer ("&app_version=1.0.0&event=purchase&item=gem_pack&val=2.5&currency=USD");
		// The timestamp and ids change each run, so only the shape of the access query is matched.
		Assert.Matches ("query \\?v=1&appid=YOUR_APP_ID&t=android&ts=\\d+&gudid=.+&adid=.+&vid=.+&app_version=1.0.0&event=access", ServerLog);
		// A tracker that can't be reached fails the request, not the app.
		var log = new StringWriter ();
		Console.SetOut (log);
		// Nothing listens on a free port, so the request fails and its failure is printed to the
		// console captured above.
		WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:" + FreePort ());
		RestApiHelper.access ();
		for (int i = 0; i < 100 && !log.ToString ().Contains ("url request failed"); i++) Thread.Sleep (50);
		Assert.Contains ("url request failed", log.ToString ());
	}

	[Fact]
	public void Job13_ObjectsStayTurnedToTheCameraAsTheHeadMoves ()
	{
		string shown = Shows (Run (Returning (), "net off; look 20 60; show"))[0];
		Assert.Contains ("Category \"Music\" at (-1.0, 0.4, 2.0) angles (349.9, 333.4, 0.0)", shown);
		Assert.Contains ("Fuse sprite fuse fill 0.00 at (0.0, -1.0, 2.0) angles (20.0, 60.0, 0.0)", shown);
		Assert.Contains ("DimPlaneHolder angles (20.0, 60.0, 0.0)", shown);
		// The canvas is placed 1.1 along the yaw alone and ignores the pitch: at yaw 60 that is
		// (1.1·sin 60, 0, 1.1·cos 60) ≈ (1.0, 0.0, 0.6).
		Assert.Contains ("NoConnectionWorldspaceCanvas at (1.0, 0.0, 0.6) angles (0.0, 60.0, 0.0)", shown);
	}
}
