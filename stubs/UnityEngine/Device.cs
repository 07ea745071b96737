// Stand-in for the Unity engine: the device (Screen, SystemInfo, Input, KeyCode, DeviceOrientation).
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class Screen
	{
		static int screenWidth = 720;
		static int screenHeight = 1280;

		public static int width { get { return screenWidth; } }
		public static int height { get { return screenHeight; } }

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			screenWidth = width;
			screenHeight = height;
		}
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in device"; } }
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public enum DeviceOrientation
	{
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight
	}

	public static class Input
	{
		static HashSet<KeyCode> simulatedKeysUp = new HashSet<KeyCode>();
		static HashSet<KeyCode> frameKeysUp = new HashSet<KeyCode>();

		// Settable in the stand-in: the start turns the device.
		public static DeviceOrientation deviceOrientation { get; set; } = DeviceOrientation.Portrait;

		public static bool GetKeyUp(KeyCode key)
		{
			return frameKeysUp.Contains(key);
		}

		// Stand-in: the key is released; GetKeyUp(key) is true during exactly the next frame.
		public static void SimulateKeyUp(KeyCode key)
		{
			simulatedKeysUp.Add(key);
		}

		// Called by Engine.Step at the start of each frame.
		internal static void OnFrameBegin()
		{
			frameKeysUp = simulatedKeysUp;
			simulatedKeysUp = new HashSet<KeyCode>();
		}

		// Called by Engine.Reset: no pending keys, the device upright again.
		internal static void Clear()
		{
			simulatedKeysUp.Clear();
			frameKeysUp.Clear();
			deviceOrientation = DeviceOrientation.Portrait;
		}
	}
}
