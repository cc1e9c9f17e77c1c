/*
 * Marks the device as high-performance when it reports more than 2048 MB of memory, and offers
 * Android memory queries through JNI.
 */
using UnityEngine;

public class SystemInfoAccess : SingleInstance<SystemInfoAccess>
{
	/// <summary>
	/// Bytes per megabyte, used to convert the Android memory figures.
	/// </summary>
	const uint kMegabyte = 1048576;
	public bool isDeviceHighPerformance = true;

	void Awake()
	{
		Instance = this;
	}

	void Start() 
	{
		CheckSystemInfo ();
	}

	void CheckSystemInfo ()
	{
		// SystemInfo.systemMemorySize is in megabytes, so 3072 passes and exactly 2048 does not.
		isDeviceHighPerformance = SystemInfo.systemMemorySize > 2 * 1024;
	}

	AndroidJavaObject getMemoryInfo() 
	{
		var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		var unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
		var activityManager = unityActivity.Call<AndroidJavaObject>("getSystemService", "activity");
		var memoryInfo = new AndroidJavaObject("android.app.ActivityManager$MemoryInfo");
		activityManager.Call ("getMemoryInfo", memoryInfo);
		return memoryInfo;
	}

	int getAvailMemory() {
		// On Android the value is read from ActivityManager.MemoryInfo, which is then disposed.
		// Other platforms fall back to total system memory, so available and total return the same
		// value there.
		if (Application.platform == RuntimePlatform.Android) 
		{
			using (var memoryInfo = getMemoryInfo ()) 
			{
				return (int) (memoryInfo.Get<long> ("availMem") / kMegabyte);
			}
		} else {
			return SystemInfo.systemMemorySize;
		}
	}

	int getTotalMemory() {
		if (Application.platform == RuntimePlatform.Android) 
		{
			using (var memoryInfo = getMemoryInfo ()) 
			{
				return (int) (memoryInfo.Get<long> ("totalMem") / kMegabyte);
			}
		} else {
			return SystemInfo.systemMemorySize;
		}
	}
}
