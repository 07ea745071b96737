/*
 * Boots under each given LANG locale and checks the chosen language, a frame-rate target of 30 and
 * the loaded GameScene. The finally block puts LANG back even when the boot throws.
 */
using System;
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
	[Theory]
	[InlineData("de_DE.UTF-8", Lang.LanguageCode.DE)]
	[InlineData("uk_UA.UTF-8", Lang.LanguageCode.RU)]
	[InlineData("nl_NL.UTF-8", Lang.LanguageCode.EN)]
	public void BootPicksTheLanguageCapsTheFrameRateAndLoadsTheGame(string lang, Lang.LanguageCode expected)
	{
		string before = Environment.GetEnvironmentVariable("LANG");
		Environment.SetEnvironmentVariable("LANG", lang);
		try
		{
			Boot(null);
		}
		finally
		{
			Environment.SetEnvironmentVariable("LANG", before);
		}
		Assert.Equal(expected, Lang.selectedLanguage);
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal("GameScene", Application.loadedLevelName);
		// Lang.selectedLanguage is static, so it is reset to English for later tests.
		Lang.selectedLanguage = Lang.LanguageCode.EN;
	}
}
