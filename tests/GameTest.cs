using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test boots the program as the start does, in a fresh data folder with a fixed seed, and
// reads what a player would see: the output, the texts, the board and the saved files.
public abstract class GameTest : IDisposable
{
	protected readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(output);
	}

	public void Dispose()
	{
		Engine.Reset();
		Console.SetOut(console);
		Directory.Delete(data, true);
	}

	protected void Boot(string scene = "GameScene", int seed = 1)
	{
		GameHost.Boot(data, seed, scene);
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines)
		{
			GameHost.Execute(line);
		}
	}

	// What was printed since the last call.
	protected string Out()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}

	protected GridManager Grid { get { return GridManager.Instance; } }

	protected Tile TileAt(int col, int row)
	{
		return Grid.GetTileAtPosition(col, row);
	}

	protected Card Hand(int index)
	{
		return (Card)CardsManager.Instance.currentHand[index];
	}

	protected string Text(string name)
	{
		return GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	protected string OpenPanel()
	{
		return Panel.currentPanel == null ? "none" : Panel.currentPanel.panelType.ToString();
	}

	// Gives hand card i a colour and links ("TRBL" letters), then drags it onto the tile.
	protected Card Place(int index, int type, string links, int col, int row)
	{
		Card card = Hand(index);
		card.cardType = type;
		card.linkTop = links.Contains("T");
		card.linkRight = links.Contains("R");
		card.linkBottom = links.Contains("B");
		card.linkLeft = links.Contains("L");
		Do("drag " + card.name + " " + col + " " + row);
		return card;
	}

	// Replaces the frame points of the new game with the given ones: (col, row, type).
	protected void Frames(params int[] points)
	{
		foreach (Card frame in Grid.activeFrameConnectors)
		{
			frame.connectedTile.frameConnector = null;
			frame.removedFromGame = true;
			UnityEngine.Object.Destroy(frame.gameObject);
		}
		Grid.activeFrameConnectors.Clear();
		for (int i = 0; i < points.Length; i += 3)
		{
			TileAt(points[i], points[i + 1]).SetFrameCard(points[i + 2]);
		}
	}

	// A red line of three cards around the top left corner, between the frame points on (0,1) and (1,0).
	protected void PlaceCornerLine(int type = 1)
	{
		Frames(0, 1, type, 1, 0, type);
		Place(0, type, "LT", 0, 1);
		Place(0, type, "BR", 0, 0);
		Place(0, type, "LT", 1, 0);
	}
}
