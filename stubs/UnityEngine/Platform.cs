// Stand-in for the Unity engine: WWW (file: URLs only), the Android Java bridge and UnityEngine.SocialPlatforms.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	// Reads a file: URL at construction (a relative path against the program's folder), so it is done at once.
	public class WWW
	{
		string m_Text = "";
		string m_Error;

		public WWW(string url)
		{
			if (url != null && url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
			{
				string path = Uri.UnescapeDataString(url.Substring("file:".Length));
				if (path.StartsWith("//"))
					path = path.Substring(2);
				if (!Path.IsPathRooted(path))
					path = Path.Combine(AppContext.BaseDirectory, path);
				if (File.Exists(path))
					m_Text = File.ReadAllText(path);
				else
					m_Error = "Couldn't open file " + path;
			}
			else
			{
				m_Error = "No network in the stand-in: " + url;
			}
		}

		public string text { get { return m_Text; } }
		public string error { get { return m_Error; } }
		public bool isDone { get { return true; } }
	}

	// A Java object seen through the bridge: calls are printed, nothing runs.
	public class AndroidJavaObject : IDisposable
	{
		protected string m_Name;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_Name = className;
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject(fieldName);
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Print(methodName, args);
			return default(T);
		}

		void Print(string methodName, object[] args)
		{
			string[] parts = new string[args == null ? 0 : args.Length];
			for (int i = 0; i < parts.Length; i++)
				parts[i] = args[i] == null ? "null" : Convert.ToString(args[i], CultureInfo.InvariantCulture);
			Debug.Log("Android: " + m_Name + "." + methodName + "(" + string.Join(", ", parts) + ")");
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}

// Only the namespace: SocialManager names it in a using directive.
namespace UnityEngine.SocialPlatforms
{
}
