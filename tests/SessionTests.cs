/*
 * Plays whole sessions: game over, saving and continuing, restart, the pause and back keys, and
 * options such as sound and ad removal. It also covers the stats and help panels, achievements, a
 * cheated score and the bomb. Fill, Put and BombSoon prepare the board and hand, Board reads the
 * printed board, and AssertNewBoard checks the state of a fresh game. Boot is called again
 * mid-test to start the program anew on the same data folder, which is how saving and loading are
 * checked.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SessionTests : GameTest
{
	const string achievement = "Play Games: achievement ";

	// Fills every free tile with a card without links, so that no line forms.
	void Fill()
	{
		// Tiles are visited row by row: i % 5 is the column and i / 5 the row.
		for (int i = 0; i < 25; i++)
		{
			if (TileAt(i % 5, i / 5).placedCard == null)
			{
				Place(0, 1, "", i % 5, i / 5);
			}
		}
	}

	// A red card from the hand that is not the bomb.
	Card Put(string links, int col, int row)
	{
		int i = 0;
		while (Hand(i).isBomb)
		{
			i++;
		}
		return Place(i, 1, links, col, row);
	}

	// As if intervalNextBomb cards had been dealt: the next hand may hold a bomb.
	void BombSoon()
	{
		// Writes the private field through reflection, passing 0 as an int.
		typeof(CardsManager).GetField("nextBombAtCardNumber", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(CardsManager.Instance, 0);
	}

	// The board as the start prints it, without the panel and undo lines.
	string Board()
	{
		Out();
		Do("board");
		string board = Out();
		// Everything from the panel: line on is cut, so the printed board must contain that line.
		return board.Remove(board.IndexOf("panel:"));
	}

	void AssertNewBoard()
	{
		foreach (Tile tile in Grid.GetAllTiles())
		{
			Assert.Null(tile.placedCard);
		}
		Assert.Equal("0", Text("Score"));
		// A new game has six frame points and a hand of four.
		Assert.Equal(6, Grid.activeFrameConnectors.Count);
		Assert.Equal(4, CardsManager.Instance.currentHand.Count);
		Assert.Equal("none", OpenPanel());
	}

	[Fact]
	public void AFullGridEndsTheGameWithTheHighscoreSavedPostedAndAnAd()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		Do("wait 10");
		Fill();
		string output = Out();
		// No video plays at game over itself. It comes only after a short wait, here 0.2 s.
		Assert.DoesNotContain("Ads: video", output);
		Assert.Equal("GameOverPanel", OpenPanel());
		// The game-over panel shows the final 55 as a new highscore, and that score is saved and
		// posted.
		Assert.Equal("55", Text("textScore"));
		Assert.NotNull(GameObject.Find("NewHighscore"));
		Assert.Equal(55, ProfileManager.Stats.Highscore);
		Assert.Contains("Play Games: score 55 reported to " + GPGSIds.leaderboard_highscore, output);
		Do("wait 0.2", "tap ButtonLeaderboards");
		output = Out();
		Assert.Contains("Ads: video shown", output);
		Assert.Contains("leaderboard " + GPGSIds.leaderboard_highscore + ": best 55", output);
	}

	[Fact]
	public void TheGameIsSavedAfterEachMoveAndContinuedAtTheNextStart()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		Do("wait 10");
		Place(0, 2, "LR", 1, 2);
		Place(0, 3, "LR", 2, 2);
		// Records the board text after the clear and two further cards, to compare with what each
		// later start prints.
		string before = Board();
		// continued at the next start, and at the one after it
		for (int i = 0; i < 2; i++)
		{
			// Each Boot starts anew on the same data folder and reads the save left by the run
			// before.
			Boot();
			Assert.Equal(before, Board());
		}
		Assert.Contains("score: 55", before);
		// The link between (1,2) and (2,2) is rebuilt on load even though their colours differ.
		Assert.True(TileAt(1, 2).placedCard.adjacentConnections.Contains(TileAt(2, 2).placedCard));
		Assert.Equal("Continue", Text("TextStartGame"));
	}

	[Fact]
	public void RestartIsConfirmedFromTheStartPanelAndDirectFromGameOver()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		Do("wait 10", "tap ButtonPause", "tap ButtonRestart");
		// Restart from the start panel only asks first, so the score stands until the restart is
		// confirmed.
		Assert.Equal("55", Text("Score"));
		Do("tap ButtonConfirm");
		AssertNewBoard();
		Assert.Equal(0, Grid.score);
		Fill();
		// At game over, New Game restarts with no confirmation.
		Do("tap ButtonNewGame");
		AssertNewBoard();
	}

	[Fact]
	public void PauseAndTheBackKeyOpenCloseAndLeave()
	{
		Boot();
		Do("tap ButtonStartGame");
		Card card = Place(0, 1, "", 2, 2);
		Do("tap ButtonPause");
		Assert.Equal("StartPanel", OpenPanel());
		// Escape during play opens the start panel, and escape on that panel asks to leave.
		// Confirming then moves the Android task to the back.
		Do("tap ButtonStartGame", "key escape");
		Assert.Equal("StartPanel", OpenPanel());
		Do("key escape");
		Assert.Equal("Do you want to leave the game?", Text("Description"));
		Out();
		Do("tap ButtonConfirm");
		Assert.Contains("Android: currentActivity.moveTaskToBack(True)", Out());
		// Escape closes the restart question without restarting, so the card placed at (2,2) is
		// still there.
		Do("tap ButtonRestart", "key escape");
		Assert.Null(Object.FindObjectOfType<ConfirmationPanel>());
		Assert.Equal(card, TileAt(2, 2).placedCard);
		Assert.Equal("StartPanel", OpenPanel());
		// Escape also closes the help panel.
		Do("tap ButtonHelp", "key escape");
		Assert.NotEqual("HelpPanel", OpenPanel());
	}

	[Fact]
	public void TheSoundToggleIsSavedAndSilencesTheGame()
	{
		Boot();
		Do("tap ButtonStartGame");
		Place(0, 1, "", 2, 2);
		Assert.Contains("Sound: Drop", Out());
		// The toggle is saved in the profile and silences the next drop at once. It still holds
		// after a new Boot.
		Do("tap ButtonPause", "tap ButtonOptions", "tap ToggleSound", "tap ButtonClose");
		Assert.False(ProfileManager.Options.SoundEnabled);
		Out();
		Place(0, 1, "", 3, 3);
		Assert.DoesNotContain("Sound:", Out());
		Boot();
		Do("tap ButtonStartGame");
		Place(0, 1, "", 1, 1);
		Assert.DoesNotContain("Sound:", Out());
	}

	[Fact]
	public void RemoveAdsIsRefusedUnpaidAndACompletedPurchaseStopsTheAds()
	{
		Boot();
		Do("tap ButtonStartGame", "tap ButtonPause", "tap ButtonOptions");
		Out();
		// The store refuses the unpaid purchase and finds nothing to restore, so ads stay on.
		Do("tap ButtonRemoveAds", "tap ButtonRestorePurchases", "tap ButtonClose");
		string output = Out();
		Assert.Contains("Billing: purchase of removeAds refused by the store", output);
		Assert.Contains("Billing: restore found no purchases", output);
		Assert.False(ProfileManager.Options.AdsRemoved);
		PlaceCornerLine();
		Do("wait 10");
		Assert.Contains("Ads: interstitial shown", Out());
		Do("tap ButtonPause", "tap ButtonOptions");
		// Completing the purchase sets AdsRemoved at once, removes the Remove Ads button and
		// disables restore, and later lines show no ads.
		Unibiller.CompletePurchaseForTest("removeAds");
		Assert.True(ProfileManager.Options.AdsRemoved);
		Assert.Null(GameObject.Find("ButtonRemoveAds"));
		Assert.False(GameObject.Find("ButtonRestorePurchases").GetComponent<Button>().IsInteractable());
		Do("tap ButtonClose");
		PlaceCornerLine();
		Do("wait 10");
		Assert.DoesNotContain("Ads:", Out());
	}

	[Fact]
	public void TheStatsPanelShowsALocalizedRowForEachProfileValue()
	{
		Boot();
		ProfileManager.Stats.Highscore = 12345;
		ProfileManager.Stats.TotalLines = 7;
		// The stats panel is opened, closed and opened again, so finding exactly 14 rows also
		// shows that reopening adds no rows.
		Do("tap ButtonStartGame", "tap ButtonPause", "tap ButtonStats", "tap ButtonClose", "tap ButtonPause", "tap ButtonStats");
		List<string> rows = new List<string>();
		Transform content = GameObject.Find("Content").transform;
		for (int i = 0; i < content.childCount; i++)
		{
			Text[] texts = content.GetChild(i).GetComponentsInChildren<Text>();
			if (texts.Length == 2)
			{
				// Only rows with exactly two texts, a label and a value, are counted.
				rows.Add(texts[0].text + "=" + texts[1].text);
			}
		}
		Assert.Equal(14, rows.Count);
		// Values are grouped with commas.
		Assert.Equal("Highscore=12,345", rows[0]);
		Assert.Contains("Line pieces placed=7", rows);
	}

	[Fact]
	public void TheHelpAnimationShowsTheTilesOneByOneThenTheScore()
	{
		Boot();
		// Help adds about one tile each second: none at once, tile 1 after 1 s and tile 4 by 4 s,
		// then the + 40 score a second later.
		Do("tap ButtonHelp");
		Assert.Null(GameObject.Find("HelpTile 1"));
		Do("wait 1");
		Assert.NotNull(GameObject.Find("HelpTile 1"));
		Assert.Null(GameObject.Find("HelpTile 2"));
		Do("wait 3");
		Assert.NotNull(GameObject.Find("HelpTile 4"));
		Assert.Null(GameObject.Find("HelpScore"));
		Do("wait 1");
		Assert.Equal("+ 40", Text("HelpScore"));
	}

	[Fact]
	public void AchievementsWaitForTheBannerAndAreShown()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		// While the line's banner shows, no achievement is posted. It is posted once the banner is
		// done and the game is paused.
		Assert.True(MessageController.IsShowingMessage());
		Assert.DoesNotContain(achievement, Out());
		Do("wait 10", "tap ButtonPause");
		Assert.Contains(achievement + GPGSIds.achievement_red_dominium_i + " 100%", Out());
		Do("tap ButtonAchievements");
		Assert.Contains("Play Games: achievements: " + GPGSIds.achievement_red_dominium_i, Out());
	}

	[Fact]
	public void ALineRecordJumpingFromBelow5PastTenPostsBronzeAndSilverNotGold()
	{
		Boot();
		Do("tap ButtonStartGame");
		// Frame points at (0,1) and (4,1), joined by nine cards, make a line of 11 pieces. This
		// takes the record from 0 straight past ten.
		Frames(0, 1, 1, 4, 1, 1);
		string[] links = { "LR", "LB", "TB", "TR", "LR", "LT", "BT", "BR", "LR" };
		int[] cols = { 0, 1, 1, 1, 2, 3, 3, 3, 4 };
		int[] rows = { 1, 1, 2, 3, 3, 3, 2, 1, 1 };
		// Put skips any bomb, so every card placed is red.
		for (int i = 0; i < links.Length; i++)
		{
			Put(links[i], cols[i], rows[i]);
		}
		Do("wait 9");
		string output = Out();
		Assert.Equal(11, ProfileManager.Stats.LongestRedLine);
		Assert.Contains(achievement + GPGSIds.achievement_red_dominium_i + " ", output);
		Assert.Contains(achievement + GPGSIds.achievement_red_dominium_ii + " ", output);
		Assert.DoesNotContain(GPGSIds.achievement_red_dominium_iii, output);
	}

	[Fact]
	public void ACheatedScoreEndsTheGameWithNothingPosted()
	{
		Boot();
		Do("tap ButtonStartGame");
		// Sets a score that no line earned. At game over the check finds 5000 against 0 and posts
		// nothing, though the game still counts as played.
		Grid.score = 5000;
		Fill();
		string output = Out();
		Assert.Contains("Analytics: cheating.score {equation=5000 != 0}", output);
		Assert.DoesNotContain("Play Games: score", output);
		Assert.Equal(0, ProfileManager.Stats.Highscore);
		Assert.Equal(1, ProfileManager.Stats.TotalGamesPlayed);
	}

	[Fact]
	public void ASnapshotRestoresLinksFramePointsTheBombAndTheUndoCard()
	{
		Boot();
		Do("tap ButtonStartGame");
		// The fourth card below ends the hand, so the next hand holds the bomb.
		BombSoon();
		Frames(0, 1, 1, 1, 0, 1);
		Put("", 3, 3);
		Put("", 3, 2);
		Put("LT", 0, 1);
		Put("BR", 0, 0);
		Assert.NotNull(CardsManager.Instance.currentBombCard);
		// Restarting loads the snapshot, so the pacifist count, the bomb and the undo card at
		// (0,0) all come back.
		Boot();
		Assert.Equal(0, IngameStats.Instance.linesWithoutBomb);
		Do("tap ButtonStartGame", "tap ButtonUndo");
		Assert.Null(TileAt(0, 0).placedCard);
		// Placing (0,0) again and then (1,0) completes the corner line for 55. The restored bomb
		// then still destroys the card at (3,3).
		Put("BR", 0, 0);
		Put("LT", 1, 0);
		Do("wait 10");
		Assert.Equal("55", Text("Score"));
		Do("drag " + CardsManager.Instance.currentBombCard.name + " 3 3");
		Assert.Null(TileAt(3, 3).placedCard);
		Assert.Null(CardsManager.Instance.currentBombCard);
	}

	[Fact]
	public void FourLinesInOneRoundPostTheGoldFinisher()
	{
		Boot();
		Do("tap ButtonStartGame");
		// Four lines of two cards between neighbouring frame points: left, right, top, bottom.
		Frames(0, 1, 1, 0, 2, 1, 4, 1, 1, 4, 2, 1, 1, 0, 1, 2, 0, 1, 1, 4, 1, 2, 4, 1);
		Put("LB", 0, 1);
		Put("RB", 4, 1);
		Put("TR", 1, 0);
		Put("BR", 1, 4);
		Put("", 1, 1);
		Put("", 2, 2);
		Put("", 3, 3);
		// The last card of a hand completes the first line of the new round.
		Put("TL", 0, 2);
		// Each wait lets the line clear, since input is locked while it does.
		Do("wait 8");
		Put("TR", 4, 2);
		Do("wait 8");
		Put("LT", 2, 0);
		Do("wait 8");
		Put("LB", 2, 4);
		Do("wait 8");
		Assert.Contains(achievement + GPGSIds.achievement_connection__finisher_iii + " ", Out());
	}

	[Fact]
	public void ADealtBombStartsThePacifistCount()
	{
		Boot();
		Do("tap ButtonStartGame");
		BombSoon();
		// Four cards end the hand. With BombSoon the next hand holds a bomb, and the count starts
		// at 0.
		for (int col = 0; col < 4; col++)
		{
			Put("", col, 2);
		}
		Assert.NotNull(CardsManager.Instance.currentBombCard);
		Assert.Equal(0, IngameStats.Instance.linesWithoutBomb);
		// The next placement raises the count to 1.
		Put("", 0, 3);
		Assert.Equal(1, IngameStats.Instance.linesWithoutBomb);
	}
}
