/*
 * Small helpers: extension methods that look a key up through Lang.Get or reach a component's
 * RectTransform, invariant score formatting, URL escaping, and casts of JSON numbers.
 */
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
		// A double is truncated toward zero (2.9 gives 2); Convert.ToInt64 would round it to 3.
		if(value is double)
			return (long)(double)value;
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
