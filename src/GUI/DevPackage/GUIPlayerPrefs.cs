using System;
using UnityEngine;

namespace GUI.DevPackage
{
	/// <summary>
	/// PlayerPrefs under the same keys, with bool values stored as 1 or 0 and dates as their binary
	/// DateTime value in a string.
	/// </summary>
	public static class GUIPlayerPrefs
	{
		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static string GetString(string key, string defaultValue)
		{
			return PlayerPrefs.GetString(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public static DateTime GetDate(string key, DateTime defaultValue)
		{
			long binary;
			return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out binary) ? DateTime.FromBinary(binary) : defaultValue;
		}

		public static void SetDate(string key, DateTime value)
		{
			PlayerPrefs.SetString(key, value.ToBinary().ToString());
		}
	}
}
