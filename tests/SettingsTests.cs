/*
 * Makes a new empty folder the current directory so GameData starts with no saved settings. It
 * then checks that values set read back and that DeleteAll returns them to zero.
 */
using System.IO;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void Job12_SettingsStartAtZeroAreKeptAndDeleteAllClearsThem ()
	{
		Directory.SetCurrentDirectory (Directory.CreateTempSubdirectory ().FullName);
		Assert.Equal (0, GameData.launchCount);
		Assert.Equal (0, GameData.isVrMode);
		GameData.launchCount = 3;
		GameData.isVrMode = 1;
		Assert.Equal (3, GameData.launchCount);
		Assert.Equal (1, GameData.isVrMode);
		GameData.DeleteAll ();
		Assert.Equal (0, GameData.launchCount);
		Assert.Equal (0, GameData.isVrMode);
	}
}
