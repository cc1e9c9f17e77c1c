/*
 * Prints a warning and returns true when the app is not running on Android.
 */
using UnityEngine;

namespace AndroidGoodiesExamples
{
	public static class AndroidGoodiesExampleUtils
	{
		public static bool IfNotAndroid()
		{
			var res = Application.platform != RuntimePlatform.Android;
			if (res)
			{
				Debug.LogWarning("You must run the demo on Android device or emulator to work");
			}
			return res;
		}
	}
}
