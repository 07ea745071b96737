// Stand-in for the Unity engine: Debug (the console log) and the attributes SerializeField and AddComponentMenu.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			// Writes to standard output, without the stack trace Unity adds.
			Console.Out.WriteLine(Format(message));
		}

		public static void LogWarning(object message)
		{
			Console.Out.WriteLine("Warning: " + Format(message));
		}

		public static void LogError(object message)
		{
			Console.Out.WriteLine("Error: " + Format(message));
		}

		static string Format(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}
}
