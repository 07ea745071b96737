/*
 * Saves and restores the running game and stores settings and lifetime statistics through ES2.
 * SaveGameSnapshot collects the save data of each card still in play, plus the card manager, grid
 * manager, tile frame-connector index and in-game stats, into one table. It serializes that table
 * to JSON and stores it under the "data" tag of the savegame file. LoadGameFromSnapshot reverses
 * this: it rebuilds the cards first, then hands the remaining sections to each manager's
 * InitWithData, and finally rearranges the hand and recomputes grid connections. The nested
 * Options and Stats classes expose single tagged values as properties that fall back to a default
 * when the tag has never been saved.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProfileManager {

	// filenames
	private const string filenameSaveGame = "curgame.gam";
	private const string filenameOptions = "options.opt";
	private const string filenameProfile = "profile.pfl";


	public ProfileManager() {
		
	}

	/// <summary>
	/// Cards flagged removedFromGame are left out, so loading never recreates them. The keys used
	/// here ("cards", "cm", "tIFC", "gm", "ingstats") must match the keys LoadGameFromSnapshot
	/// reads.
	/// </summary>
	public static void SaveGameSnapshot() {
		Hashtable data = new Hashtable();

		// cards
		ArrayList listCards = new ArrayList();
		Card[] foundCards = Object.FindObjectsOfType<Card>();
		foreach(Card card in foundCards) {
			if(!card.removedFromGame) {
				listCards.Add(card.saveData);
			}
		}
		data.Add("cards", listCards);

		// card manager
		data.Add("cm", CardsManager.Instance.saveData);

		// tile index frame connector
		data.Add("tIFC", Tile.indexFrameConnector);

		// grid manager
		data.Add("gm", GridManager.Instance.saveData);

		// stats
		data.Add("ingstats", IngameStats.Instance.saveData);


		// The snapshot is written as one JSON string under a single tag, so saving and loading
		// exchange a single value instead of many separate entries.
		string strData = PrinoroMiniJSON.Json.Serialize(data);
		ES2.Save(strData, filenameSaveGame + "?tag=data");
	}

	/// <summary>
	/// Only checks that the file exists, not that its "data" entry can be read or parsed.
	/// </summary>
	public static bool isCurrentSavegameAvailable {
		get {
			return ES2.Exists(filenameSaveGame);
		}
	}
	public static void DeleteCurrentGameSnapshot() {
		ES2.Delete(filenameSaveGame);
	}

	/// <summary>
	/// Needs GridManager and CardsManager instances in the scene, with tiles already present at the
	/// saved positions. When the file is missing it logs an error and returns without changing
	/// anything.
	/// </summary>
	public static void LoadGameFromSnapshot() {
		if(!ES2.Exists(filenameSaveGame)) {
			Debug.LogError("\""+filenameSaveGame+"\" doesn't exist. Use isCurrentSavegameAvailable before trying to load the current game!");
			return;
		}

		GridManager gm = GridManager.Instance;
		CardsManager cm = CardsManager.Instance;

		string strData = ES2.Load<string>(filenameSaveGame + "?tag=data");
		// Numbers come back from the parser boxed as long, so every integer below is unboxed to
		// long before the cast to int. Unboxing the object straight to int would throw an
		// InvalidCastException.
		Dictionary<string, object> data = (Dictionary<string, object>)PrinoroMiniJSON.Json.Deserialize(strData);

		List<object> cardsData = (List<object>)data["cards"];
		foreach(Dictionary<string, object> cardData in cardsData) {
			Card newCard = null;
			Tile connectedTile = null;

			int templateIndex = (int) ((long)cardData["templateIndex"]);
			bool isBomb = (bool)cardData["isBomb"];
			// The saved entry picks one of three paths. A bomb is cloned from the grid's bomb
			// template and put in the hand. A card with a saved tile position becomes either that
			// tile's frame card or a clone of its template. Any other card is cloned from its
			// template and returned to the hand.
			if(isBomb) {
				newCard = Object.Instantiate(GridManager.Instance.templateBombCard);
				newCard.name = "Bomb";
				cm.currentHand.Add(newCard);
			} else if(cardData.ContainsKey("connectedTilePositionX")) {
				int x = (int) ((long)cardData["connectedTilePositionX"]);
				int y = (int) ((long)cardData["connectedTilePositionY"]);
				connectedTile = gm.GetTileAtPosition(x, y);
				// Frame points are created by the tile from the saved card type rather than cloned
				// from a template, and they are not added to the hand.
				if((bool)cardData["isFramePoint"]) {
					newCard = connectedTile.SetFrameCard((int)((long)cardData["cardType"]));
					newCard.isFramePoint = true;
				} else {
					newCard = Object.Instantiate(cm.GetCard(templateIndex));
				}
			} else {
				newCard = Object.Instantiate(cm.GetCard(templateIndex));
				cm.currentHand.Add(newCard);
			}

			// init
			newCard.uniqueId = (int) ((long)cardData["uniqueId"]);
			// The saved values are copied onto the card after it is created, so they override
			// whatever the template or SetFrameCard set.
			newCard.templateIndex = templateIndex;
			newCard.isBomb = isBomb;
			newCard.linkTop = (bool)cardData["linkTop"];
			newCard.linkBottom = (bool)cardData["linkBottom"];
			newCard.linkLeft = (bool)cardData["linkLeft"];
			newCard.linkRight = (bool)cardData["linkRight"];
			newCard.cardType = (int) ((long)cardData["cardType"]);
			// Frame points get no handNumber and no SetCard call. Only a non-frame card with a
			// saved position is attached to its tile, and only after its links and type are filled
			// in.
			if(newCard.isFramePoint) {
				newCard.name = "FramePoint " + newCard.uniqueId;
			} else {
				newCard.name = "Card " + newCard.uniqueId;
				newCard.handNumber = (int) ((long)cardData["handNumber"]);
				if(connectedTile != null) {
					connectedTile.SetCard(newCard);
				}
			}
			if(newCard.isBomb) {
				cm.currentBombCard = newCard;
			}
			// Every restored card is parented under the card manager's transform, whichever path
			// created it.
			newCard.transform.parent = cm.transform;
		}

		// Manager state is restored only after all cards exist. ArrangeHand and UpdateConnections
		// run last, on the fully restored hand and grid.
		Dictionary<string, object> cmData = (Dictionary<string, object>)data["cm"];
		cm.InitWithData(cmData);

		Tile.indexFrameConnector = (int) ((long)data["tIFC"]);

		Dictionary<string, object> gmData = (Dictionary<string, object>)data["gm"];
		gm.InitWithData(gmData);

		// old savegames don't have ingameStats
		if(data.ContainsKey("ingstats")) {
			// When the key is absent, IngameStats is not touched and keeps its current values.
			Dictionary<string, object> statsData = (Dictionary<string, object>)data["ingstats"];
			IngameStats.Instance.InitWithData(statsData);
		}

		// Hand layout and grid connections are not part of the snapshot; they are recomputed from
		// the restored cards.
		cm.ArrangeHand();

		gm.UpdateConnections();
	}








	/// <summary>
	/// Every get reads from disk and every set writes at once. Sound defaults to true and
	/// ads-removed to false until a value has been saved.
	/// </summary>
	public static class Options {
		public static bool SoundEnabled {
			get {
				if(ES2.Exists(filenameOptions + "?tag=sfx")) {
					return ES2.Load<bool>(filenameOptions + "?tag=sfx");
				}
				return true;
			}
			set {
				ES2.Save(value, filenameOptions + "?tag=sfx");
			}
		}
		public static bool AdsRemoved {
			get {
				if(ES2.Exists(filenameOptions + "?tag=ads")) {
					return ES2.Load<bool>(filenameOptions + "?tag=ads");
				}
				return false;
			}
			set {
				ES2.Save(value, filenameOptions + "?tag=ads");
			}
		}
	}

	/// <summary>
	/// Each getter reads from the profile file on every call and returns 0 until its tag is saved.
	/// Setters overwrite the stored value, so a counter is raised by reading and writing it back,
	/// for example TotalGamesPlayed = TotalGamesPlayed + 1. Each value must be loaded with the type
	/// it was saved as: long for the highscore and total values, int for the longest-line records.
	/// </summary>
	public static class Stats {
		public static long Highscore {
			get {
				if(ES2.Exists(filenameProfile + "?tag=highscore")) {
					return ES2.Load<long>(filenameProfile + "?tag=highscore");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=highscore");
			}
		}
		public static long HighscoreSingleLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=highscoreOneLine")) {
					return ES2.Load<long>(filenameProfile + "?tag=highscoreOneLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=highscoreOneLine");
			}
		}
		public static long TotalLines {
			get {
				if(ES2.Exists(filenameProfile + "?tag=totalLines")) {
					return ES2.Load<long>(filenameProfile + "?tag=totalLines");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=totalLines");
			}
		}
		public static long TotalFinishedConnections {
			get {
				if(ES2.Exists(filenameProfile + "?tag=totalFinishedConnections")) {
					return ES2.Load<long>(filenameProfile + "?tag=totalFinishedConnections");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=totalFinishedConnections");
			}
		}
		public static long TotalBombsUsed {
			get {
				if(ES2.Exists(filenameProfile + "?tag=totalBombs")) {
					return ES2.Load<long>(filenameProfile + "?tag=totalBombs");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=totalBombs");
			}
		}
		public static long TotalGamesPlayed {
			get {
				if(ES2.Exists(filenameProfile + "?tag=gamesPlayed")) {
					return ES2.Load<long>(filenameProfile + "?tag=gamesPlayed");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=gamesPlayed");
			}
		}
		public static long TotalUndosUsed {
			get {
				if(ES2.Exists(filenameProfile + "?tag=undosUsed")) {
					return ES2.Load<long>(filenameProfile + "?tag=undosUsed");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=undosUsed");
			}
		}
		public static int LongestRedLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestRedLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestRedLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestRedLine");
			}
		}
		public static int LongestGreenLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestGreenLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestGreenLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestGreenLine");
			}
		}
		public static int LongestBlueLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestBlueLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestBlueLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestBlueLine");
			}
		}
		public static int LongestRedGreenLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestRedGreenLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestRedGreenLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestRedGreenLine");
			}
		}
		public static int LongestRedBlueLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestRedBlueLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestRedBlueLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestRedBlueLine");
			}
		}
		public static int LongestGreenBlueLine {
			get {
				if(ES2.Exists(filenameProfile + "?tag=longestGreenBlueLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestGreenBlueLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestGreenBlueLine");
			}
		}
		public static int LongestMulticoloredLine {
			get {
				// This tag differs in letter case from the other longest-line tags, and values
				// already saved can only be read back with exactly this spelling.
				if(ES2.Exists(filenameProfile + "?tag=longestmulticoloredLine")) {
					return ES2.Load<int>(filenameProfile + "?tag=longestmulticoloredLine");
				}
				return 0;
			}
			set {
				ES2.Save(value, filenameProfile + "?tag=longestmulticoloredLine");
			}
		}
	}
}
