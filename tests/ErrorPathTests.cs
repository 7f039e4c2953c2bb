/*
 * Runs the example host on scripted commands from a returning player's settings folder and checks
 * one failure path per test in the scene text each show prints. The whole script is sent at once,
 * so its waits alone set the timing the checks rely on.
 */
using Xunit;
using static Host;

/// <summary>The error paths the jobs rest on, once each.</summary>
public class ErrorPathTests
{
	[Fact]
	public void ListFetchedOfflineIsReloadedWhenTheConnectionReturns ()
	{
		string[] shows = Shows (Run (Returning (), "gaze Category 1; net off; click; wait 0.1; show; net on; wait 0.1; show"));
		Assert.Contains ("CategoryName \"Music\"", shows[0]);
		Assert.DoesNotContain ("VideoItem", shows[0]);
		Assert.Contains ("\"Night drive\"", shows[1]);
	}

	[Fact]
	public void KeyWithNoStreamKeepsItsThumbnailAndStaysOnTheListWhileAnotherStillPlays ()
	{
		string[] shows = Shows (Run (Returning (), "gaze Category 2; click; wait 0.1; gaze VideoItem 2; wait 1; show; "
			+ "gaze PlayButton 2; click; wait 0.2; show; gaze PlayButton 1; click; wait 0.2; show"));
		Assert.Contains ("Preview sprite thumbnail/t2.png", shows[0]);
		Assert.DoesNotContain ("VideoPlane", shows[0]);
		Assert.Contains ("VideoList", shows[1]);
		Assert.DoesNotContain ("Player", shows[1]);
		Assert.Contains ("Screen PLAYING", shows[2]);
	}

	[Fact]
	public void CategoryWithNoVideosShowsNoItems ()
	{
		string shown = Shows (Run (Returning (), "gaze Category 1; click; wait 0.1; key escape; wait 0.1; gaze Category 3; click; wait 0.1; show"))[0];
		Assert.Contains ("CategoryName \"News\"", shown);
		Assert.DoesNotContain ("VideoItem", shown);
	}

	[Fact]
	public void CornerPressReleasedOutsideDoesNothing ()
	{
		// The press starts in the top-right corner but is released at (1000, 500), so the saved VR
		// mode stays on.
		Assert.Contains ("vr on", Shows (Run (Returning (), "down 1900 20; up 1000 500; wait 0.1; show"))[0]);
	}

	[Fact]
	public void GazeThatLeavesBeforeTheFuseFiresDoesNotRecenter ()
	{
		// Gaze leaves the button after one second, so the yaw stays 60 and the fuse fill falls
		// back to zero.
		string shown = Shows (Run (Returning (), "wait 1; look 20 60; gaze RecenterButton; wait 1; gaze; wait 1; show"))[0];
		Assert.Contains ("head on angles (20.0, 60.0, 0.0)", shown);
		Assert.Contains ("Fuse sprite fuse fill 0.00", shown);
	}
}
