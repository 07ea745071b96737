// The Unity player's part: loads the scenes, runs the frames and turns command lines into the
// touches, taps and keys of a player. Everything goes to standard output.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds at most one simulated finger at a time in pressed. Press sets it, Release and Cancel2
/// clear it, and Drag does a press and release in one go, so the commands must come as press, move
/// any number of times, then release.
/// </summary>
public static class GameHost
{
	/// <summary>
	/// Printed after any command word the switch in Execute does not know.
	/// </summary>
	const string commands = "commands: drag <card> <col> <row> | drag <card> off | press <card> | move <col> <row> | release | cancel2 | tap <name> | send <name> <method> | key escape | rotate portrait|landscape | wait <seconds> | board | tree [name] | quit";

	// The object under finger 1 between press and release.
	static GameObject pressed;

	/// <summary>
	/// Sets up a fresh session. The engine is reset and the scenes are registered before anything
	/// is loaded. Saves go to dataDir, which is created if missing. Unity's random generator is
	/// seeded, so the same seed gives the same random sequence.
	/// </summary>
	public static void Boot(string dataDir, int seed, string scene)
	{
		Engine.Reset();
		// Registration has to come before LoadLevel below, which looks the scenes up by name or by
		// index.
		Scenes.Register();
		Directory.CreateDirectory(dataDir);
		// GetFullPath resolves a relative directory, such as the default save, against the current
		// directory once, here.
		Application.persistentDataPath = Path.GetFullPath(dataDir);
		UnityEngine.Random.InitState(seed);
		// As in a new process.
		Tile.indexFrameConnector = 1;
		// Otherwise a finger left down in an earlier session would make every later Press refuse.
		pressed = null;

		// A null or empty scene loads index 0, the first scene Register lists, Boot.
		if (string.IsNullOrEmpty(scene))
		{
			Application.LoadLevel(0);
		}
		else
		{
			Application.LoadLevel(scene);
		}

		// Start the scene; follow a scene that loads another one (Boot loads GameScene).
		for (int i = 0; i < 10; i++)
		{
			// Each pass runs one step. If that step changed loadedLevel, the loop steps again to
			// start the new scene. It stops once a step leaves the level unchanged, or after ten
			// passes.
			int level = Application.loadedLevel;
			Engine.Step();
			if (Application.loadedLevel == level)
			{
				break;
			}
		}
		// What the first Start methods woke (the start panel's texts) starts too.
		Engine.Step();
	}

	// Runs one command line; false for quit.
	public static bool Execute(string line)
	{
		// Runs of spaces and tabs count as one separator. Only the command word is matched
		// case-insensitively. Names stay as typed because GameObject.Find compares them exactly,
		// and so does the "off" check in Drag.
		string[] words = line.Trim().Split(new char[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return true;
		}

		// A non-null usage prints a usage line. A true acted runs the engine for 0.1 s. When a
		// handler fails it prints its own message and returns false, so neither happens.
		string usage = null;
		bool acted = false;
		switch (words[0].ToLowerInvariant())
		{
			case "quit":
				return false;
			case "board":
				Board();
				return true;
			case "tree":
				Tree(Join(words, 1, words.Length));
				return true;
			case "wait":
				float seconds;
				// Needs exactly one non-negative number read with the invariant culture. "wait
				// 0.5" works in any locale, while "wait -1" or "wait 1,5" print the usage.
				if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds >= 0f)
				{
					Engine.Run(seconds);
					return true;
				}
				usage = "wait <seconds>";
				break;
			case "drag":
				acted = Drag(words);
				break;
			case "press":
				usage = words.Length > 1 ? null : "press <card>";
				// Every word after the verb forms the name, so "press Card red TB" finds the
				// object named "Card red TB".
				acted = usage == null && Press(Join(words, 1, words.Length));
				break;
			case "move":
				usage = words.Length == 3 ? null : "move <col> <row>";
				acted = usage == null && Move(words[1], words[2]);
				break;
			case "release":
				acted = Release();
				break;
			case "cancel2":
				acted = Cancel2();
				break;
			case "tap":
				usage = words.Length > 1 ? null : "tap <name>";
				acted = usage == null && Tap(Join(words, 1, words.Length));
				break;
			case "send":
				usage = words.Length > 2 ? null : "send <name> <method>";
				// The last word is the method and the words between are the name. "send Card red
				// TB Foo" sends Foo to "Card red TB", so at least three words are needed.
				acted = usage == null && Send(Join(words, 1, words.Length - 1), words[words.Length - 1]);
				break;
			case "key":
				usage = words.Length == 2 && words[1].ToLowerInvariant() == "escape" ? null : "key escape";
				if (usage == null)
				{
					Input.SimulateKeyUp(KeyCode.Escape);
					acted = true;
				}
				break;
			case "rotate":
				usage = words.Length == 2 ? null : "rotate portrait|landscape";
				acted = usage == null && Rotate(words[1].ToLowerInvariant());
				break;
			// Returns before the usage and acted checks, so nothing runs after an unknown word.
			default:
				Print("Unknown command '" + words[0] + "'. " + commands);
				return true;
		}

		if (usage != null)
		{
			Print("usage: " + usage);
		}
		if (acted)
		{
			// Let the effects of the command show.
			Engine.Run(0.1f);
		}
		return true;
	}

	#region touches

	/// <summary>
	/// The card name may contain spaces; it ends before a trailing "off" or before the last two
	/// words. For [drag, Card, red, TB, 2, 3], n is 6, the name is words 1 to 3, "Card red TB", and
	/// the tile is column 2, row 3. A bare "drag X off" has n = 3 and names X.
	/// </summary>
	static bool Drag(string[] words)
	{
		int n = words.Length;
		bool off = n >= 3 && words[n - 1] == "off";
		if (!off && n < 4)
		{
			Print("usage: drag <card> <col> <row> | drag <card> off");
			return false;
		}
		string name = Join(words, 1, off ? n - 1 : n - 2);
		Vector3 target;
		if (off)
		{
			// Right of the grid, away from the tiles and the hand.
			target = GridManager.Instance != null ? GridManager.Instance.transform.position + new Vector3(6f, 0f, 0f) : new Vector3(6f, 0f, 0f);
		}
		else if (!TilePoint(words[n - 2], words[n - 1], out target))
		{
			return false;
		}

		if (!Press(name))
		{
			return false;
		}
		// Read before Release clears pressed. Afterwards, a Card that Unity has destroyed compares
		// equal to null, and that case is reported as used.
		Card card = pressed.GetComponent<Card>();
		// Each touch event gets a frame of its own: the press, the move, and after the release a
		// step so connectedTile is read only after the drop is handled.
		Engine.Step();
		EasyTouch.Move(ScreenPoint(target));
		// Let the trigger physics see the card over the tile.
		Engine.Step();
		Engine.Step();
		Engine.Step();
		Release();
		Engine.Step();

		if (card == null)
		{
			Print(name + " is used");
		}
		else if (card.connectedTile != null)
		{
			Print(name + " lies on " + (int)card.connectedTile.gridPosition.x + " " + (int)card.connectedTile.gridPosition.y);
		}
		else
		{
			Print(name + " is in the hand");
		}
		return true;
	}

	/// <summary>
	/// Refuses while a finger is already down. GameObject.Find only sees active objects. The touch
	/// lands at the object's own position, mapped through the main camera.
	/// </summary>
	static bool Press(string name)
	{
		if (pressed != null)
		{
			Print("A finger is down on " + pressed.name + ": release first");
			return false;
		}
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Print("No active object named " + name);
			return false;
		}
		// EasyTouch picks only through an enabled collider.
		Collider collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			Print(name + " cannot be picked");
			return false;
		}
		pressed = go;
		EasyTouch.Press(go, ScreenPoint(go.transform.position));
		return true;
	}

	/// <summary>
	/// Leaves the finger down, so several moves can follow one press before release.
	/// </summary>
	static bool Move(string col, string row)
	{
		Vector3 target;
		if (pressed == null)
		{
			Print("No finger is down: press first");
			return false;
		}
		if (!TilePoint(col, row, out target))
		{
			return false;
		}
		EasyTouch.Move(ScreenPoint(target));
		return true;
	}

	static bool Release()
	{
		if (pressed == null)
		{
			Print("No finger is down");
			return false;
		}
		pressed = null;
		EasyTouch.Release();
		return true;
	}

	// A second finger on another hand card, then the two-finger cancel.
	static bool Cancel2()
	{
		if (pressed == null)
		{
			Print("cancel2 needs a finger on a card: press first");
			return false;
		}
		GameObject second = null;
		if (CardsManager.Instance != null)
		{
			foreach (Card card in CardsManager.Instance.currentHand)
			{
				if (card != null && card.gameObject != pressed)
				{
					second = card.gameObject;
					break;
				}
			}
		}
		if (second == null)
		{
			Print("No other card in the hand for a second finger");
			return false;
		}
		EasyTouch.PressSecondFinger(second, ScreenPoint(second.transform.position));
		Engine.Step();
		EasyTouch.Cancel2Fingers();
		pressed = null;
		return true;
	}

	/// <summary>
	/// Accepts whole numbers from 0 to gridSize - 1, and only while the grid's game is active. With
	/// gridSize 5, "5 0" is rejected and the message says "0 to 4". The point is the tile's world
	/// centre.
	/// </summary>
	static bool TilePoint(string col, string row, out Vector3 point)
	{
		point = Vector3.zero;
		GridManager grid = GridManager.Instance;
		int x, y;
		if (grid == null || !grid.gameIsActive)
		{
			Print("No grid in this scene");
			return false;
		}
		if (!int.TryParse(col, out x) || !int.TryParse(row, out y) || x < 0 || y < 0 || x >= grid.gridSize || y >= grid.gridSize)
		{
			Print("No tile " + col + " " + row + " (col and row 0 to " + (grid.gridSize - 1) + ")");
			return false;
		}
		point = grid.GetTileAtPosition(x, y).transform.position;
		return true;
	}

	/// <summary>
	/// Only x and y are kept; the depth that WorldToScreenPoint returns in z is dropped.
	/// </summary>
	static Vector2 ScreenPoint(Vector3 world)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(world);
		return new Vector2(screen.x, screen.y);
	}

	#endregion

	#region taps, messages, keys

	/// <summary>
	/// Tries a Button first, then a Toggle, then the more-games teaser. A button's onClick
	/// listeners are invoked directly and a toggle's isOn is flipped; no pointer events are
	/// simulated.
	/// </summary>
	static bool Tap(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			// Find misses inactive objects, so the canvas is searched again, inactive objects
			// included, to tell "not active" apart from "missing".
			Print(ExistsInactive(name) ? name + " is not active: cannot be tapped" : "No object named " + name);
			return false;
		}

		Button button = go.GetComponent<Button>();
		if (button != null)
		{
			if (!go.activeInHierarchy || !button.enabled || !button.IsInteractable())
			{
				Print(name + " cannot be tapped now");
				return false;
			}
			button.onClick.Invoke();
			return true;
		}

		Toggle toggle = go.GetComponent<Toggle>();
		if (toggle != null)
		{
			if (!toggle.enabled || !toggle.IsInteractable())
			{
				Print(name + " cannot be tapped now");
				return false;
			}
			toggle.isOn = !toggle.isOn;
			return true;
		}

		// The more-games teaser takes a touch anywhere on it.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (t.GetComponent<SWMoreGamesController>() != null)
			{
				t.gameObject.SendMessage("InterfaceTouched");
				return true;
			}
		}

		Print(name + " has no button or toggle");
		return false;
	}

	/// <summary>
	/// Searches only under the object named Canvas, so an inactive object elsewhere, such as under
	/// Prefabs, counts as missing.
	/// </summary>
	static bool ExistsInactive(string name)
	{
		GameObject canvas = GameObject.Find("Canvas");
		if (canvas == null)
		{
			return false;
		}
		foreach (Transform t in canvas.GetComponentsInChildren<Transform>(true))
		{
			if (t.name == name)
			{
				return true;
			}
		}
		return false;
	}

	static bool Send(string name, string method)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			Print("No active object named " + name);
			return false;
		}
		go.SendMessage(method);
		return true;
	}

	/// <summary>
	/// Swaps the larger and smaller screen sides. A 1280 by 720 screen becomes 720 by 1280 for
	/// portrait. It also sets Input.deviceOrientation, which DeviceOrientationChange notices on its
	/// next Update.
	/// </summary>
	static bool Rotate(string orientation)
	{
		int small = System.Math.Min(Screen.width, Screen.height);
		int big = System.Math.Max(Screen.width, Screen.height);
		if (orientation == "portrait")
		{
			Input.deviceOrientation = DeviceOrientation.Portrait;
			Screen.SetResolution(small, big, true);
			return true;
		}
		if (orientation == "landscape")
		{
			Input.deviceOrientation = DeviceOrientation.LandscapeLeft;
			Screen.SetResolution(big, small, true);
			return true;
		}
		Print("usage: rotate portrait|landscape");
		return false;
	}

	#endregion

	#region board and tree

	/// <summary>
	/// Prints the board with a ring of frame cells around it: rows and columns run from -1 to n, so
	/// a 5-tile grid gives 7 by 7 cells. Cells are 9 wide and row labels 3 wide. The header starts
	/// with 12 spaces (3 + 9), so its numbers sit over columns 0 and up.
	/// </summary>
	static void Board()
	{
		GridManager grid = GridManager.Instance;
		if (grid == null || !grid.gameIsActive)
		{
			Print("No board in this scene");
			return;
		}
		int n = grid.gridSize;
		StringBuilder text = new StringBuilder();
		text.AppendLine("board (card: <id><colour>:<links>, * lit; [colour] frame point):");
		StringBuilder header = new StringBuilder("".PadRight(12));
		for (int col = 0; col < n; col++)
		{
			header.Append(col.ToString().PadRight(9));
		}
		text.AppendLine(header.ToString().TrimEnd());
		for (int row = -1; row <= n; row++)
		{
			StringBuilder cells = new StringBuilder((row >= 0 && row < n ? row.ToString() : "").PadRight(3));
			for (int col = -1; col <= n; col++)
			{
				cells.Append(Cell(grid, n, col, row).PadRight(9));
			}
			text.AppendLine(cells.ToString().TrimEnd());
		}

		List<string> hand = new List<string>();
		foreach (Card card in CardsManager.Instance.currentHand)
		{
			if (card != null)
			{
				hand.Add(card.name + " " + CardText(card));
			}
		}
		text.AppendLine("hand: " + string.Join(", ", hand.ToArray()));
		text.AppendLine("score: " + grid.textScore.text);
		text.AppendLine("panel: " + (Panel.currentPanel != null ? Panel.currentPanel.panelType.ToString() : "none"));
		ConfirmationPanel confirmation = Object.FindObjectOfType<ConfirmationPanel>();
		if (confirmation != null)
		{
			text.AppendLine("confirmation: " + confirmation.textDescription.text);
		}
		if (MessageController.IsShowingMessage())
		{
			text.AppendLine("message: " + MessageController.Instance.textMessage.text);
		}
		Button undo = grid.buttonUndo;
		// The same test Tap uses for a button.
		bool canUndo = undo.gameObject.activeInHierarchy && undo.enabled && undo.IsInteractable();
		text.Append("undo: " + (canUndo ? "can be tapped" : "cannot be tapped"));
		if (grid.isInputLocked)
		{
			text.Append("; input locked");
		}
		Print(text.ToString());
	}

	/// <summary>
	/// An inner cell shows "." or the card's id, text and "*" when lit. A corner has both indices
	/// outside the grid and stays blank. An edge cell clamps to the nearest tile: column -1, row 2
	/// shows the frame point of tile (0, 2).
	/// </summary>
	static string Cell(GridManager grid, int n, int col, int row)
	{
		bool colIn = col >= 0 && col < n;
		bool rowIn = row >= 0 && row < n;
		if (colIn && rowIn)
		{
			Card card = grid.GetTileAtPosition(col, row).placedCard;
			return card == null ? "." : card.uniqueId + CardText(card) + (card.isActiveConnection ? "*" : "");
		}
		if (colIn == rowIn)
		{
			return "";
		}
		// A frame cell: the frame point of the edge tile beside it.
		Card point = grid.GetTileAtPosition(System.Math.Min(System.Math.Max(col, 0), n - 1), System.Math.Min(System.Math.Max(row, 0), n - 1)).frameConnector;
		return point == null ? "" : "[" + Letter(point) + "]";
	}

	/// <summary>
	/// Types 1, 2 and 3 give R, B and G, matching Scenes.ColorName (red, blue, green).
	/// </summary>
	static string Letter(Card card)
	{
		return card.cardType == 1 ? "R" : card.cardType == 2 ? "B" : card.cardType == 3 ? "G" : "?";
	}

	static string CardText(Card card)
	{
		if (card.isBomb)
		{
			return "bomb";
		}
		// A red card linking top and right prints "R:TR". A bomb prints "bomb" without its colour.
		return Letter(card) + ":" + (card.linkTop ? "T" : "") + (card.linkRight ? "R" : "") + (card.linkBottom ? "B" : "") + (card.linkLeft ? "L" : "");
	}

	/// <summary>
	/// With no name, every root Transform is listed, in the order FindObjectsOfType returns them.
	/// </summary>
	static void Tree(string name)
	{
		StringBuilder text = new StringBuilder();
		if (name.Length > 0)
		{
			GameObject go = GameObject.Find(name);
			if (go == null)
			{
				Print("No active object named " + name);
				return;
			}
			TreeLines(go.transform, 0, text);
		}
		else
		{
			foreach (Transform t in Object.FindObjectsOfType<Transform>())
			{
				if (t.parent == null)
				{
					TreeLines(t, 0, text);
				}
			}
		}
		Print(text.ToString().TrimEnd());
	}

	static void TreeLines(Transform t, int depth, StringBuilder text)
	{
		// An inactive object is skipped together with all its children. Depth indents by two
		// spaces per level.
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		text.Append(new string(' ', depth * 2) + t.name + " " + Vec(t.position));
		Vector3 rotation = t.eulerAngles;
		if (rotation != Vector3.zero)
		{
			text.Append(" rot " + Vec(rotation));
		}
		Text label = t.GetComponent<Text>();
		if (label != null)
		{
			text.Append(" \"" + label.text + "\"");
		}
		tk2dTextMesh mesh = t.GetComponent<tk2dTextMesh>();
		if (mesh != null)
		{
			text.Append(" \"" + mesh.text + "\"");
		}
		Button button = t.GetComponent<Button>();
		if (button != null)
		{
			text.Append(button.enabled && button.IsInteractable() ? " [button]" : " [button, cannot be tapped]");
		}
		Toggle toggle = t.GetComponent<Toggle>();
		if (toggle != null)
		{
			text.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
		}
		text.AppendLine();
		for (int i = 0; i < t.childCount; i++)
		{
			TreeLines(t.GetChild(i), depth + 1, text);
		}
	}

	static string Vec(Vector3 v)
	{
		return "(" + Num(v.x) + ", " + Num(v.y) + ", " + Num(v.z) + ")";
	}

	static string Num(float f)
	{
		// Values smaller than 0.005 either way become 0, so -0.001 prints "0" rather than "-0".
		// "0.##" keeps up to two decimals, so 1.256 prints "1.26".
		if (System.Math.Abs(f) < 0.005f)
		{
			f = 0f;
		}
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}

	#endregion

	/// <summary>
	/// from is inclusive and to exclusive; when from is not below to the result is "", as for
	/// "tree" with no name.
	/// </summary>
	static string Join(string[] words, int from, int to)
	{
		List<string> parts = new List<string>();
		for (int i = from; i < to; i++)
		{
			parts.Add(words[i]);
		}
		return string.Join(" ", parts.ToArray());
	}

	static void Print(string text)
	{
		System.Console.WriteLine(text);
	}
}
