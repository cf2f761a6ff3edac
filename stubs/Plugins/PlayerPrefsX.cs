// Stands in for PlayerPrefsX (PlayerPrefs with bools and arrays), kept in UnityEngine.PlayerPrefs; arrays are stored as JSON text.
using System.Text.Json;
using UnityEngine;

public class PlayerPrefsX
{
	public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
	public static void DeleteKey(string key) { PlayerPrefs.DeleteKey(key); }
	/// <summary>Deletes every saved key.</summary>
	public static void Reset() { PlayerPrefs.DeleteAll(); }

	public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
	public static int GetInt(string key, int defaultValue) { return PlayerPrefs.GetInt(key, defaultValue); }
	public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }

	public static float GetFloat(string key, float defaultValue) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : defaultValue; }
	public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }

	public static string GetString(string key) { return PlayerPrefs.GetString(key); }
	public static string GetString(string key, string defaultValue) { return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key) : defaultValue; }
	public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }

	public static bool GetBool(string name) { return PlayerPrefs.GetInt(name) == 1; }
	public static bool GetBool(string name, bool defaultValue) { return PlayerPrefs.HasKey(name) ? GetBool(name) : defaultValue; }
	public static void SetBool(string name, bool value) { PlayerPrefs.SetInt(name, value ? 1 : 0); }

	public static bool SetIntArray(string key, int[] intArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(intArray ?? new int[0]));
		return true;
	}

	/// <summary>The saved array, or an empty one.</summary>
	public static int[] GetIntArray(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<int[]>(PlayerPrefs.GetString(key)) : new int[0];
	}

	/// <summary>The saved array, or defaultSize copies of defaultValue.</summary>
	public static int[] GetIntArray(string key, int defaultValue, int defaultSize)
	{
		if (PlayerPrefs.HasKey(key)) return GetIntArray(key);
		int[] a = new int[defaultSize];
		for (int i = 0; i < defaultSize; ++i) a[i] = defaultValue;
		return a;
	}

	public static bool SetStringArray(string key, string[] stringArray)
	{
		PlayerPrefs.SetString(key, JsonSerializer.Serialize(stringArray ?? new string[0]));
		return true;
	}

	public static string[] GetStringArray(string key)
	{
		return PlayerPrefs.HasKey(key) ? JsonSerializer.Deserialize<string[]>(PlayerPrefs.GetString(key)) : new string[0];
	}
}
