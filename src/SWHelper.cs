using System;
using System.Globalization;
using UnityEngine;

public static class SWHelper
{
	public static string GetLocalizedString(this string key)
	{
		return Lang.Get(key);
	}

	// 1234567 -> "1,234,567"
	public static string GetScoreFormat(long score)
	{
		return score.ToString("#,0", CultureInfo.InvariantCulture);
	}

	// JSON numbers come back as long or double
	public static long SafeLongCast(object value)
	{
		if(value is long)
			return (long)value;
		if(value is int)
			return (int)value;
		if(value is double)
			return (long)(double)value;
		if(value is float)
			return (long)(float)value;

		string text = value as string;
		if(text != null)
		{
			long number;
			if(long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
				return number;

			double numberDouble;
			if(double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out numberDouble))
				return (long)numberDouble;

			SWDebug.LogError("SafeLongCast: \"" + text + "\" is no number");
			return 0;
		}

		if(value == null)
			return 0;

		return Convert.ToInt64(value, CultureInfo.InvariantCulture);
	}

	public static int SafeIntCast(object value)
	{
		return (int)SafeLongCast(value);
	}

	public static string escapeURL(string url)
	{
		return Uri.EscapeDataString(url);
	}

	public static RectTransform rectTransform(this Component component)
	{
		return component.transform as RectTransform;
	}
}
