/*
 * Checks the program's ties to outside services through the lines it prints, such as Ads:,
 * Analytics:, OpenURL: and Share:. It also covers the panel, language, theme and demo-scene
 * behaviour. Count counts literal occurrences of a text, and Opens taps a control and expects its
 * OpenURL line. Spin measures how far DemoButton turns about y in one second. Out() is called
 * before an action so that only that action's output is read.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests : GameTest
{
	int Count(string text, string part)
	{
		// Escape makes the part match literally, so dots or braces in it are not read as regex
		// syntax.
		return Regex.Matches(text, Regex.Escape(part)).Count;
	}

	void Opens(string button, string url)
	{
		Do("tap " + button);
		Assert.Contains("OpenURL: " + url + "\n", Out());
	}

	string Label(string button)
	{
		// The first Text under the button is taken as its label.
		return GameObject.Find(button).GetComponentsInChildren<Text>()[0].text;
	}

	float Yaw()
	{
		return GameObject.Find("DemoButton").transform.eulerAngles.y;
	}

	void Spin(string method, float degrees)
	{
		Do("send DemoButton " + method);
		float before = Yaw();
		Do("wait 1");
		// Wraps the yaw change into -180..180 so that a turn across 0 still reads right. From 358
		// to 2, the change is -356; adding 540 gives 184, mod 360 is 184, and minus 180 gives 4.
		// The result is compared to one decimal place.
		Assert.Equal(degrees, (Yaw() - before + 540f) % 360f - 180f, 1);
	}

	[Fact]
	public void AdsShowOnLinesAndEveryThirdHandAndAVideoAtGameOver()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		// Clears the output so that only what follows the line is counted.
		Out();
		Do("wait 10");
		string line = Out();
		Assert.Equal(1, Count(line, "Ads: interstitial shown"));
		Assert.Matches(@"Analytics: ads\.\w*\.shown \{type=interstitial\}", line);
		// 25 more cards without links: hands end at cards 4, 8 ... 28 of the game; the last fills the board.
		for (int i = 0; i < 25; i++)
		{
			Place(0, 1, "", i % 5, i / 5);
		}
		Do("wait 1");
		string rest = Out();
		// The 25 placements bring two more interstitials and end with the game-over video, which
		// is also finished.
		Assert.Equal(2, Count(rest, "Ads: interstitial shown"));
		Assert.Equal("GameOverPanel", OpenPanel());
		Assert.Equal(1, Count(rest, "Ads: video shown"));
		Assert.Contains("Analytics: ads.gameover.shown {type=video}", rest);
		Assert.Contains("Analytics: ads.gameover.videoFinished {type=video}", rest);
	}

	[Theory]
	[InlineData(0, false, "xxxxxx")]
	[InlineData(2, false, "..x..x")]
	[InlineData(-1, false, "......")]
	[InlineData(0, true, "......")]
	public void AdCountersShowEveryNPlusOneAndNegativeOrRemovedAdsDisable(int every, bool removed, string expected)
	{
		Boot();
		// Both counters get the same setting. Each round below deals one hand and completes lines
		// once, and marks x wherever an interstitial is shown.
		AdsManager.Instance.showAdOnNewCards = every;
		AdsManager.Instance.showAdOnLinesCompleted = every;
		ProfileManager.Options.AdsRemoved = removed;
		string hands = "", lines = "";
		Out();
		for (int i = 0; i < expected.Length; i++)
		{
			AdsManager.OnNewHandDealt();
			hands += Out().Contains("Ads: interstitial shown") ? "x" : ".";
			AdsManager.OnLinesCompleted();
			lines += Out().Contains("Ads: interstitial shown") ? "x" : ".";
		}
		// With 2, ads come on the 3rd and 6th calls, that is every N+1. With 0 an ad shows each
		// time, and with -1 or removed ads none shows.
		Assert.Equal(expected, hands);
		Assert.Equal(expected, lines);
	}

	[Fact]
	public void MoreGamesTeaserOpensTheShownEntryAndTheButtonTheMoreGamesPage()
	{
		Boot();
		Do("wait 1");
		Assert.Equal("Tile Tumble", Text("TextName"));
		Opens("TeaserInterface", "https://play.example.com/store/apps/details?id=com.example.tiletumble");
		// After pausing, the teaser shows the next entry, and tapping that entry's name opens its
		// own store page.
		Do("tap ButtonStartGame", "tap ButtonPause");
		Assert.Equal("Lantern Lanes", Text("TextName"));
		Opens("TextName", "https://play.example.com/store/apps/details?id=com.example.lanternlanes");
		Opens("ButtonMoreGames", SWProjectSettings.moreGamesURL);
	}

	[Fact]
	public void RateShareSupportFacebookAndTwitterOpenTheirAddresses()
	{
		Boot();
		Out();
		Opens("ButtonRate", SWProjectSettings.storeURL);
		Do("tap ButtonShare");
		Assert.Contains("Share: [Share with] Play this puzzle with me!: I'm playing a puzzle game where you join colored lines. Can you beat my score? Get it here: " + SWProjectSettings.shareDownloadURL + "\n", Out());
		Do("tap ButtonOptions");
		Opens("ButtonFacebook", SWProjectSettings.urlFacebook);
		Opens("ButtonTwitter", SWProjectSettings.urlTwitter);
		// Support opens a mail link whose escaped body carries the app version and the device
		// model.
		Do("tap ButtonSupport");
		string mail = Out();
		Assert.Contains("OpenURL: mailto:support@prinoro.example?subject=Clic%20Support&body=", mail);
		Assert.Contains(Uri.EscapeDataString("Version:" + Application.version + "\nDevice:" + SystemInfo.deviceModel + " OS:"), mail);
	}

	[Fact]
	public void RotatingSwapsTheLayoutsAndSendsADraggedCardBack()
	{
		Boot();
		Assert.NotNull(GameObject.Find("interfacePortrait"));
		Assert.Null(GameObject.Find("interfaceLandscape"));
		Do("tap ButtonStartGame");
		Card card = Hand(0);
		Vector3 start = card.transform.position;
		// Rotating during a drag sends the card back to its hand slot, and the release places
		// nothing.
		Do("press " + card.name, "move 2 2", "rotate landscape", "release");
		Assert.Null(card.connectedTile);
		Assert.Null(TileAt(2, 2).placedCard);
		Assert.Contains(card, CardsManager.Instance.currentHand.ToArray());
		Assert.Equal(start, card.transform.position);
		// With the game paused the landscape layout is present. Rotating back swaps it for the
		// portrait one.
		Do("tap ButtonPause");
		Assert.NotNull(GameObject.Find("interfaceLandscape"));
		Do("rotate portrait");
		Assert.NotNull(GameObject.Find("interfacePortrait"));
		Assert.Null(GameObject.Find("interfaceLandscape"));
	}

	// Russian has no texts: English is the fall-back.
	[Theory]
	[InlineData(Lang.LanguageCode.EN, "Help", "Start Game")]
	[InlineData(Lang.LanguageCode.DE, "Hilfe", "Spiel starten")]
	[InlineData(Lang.LanguageCode.RU, "Help", "Start Game")]
	public void TextsAreInTheSelectedLanguageWithEnglishAndTheKeyAsFallBacks(Lang.LanguageCode language, string help, string start)
	{
		// The language is set before Boot so that the texts load in it. The finally block restores
		// English for later tests.
		Lang.selectedLanguage = language;
		try
		{
			Boot();
			Assert.Equal(help, Label("ButtonHelp"));
			Assert.Equal(start, Text("TextStartGame"));
			// A key with no text in any language comes back as itself.
			Assert.Equal("no such key", SWHelper.GetLocalizedString("no such key"));
		}
		finally
		{
			Lang.selectedLanguage = Lang.LanguageCode.EN;
		}
	}

	[Fact]
	public void ThemeColoursTheCameraAndTheTiles()
	{
		Boot();
		Theme theme = UnityEngine.Object.FindObjectOfType<Theme>();
		Assert.Equal(theme.backgroundColor, Camera.main.backgroundColor);
		Assert.Equal(25, Grid.GetAllTiles().Length);
		// Every tile background takes the theme's tile colour.
		Assert.All(Grid.GetAllTiles(), tile => Assert.Equal(theme.backgroundTileColor, tile.spriteBackground.color));
	}

	[Fact]
	public void DemoSpinsLeftRightStopsAndReloads()
	{
		Boot("tk2dDemo");
		// One second of SpinLeft turns the button by +4 degrees about y and SpinRight by -4. After
		// StopSpinning the button stays still.
		Spin("SpinLeft", 4f);
		Spin("SpinRight", -4f);
		Spin("StopSpinning", 0f);
		Do("send DemoButton SpinLeft");
		GameObject before = GameObject.Find("DemoButton");
		Assert.NotEqual(0f, Yaw());
		// Reload loads the same level anew, giving a new DemoButton with no rotation.
		Do("send DemoReload Reload");
		Assert.NotSame(before, GameObject.Find("DemoButton"));
		Assert.Equal("tk2dDemo", Application.loadedLevelName);
		Assert.Equal(Vector3.zero, GameObject.Find("DemoButton").transform.eulerAngles);
	}
}
