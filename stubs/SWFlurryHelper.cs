// Stand-in for SWFlurryHelper (the analytics helper with its Flurry service): prints
// `Analytics: <name> <parameters>`, the parameters as {key=value, ...} (left out when none).
using System.Collections.Generic;
using UnityEngine;

public static class SWFlurryHelper
{
	public static void LogEvent(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}

	public static void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		foreach(KeyValuePair<string, string> pair in parameters)
			pairs.Add(pair.Key + "=" + pair.Value);
		Debug.Log("Analytics: " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}
}
