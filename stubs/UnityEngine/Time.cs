// Stand-in for the Unity engine: Time (frames of 1/30 s; the game caps the frame rate at 30).
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime
		{
			get { return 1f / 30f; }
		}
	}
}
