/*
 * Plays the 5 by 5 board through the GameTest helpers. Frames sets frame points on edge tiles, and
 * Place drags a hand card with a chosen colour and links onto a tile. The assertions then read the
 * tiles, cards, hand, texts and profile stats. The tests follow a card from the hand to a tile and
 * show how linked cards light once their chain reaches a frame point. They also cover how a
 * completed line scores, locks input and is cleared over timed waits, and how bombs, undo and the
 * same-colour rule change the links. Column 0 is the left edge and row 0 the top, as the links of
 * the corner line show.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>
	/// True only when the card has no tile and the hand list still holds it, so a card lying on a
	/// board tile or dropped from the hand fails.
	/// </summary>
	bool InHand(Card card)
	{
		return card.connectedTile == null && CardsManager.Instance.currentHand.Contains(card);
	}

	/// <summary>
	/// Counts cards that are flagged removedFromGame but not yet destroyed, as happens while a
	/// completed line is being cleared.
	/// </summary>
	int Removing()
	{
		return Object.FindObjectsOfType<Card>().Count(c => c.removedFromGame);
	}

	[Fact]
	public void NewGameDealsTheBoardAndOpensTheStartPanel()
	{
		Boot();
		Do("wait 2");
		// 25 tiles make a board of five columns by five rows, each addressed 0 to 4.
		Assert.Equal(25, Grid.GetAllTiles().Length);
		List<Card> frames = Grid.activeFrameConnectors.Cast<Card>().ToList();
		// There are six frame points, two of each colour 1 to 3.
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 3 }, frames.Select(f => f.cardType).OrderBy(t => t));
		// On a tile of the edge, not a corner: one of x and y is 0 or 4.
		Assert.All(frames, f => Assert.True(f.connectedTile.frameConnector == f && (f.connectedTile.gridPosition.x % 4 == 0) != (f.connectedTile.gridPosition.y % 4 == 0)));
		Assert.Equal(4, CardsManager.Instance.currentHand.Count);
		Assert.Equal("StartPanel", OpenPanel());
		Assert.Equal("Start Game", Text("TextStartGame"));
		Assert.Equal(Vector3.zero, SWMoreGamesController.Instance.tfInterface.anchoredPosition3D);
		Assert.Equal("Tile Tumble", Text("TextName"));
	}

	[Fact]
	public void StartPanelStartsAndContinuesTheGame()
	{
		Boot();
		Do("tap ButtonStartGame");
		Assert.Equal("none", OpenPanel());
		Assert.NotNull(GameObject.Find("HUD"));
		// The second Boot starts the program again on the same data folder, so the game saved
		// after this move is offered as Continue.
		Place(0, 1, "LR", 2, 2);
		Boot();
		Assert.Equal("StartPanel", OpenPanel());
		Assert.Equal("Continue", Text("TextStartGame"));
	}

	[Fact]
	public void DraggedCardLiesOnTheTileLinksAndLightsOrGoesBack()
	{
		Boot();
		Frames(2, 4, 1);
		// Card a sits on the tile of the frame point at (2,4). Its bottom link faces off the board
		// onto that frame point, and its right link faces (3,4).
		Card a = Place(0, 2, "RB", 2, 4);
		Card b = Place(0, 3, "LT", 3, 4);
		Assert.Same(b, TileAt(3, 4).placedCard);
		Assert.Equal(TileAt(3, 4).transform.position.x, b.transform.position.x);
		// The connections of a hold the frame point first and then b. Card b links only back to a,
		// since its top link finds no card at (3,3).
		Assert.Equal(new[] { Grid.activeFrameConnectors[0], b }, a.adjacentConnections.Cast<object>());
		Assert.Equal(new[] { a }, b.adjacentConnections.Cast<object>());
		// Both cards light, as their chain reaches the frame point.
		Assert.True(a.isActiveConnection && b.isActiveConnection);
		// Tile (3,4) is taken, so c stays in the hand.
		Card c = Place(0, 1, "TB", 3, 4);
		Assert.True(InHand(c));
		Do("drag " + c.name + " off");
		Assert.True(InHand(c));
		Vector3 slot = c.transform.position;
		// A press followed by cancel2 puts c back in its own hand slot, at the same position.
		Do("press " + c.name, "cancel2");
		Assert.True(InHand(c));
		Assert.Equal(slot, c.transform.position);
		// The cancel ended c's drag: another card can be dragged.
		Card d = Place(1, 1, "TB", 1, 1);
		Assert.Same(d, TileAt(1, 1).placedCard);
		// The links of d meet no card or frame point, so it stays dark.
		Assert.False(d.isActiveConnection);
		// This is the fourth card placed from the first hand (c was refused), so a second hand of
		// four is dealt.
		Place(0, 1, "TB", 4, 3);
		Assert.Equal(2, CardsManager.Instance.currentHandNumber);
		Assert.Equal(4, CardsManager.Instance.currentHand.Count);
	}

	[Fact]
	public void CompletedLineScoresClearsAndBringsNewFramePoints()
	{
		Boot();
		Do("tap ButtonStartGame");
		PlaceCornerLine();
		// A red line of five pieces (two frame points and three cards) adds 55 to the stored score
		// at once, while the shown score lags behind.
		Assert.Equal(55, Grid.score);
		Assert.True(Grid.isInputLocked);
		// While the line is cleared, undo is hidden and pause cannot be pressed. A drag made in
		// this time leaves the card in the hand.
		Assert.False(Grid.buttonUndo.enabled || Grid.buttonPause.interactable);
		Card held = Hand(0);
		Do("drag " + held.name + " 2 2");
		Assert.True(InHand(held));
		// The line of five sets both the longest-red-line record and the single-line record, and
		// the banner first names the longest-line one.
		Assert.Equal("Longest red line", Text("TextMessage"));
		Assert.Equal(5, ProfileManager.Stats.LongestRedLine);
		Assert.Equal(55, ProfileManager.Stats.HighscoreSingleLine);
		// At 1.5 s the three cards are flagged for removal and Score still shows 0. By 5 s they
		// are gone, a floating + 55 and the new score appear, and the banner has moved on to the
		// single-line record.
		Do("wait 1.5");
		Assert.Equal(3, Removing());
		Assert.Equal("0", Text("Score"));
		Do("wait 3.5");
		Assert.Equal(0, Removing());
		Assert.Equal("+ 55", Object.FindObjectOfType<FloatingText>().text);
		Assert.Equal("55", Text("Score"));
		Assert.Equal("Best score for a single line", Text("TextMessage"));
		Assert.True(Grid.isInputLocked);
		// Input unlocks only after 9 s in all. Undo is shown again but stays not interactable.
		Do("wait 4");
		Assert.False(Grid.isInputLocked);
		Assert.True(Grid.buttonPause.interactable && Grid.buttonUndo.enabled);
		Assert.False(Grid.buttonUndo.IsInteractable());
		// Two frame points stand again, each tied back to its tile and with its background shown.
		Assert.Equal(2, Grid.activeFrameConnectors.Count);
		Assert.All(Grid.activeFrameConnectors.Cast<Card>(), f => Assert.True(f.connectedTile.frameConnector == f && f.spriteBackground.gameObject.activeSelf));
	}

	[Fact]
	public void NewFramePointCompletingALineIsAChainReaction()
	{
		Boot();
		// Frame points on every edge tile but (4,2), where a red line waits for one.
		Frames(0, 1, 1, 1, 0, 1, 3, 0, 1, 2, 0, 2, 0, 2, 2, 0, 3, 3, 4, 1, 3, 4, 3, 3, 1, 4, 2, 2, 4, 3, 3, 4, 2);
		// These four cards lead from the red frame point at (3,0) down to (4,2). The right link of
		// (4,2) waits for a frame point on that tile.
		Place(0, 1, "BT", 3, 0);
		Place(0, 1, "TR", 3, 1);
		Place(0, 1, "LB", 4, 1);
		Place(0, 1, "TR", 4, 2);
		// The corner line completes. Its clear, followed by the clear of the waiting line, counts
		// as a chain reaction.
		Place(0, 1, "LT", 0, 1);
		Place(0, 1, "BR", 0, 0);
		Place(0, 1, "LT", 1, 0);
		// Thirty seconds leave room for both clears in turn, so (4,2) is empty afterwards.
		Do("wait 30");
		Assert.Null(TileAt(4, 2).placedCard);
		Assert.Contains("achievement " + GPGSIds.achievement_chain_reaction_i, Out());
	}

	[Fact]
	public void BombDealtAfterTheIntervalDestroysAPlacedCard()
	{
		Boot();
		Frames(0, 1, 1);
		// Puts the card manager into a fixed state, with every value given as a long. With
		// nextBombAtCardNumber at 7, the hand dealt after the four placements below holds the
		// bomb, whose uniqueId is 7 or more.
		CardsManager.Instance.InitWithData(new Dictionary<string, object> { { "cardCount", 5L }, { "curCards", 4L }, { "currentHandNumber", 1L }, { "intervalNextBomb", 2L }, { "nextBombAtCardNumber", 7L } });
		Card a = Place(0, 1, "LR", 0, 1);
		Card b = Place(0, 1, "LR", 1, 1);
		Card c = Place(0, 1, "LR", 2, 1);
		Place(0, 1, "TB", 4, 4);
		Card bomb = CardsManager.Instance.currentBombCard;
		// The count of lines without a bomb is 0 once a bomb is dealt.
		Assert.Equal(0, IngameStats.Instance.linesWithoutBomb);
		Assert.True(bomb.isBomb && bomb.uniqueId >= 7);
		// A held bomb takes a slot of its own: the hand is dealt again when only the bomb is left.
		for (int col = 2; col < 5; col++)
		{
			Place(Hand(0).isBomb ? 1 : 0, 1, "TB", col, 3);
		}
		// The hand holds five cards: the bomb kept from the last hand plus a fresh four.
		Assert.Equal(5, CardsManager.Instance.currentHand.Count);
		Assert.Contains(bomb, CardsManager.Instance.currentHand.Cast<Card>());
		// A bomb dropped on an empty tile is refused. Dropped on the tile of b, it destroys both b
		// and itself, and both then compare equal to null.
		Do("drag " + bomb.name + " 2 2");
		Assert.True(InHand(bomb));
		Do("drag " + bomb.name + " 1 1");
		Assert.True(bomb == null && b == null);
		Assert.Null(TileAt(1, 1).placedCard);
		// Card a keeps its link to the frame point and stays lit. Card c lost its only neighbour
		// and goes dark.
		Assert.DoesNotContain(b, a.adjacentConnections.Cast<Card>());
		Assert.Empty(c.adjacentConnections);
		Assert.True(a.isActiveConnection);
		Assert.False(c.isActiveConnection);
		Assert.Equal(1, ProfileManager.Stats.TotalBombsUsed);
	}

	[Fact]
	public void UndoTakesTheLastPlacedCardBack()
	{
		Boot();
		Do("tap ButtonStartGame");
		Frames(0, 1, 1);
		// Card a at (1,1) only lights once b joins it to the frame point at (0,1).
		Card a = Place(0, 1, "LR", 1, 1);
		Place(0, 1, "TB", 3, 3);
		Place(0, 1, "TB", 4, 3);
		// The last card of the hand: it goes back beside the new hand.
		Card b = Place(0, 1, "LR", 0, 1);
		Assert.True(a.isActiveConnection);
		// A card of the new hand is dragged off first, so undo must still take b, the last card
		// placed, and not that card.
		Do("drag " + Hand(0).name + " off", "tap ButtonUndo");
		Assert.True(InHand(b));
		// Five distinct x positions show that b and each of the four new cards have a slot of
		// their own.
		Assert.Equal(5, CardsManager.Instance.currentHand.Cast<Card>().Select(c => c.transform.position.x).Distinct().Count());
		Assert.Null(TileAt(0, 1).placedCard);
		Assert.Empty(a.adjacentConnections);
		Assert.False(a.isActiveConnection);
		Out();
		// Only one step is kept: a second undo cannot be tapped.
		Do("tap ButtonUndo");
		Assert.Contains("ButtonUndo cannot be tapped now", Out());
	}

	[Fact]
	public void UndoKeepsALineLitThatStillReachesAFramePoint()
	{
		Boot();
		Do("tap ButtonStartGame");
		Frames(0, 2, 1);
		// c links a (to the frame point), then b, a dead end, then the undone card.
		Card a = Place(0, 1, "LR", 0, 2);
		Card c = Place(0, 1, "LBR", 1, 2);
		Card b = Place(0, 1, "T", 1, 3);
		Place(0, 1, "L", 2, 2);
		// Undo removes the card at (2,2), beside c. Cards a, c and b stay lit, since c still
		// reaches the frame point through a.
		Do("tap ButtonUndo");
		Assert.True(a.isActiveConnection && c.isActiveConnection && b.isActiveConnection);
	}

	[Theory]
	[InlineData(1, true, true)]
	[InlineData(2, true, false)]
	[InlineData(2, false, true)]
	public void CardsOfOtherColoursLinkUnlessOnlySameColor(int type, bool onlySame, bool linked)
	{
		Boot();
		// This is set before any link is made. With it on, a card links only to neighbours of its
		// own colour.
		Grid.onlySameColor = onlySame;
		Frames(0, 2, type);
		Card a = Place(0, 1, "LR", 0, 2);
		Card b = Place(0, type, "LR", 1, 2);
		// Card a is red, while the frame point and b are of the given type, so all three checks
		// follow the expected case.
		Assert.Equal(linked, a.adjacentConnections.Contains(Grid.activeFrameConnectors[0]));
		Assert.Equal(linked, a.adjacentConnections.Contains(b));
		Assert.Equal(linked, b.adjacentConnections.Contains(a));
	}

	[Theory]
	[InlineData("11111", 55, "red")]
	[InlineData("22222", 55, "blue")]
	[InlineData("33333", 55, "green")]
	[InlineData("12121", 22, "red-blue")]
	[InlineData("31313", 22, "red-green")]
	[InlineData("23232", 22, "green-blue")]
	[InlineData("12311", 11, "multicolored")]
	public void LineScoreAndRecordGoByItsColours(string colours, long score, string record)
	{
		Boot();
		// Each digit is a colour in line order: frame point (0,1), the three cards, then frame
		// point (1,0). For example, 12121 scores 22 and sets the red-blue record.
		int[] t = colours.Select(c => c - '0').ToArray();
		Frames(0, 1, t[0], 1, 0, t[4]);
		Place(0, t[1], "LT", 0, 1);
		Place(0, t[2], "BR", 0, 0);
		Place(0, t[3], "LT", 1, 0);
		Assert.Equal(score, Grid.score);
		Assert.Equal("Longest " + record + " line", Text("TextMessage"));
		// Builds the stat name from the record, so red-blue becomes LongestRedBlueLine. The line
		// below then reads that static property of ProfileManager.Stats by reflection.
		string name = "Longest" + string.Concat(record.Split('-').Select(w => char.ToUpper(w[0]) + w.Substring(1))) + "Line";
		Assert.Equal(5, typeof(ProfileManager.Stats).GetProperty(name).GetValue(null));
	}
}
