// Stand-in for SWNativePlugin (the platform's share sheet): prints what would be shared, on one line.
using UnityEngine;

public static class SWNativePlugin
{
	public static void ShareText(string subject, string text, string windowTitle)
	{
		Debug.Log("Share: [" + windowTitle + "] " + subject + ": " + text.Replace("\n", " "));
	}
}
