using System.Collections.Generic;
using UnityEngine;

public static class Lang
{
	// NONE: a device language that has no code of its own (BootScript switches it to English)
	public enum LanguageCode
	{
		NONE,
		AR,
		DE,
		EN,
		ES,
		FR,
		IT,
		JA,
		KO,
		PL,
		PT,
		RU,
		SK,
		TR,
		UK,
		ZH
	}

	public static LanguageCode selectedLanguage = LanguageCode.EN;

	private const string localizationAssetName = "Localization";

	// key -> texts, in the columns of the header line ("key	EN	DE")
	private static Dictionary<string, string[]> texts = null;
	private static List<string> columns = null;

	public static LanguageCode GetOSLanguageCode()
	{
		switch(Application.systemLanguage)
		{
			case SystemLanguage.Arabic:		return LanguageCode.AR;
			case SystemLanguage.German:		return LanguageCode.DE;
			case SystemLanguage.English:	return LanguageCode.EN;
			case SystemLanguage.Spanish:	return LanguageCode.ES;
			case SystemLanguage.French:		return LanguageCode.FR;
			case SystemLanguage.Italian:	return LanguageCode.IT;
			case SystemLanguage.Japanese:	return LanguageCode.JA;
			case SystemLanguage.Korean:		return LanguageCode.KO;
			case SystemLanguage.Polish:		return LanguageCode.PL;
			case SystemLanguage.Portuguese:	return LanguageCode.PT;
			case SystemLanguage.Russian:	return LanguageCode.RU;
			case SystemLanguage.Slovak:		return LanguageCode.SK;
			case SystemLanguage.Turkish:	return LanguageCode.TR;
			case SystemLanguage.Ukrainian:	return LanguageCode.UK;
			case SystemLanguage.Chinese:	return LanguageCode.ZH;
			default:						return LanguageCode.NONE;
		}
	}

	/// <summary>
	/// The text of key in the selected language; falls back to English, then to the key itself.
	/// </summary>
	public static string Get(string key)
	{
		if(string.IsNullOrEmpty(key))
			return key;

		if(texts == null)
			Load();

		string[] row;
		if(texts.TryGetValue(key, out row))
		{
			string text = GetColumn(row, selectedLanguage.ToString());
			if(string.IsNullOrEmpty(text))
				text = GetColumn(row, LanguageCode.EN.ToString());
			if(!string.IsNullOrEmpty(text))
				return text;
		}

		return key;
	}

	private static string GetColumn(string[] row, string code)
	{
		int index = columns.IndexOf(code);
		if(index < 0 || index >= row.Length)
			return null;
		return row[index];
	}

	private static void Load()
	{
		texts = new Dictionary<string, string[]>();
		columns = new List<string>();

		TextAsset asset = Resources.Load<TextAsset>(localizationAssetName);
		if(asset == null)
		{
			SWDebug.LogError("Localization data \"" + localizationAssetName + "\" not found!");
			return;
		}

		string[] lines = asset.text.Split('\n');
		for(int i = 0 ; i < lines.Length ; ++i)
		{
			string line = lines[i].TrimEnd('\r');
			if(line.Length == 0)
				continue;

			// the first line names the columns: key, then one language code each
			string[] cells = line.Replace("\\n", "\n").Split('\t');
			if(columns.Count == 0)
			{
				columns.AddRange(cells);
			}
			else
			{
				texts[cells[0]] = cells;
			}
		}
	}
}
