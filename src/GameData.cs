/*
 * Static accessors over PlayerPrefs for a launch counter and an int VR-mode flag. Each getter
 * writes 0 under its key when the key is missing, then reads it; DeleteAll clears every key.
 */
using UnityEngine;

public class GameData
{
	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
	}

	public static int launchCount
	{
		get
		{
			if (!PlayerPrefs.HasKey("launchCount"))
			{
				PlayerPrefs.SetInt("launchCount", 0);
			}
			return PlayerPrefs.GetInt("launchCount");
		}
		set
		{
			PlayerPrefs.SetInt("launchCount", value);
		}
	}
	public static int isVrMode
	{
		get
		{
			if (!PlayerPrefs.HasKey("isVrMode"))
			{
				PlayerPrefs.SetInt("isVrMode", 0);
			}
			return PlayerPrefs.GetInt("isVrMode");
		}
		set
		{
			PlayerPrefs.SetInt("isVrMode", value);
		}
	}
}
