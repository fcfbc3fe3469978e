/*
 * Wraps PlayerPrefs with typed getters and setters. Every setter and the delete call save to disk
 * right away, and missing keys read back as a default.
 */
using UnityEngine;

public static class DataStore
{
	#region methods
	// has key
	public static bool hasKey(string key)
	{
		return PlayerPrefs.HasKey(key);
	}

	// bool
	private const int TRUE_INT = 1;
	/// <summary>
	/// Bools are stored as 1 or -1. Only a stored 1 reads as true, so a missing key, a 0 or any
	/// other integer all read as false.
	/// </summary>
	private const int FALSE_INT = -1;
	private const int NULL_INT = 0;

	public static bool getBool(string key)
	{
		return PlayerPrefs.GetInt(key, FALSE_INT) == TRUE_INT ? true : false;
	}

	public static void setBool(string key, bool val)
	{
		PlayerPrefs.SetInt(key, (val ? TRUE_INT : FALSE_INT));
        PlayerPrefs.Save();
	}

	// int
	public static int getInt(string key)
	{
		// A missing key reads as 0, which is indistinguishable from a stored 0; use hasKey to tell
		// them apart.
		return PlayerPrefs.GetInt(key, 0);
	}

	public static void setInt(string key, int val)
	{
		PlayerPrefs.SetInt(key, val);
        PlayerPrefs.Save();
	}

	// float
	public static float getFloat(string key)
	{
		return PlayerPrefs.GetFloat(key, 0);
	}

	public static void setFloat(string key, float val)
	{
		PlayerPrefs.SetFloat(key, val);
        PlayerPrefs.Save();
	}

	// string
	public static string getString(string key)
	{
		return PlayerPrefs.GetString(key, string.Empty);
	}

	public static void setString(string key, string val)
	{
		PlayerPrefs.SetString(key, val);
        PlayerPrefs.Save();
	}

	// delete
	public static void removeObjectForKey(string key)
	{
		PlayerPrefs.DeleteKey(key);        
        PlayerPrefs.Save();
	}
	#endregion
}
