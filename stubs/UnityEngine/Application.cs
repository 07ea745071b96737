// Stand-in for the Unity engine: Application (levels, URLs, paths, the device language).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		static int frameRate = -1;
		static string dataPath = "";

		static Dictionary<string, SystemLanguage> languages = new Dictionary<string, SystemLanguage>()
		{
			{ "af", SystemLanguage.Afrikaans }, { "ar", SystemLanguage.Arabic }, { "eu", SystemLanguage.Basque },
			{ "be", SystemLanguage.Belarusian }, { "bg", SystemLanguage.Bulgarian }, { "ca", SystemLanguage.Catalan },
			{ "zh", SystemLanguage.Chinese }, { "cs", SystemLanguage.Czech }, { "da", SystemLanguage.Danish },
			{ "nl", SystemLanguage.Dutch }, { "en", SystemLanguage.English }, { "et", SystemLanguage.Estonian },
			{ "fo", SystemLanguage.Faroese }, { "fi", SystemLanguage.Finnish }, { "fr", SystemLanguage.French },
			{ "de", SystemLanguage.German }, { "el", SystemLanguage.Greek }, { "he", SystemLanguage.Hebrew },
			{ "hu", SystemLanguage.Hungarian }, { "is", SystemLanguage.Icelandic }, { "id", SystemLanguage.Indonesian },
			{ "it", SystemLanguage.Italian }, { "ja", SystemLanguage.Japanese }, { "ko", SystemLanguage.Korean },
			{ "lv", SystemLanguage.Latvian }, { "lt", SystemLanguage.Lithuanian }, { "nb", SystemLanguage.Norwegian },
			{ "nn", SystemLanguage.Norwegian }, { "no", SystemLanguage.Norwegian }, { "pl", SystemLanguage.Polish },
			{ "pt", SystemLanguage.Portuguese }, { "ro", SystemLanguage.Romanian }, { "ru", SystemLanguage.Russian },
			{ "sh", SystemLanguage.SerboCroatian }, { "sr", SystemLanguage.SerboCroatian }, { "hr", SystemLanguage.SerboCroatian },
			{ "sk", SystemLanguage.Slovak }, { "sl", SystemLanguage.Slovenian }, { "es", SystemLanguage.Spanish },
			{ "sv", SystemLanguage.Swedish }, { "th", SystemLanguage.Thai }, { "tr", SystemLanguage.Turkish },
			{ "uk", SystemLanguage.Ukrainian }, { "vi", SystemLanguage.Vietnamese }
		};

		public static int targetFrameRate
		{
			get { return frameRate; }
			set { frameRate = value; }
		}

		public static void LoadLevel(string name)
		{
			int index = Engine.SceneIndex(name);
			if (index < 0)
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			else
				Engine.LoadLevel(index);
		}

		public static void LoadLevel(int index)
		{
			Engine.LoadLevel(index);
		}

		public static int loadedLevel
		{
			get { return Engine.loadedLevel; }
		}

		public static string loadedLevelName
		{
			get { return Engine.SceneName(Engine.loadedLevel); }
		}

		/// <summary>
		/// Only logs the address; Unity opens it in the device's browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL: " + url);
		}

		/// <summary>
		/// A fixed value, where Unity returns the version set in the build.
		/// </summary>
		public static string version
		{
			get { return "1.0"; }
		}

		public static string bundleIdentifier
		{
			// Fixed too, not the build's own application identifier.
			get { return "com.example.game"; }
		}

		/// <summary>
		/// Settable and empty until set in this stub; in Unity it is read-only and names the app's
		/// own data folder.
		/// </summary>
		public static string persistentDataPath
		{
			get { return dataPath; }
			set { dataPath = value; }
		}

		// From LANG, read at each call: de_DE.UTF-8 gives German; unset, C or POSIX English.
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG");
				if (string.IsNullOrEmpty(lang) || lang == "C" || lang == "POSIX" || lang.StartsWith("C."))
					return SystemLanguage.English;
				string code = lang.Split('_', '.', '@', '-')[0].ToLowerInvariant();
				SystemLanguage language;
				return languages.TryGetValue(code, out language) ? language : SystemLanguage.Unknown;
			}
		}
	}
}
