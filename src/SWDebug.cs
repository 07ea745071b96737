/*
 * Forwards messages to Unity's console as logs, warnings or errors, but only while the project
 * settings' showDebugLog flag is true.
 */
using UnityEngine;

public static class SWDebug 
{
	public static void Log(string message)
	{
		if (SWProjectSettings.showDebugLog)
		{
			Debug.Log(message);
		}
	}
	public static void LogWarning(string message)
	{
		if (SWProjectSettings.showDebugLog)
		{
			Debug.LogWarning(message);
		}
	}
	public static void LogError(string message)
	{
		// Errors are suppressed as well when the flag is off.
		if (SWProjectSettings.showDebugLog)
		{
			Debug.LogError(message);
		}
	}

}
