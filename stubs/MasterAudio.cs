// Stand-in for Master Audio by Dark Tonic (the audio device's sound groups): PlaySound plays nothing and
// prints `Sound: <group> <variation>` (the variation left out when none is named).
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public static class MasterAudio
	{
		public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f, string variationName = null)
		{
			Debug.Log(string.IsNullOrEmpty(variationName) ? "Sound: " + sType : "Sound: " + sType + " " + variationName);
		}
	}
}
