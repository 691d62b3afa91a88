// Stands in for UnityEngine.Application, Screen and SystemInfo: the device the host reports (EngineHost settings).
namespace UnityEngine
{
	public sealed class Application
	{
		public static RuntimePlatform platform { get { return EngineHost.Platform; } }
		public static bool isEditor { get { return EngineHost.IsEditor; } }
		public static string persistentDataPath { get { return EngineHost.DataPath; } }
		public static string dataPath { get { return EngineHost.DataPath; } }
		public static int targetFrameRate { get; set; } = -1;

		/// <summary>
		/// OpenURL only logs the link here, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public sealed class Screen
	{
		public static int width { get { return EngineHost.ScreenWidth; } }
		public static int height { get { return EngineHost.ScreenHeight; } }
	}

	public sealed class SystemInfo
	{
		public static DeviceType deviceType { get { return EngineHost.DeviceType; } }
	}

	public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public enum DeviceType { Handheld = 1, Desktop = 3 }
}
