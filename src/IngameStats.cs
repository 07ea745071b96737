/*
 * Tracks per-game play streaks and updates the persistent totals and records in
 * ProfileManager.Stats, posting achievement ranks through SocialManager when a counter reaches a
 * threshold. Game code calls the On... hooks as things happen, such as a card placed, an undo, a
 * bomb dealt or used, or a line finished. OnFinishedConnection sorts a finished line by how many
 * distinct card types it holds and keeps a length record for each color mix, announcing new
 * records through MessageController. The per-game counters are written by saveData, restored by
 * InitWithData, and set back to their starting values by Reset.
 */
using System.Collections;
using UnityEngine;

public class IngameStats : MonoBehaviour 
{
	/// <summary>
	/// A value of -1 means lines are not being counted. OnBombCardDealt starts the count at 0 and
	/// OnBombUsed stops it again, so only placements made while a dealt bomb is still unused count
	/// toward the Pacifist ranks.
	/// </summary>
	public int linesWithoutBomb = -1;
	public int linesWithoutUndo;
	public int bombsUsed;
	public int connectedLinesDuringRound;
	
	/// <summary>
	/// The card most recently undone. Undoing it again, or placing it again, is ignored until a
	/// different card is undone.
	/// </summary>
	Card lastUsedUndoCard;
	
	/// <summary>
	/// On first access the instance is found in the scene and cached in the static field.
	/// </summary>
	public static IngameStats Instance
	{
		get { 
			if (_instance == null) { 
				_instance = FindObjectOfType (typeof(IngameStats)) as IngameStats;
			}
			return _instance;
		}
	}
	
	static IngameStats _instance = null;
	
	void Start () 
	{
	
	}
	
	void Update () 
	{
	
	}
	
	public void OnUndoCardSet (Card currentUndoCard, Card setUndoCard)
	{
	}
	
	public void OnUndoCardUsed (Card usedUndoCard)
	{
		// Undoing the same card twice in a row counts only once toward the total and resets the
		// streak only once.
		if (usedUndoCard != lastUsedUndoCard) {
			lastUsedUndoCard = usedUndoCard;
			linesWithoutUndo = 0;
			ProfileManager.Stats.TotalUndosUsed++;
		}
	}
	
	public void OnCardPlaced (Card thisCard)
	{
		// Placing the card that was just undone again does not count as a new line.
		if (thisCard != lastUsedUndoCard) {
			ProfileManager.Stats.TotalLines++;
			// The total grows by one per placement, so each exact-equality check fires only once,
			// as the total reaches 5000, 10000 and 20000.
			if (ProfileManager.Stats.TotalLines == 5000L) {
				SocialManager.PostAchievementClicMaster (AchievementRank.Bronze);
			} else if (ProfileManager.Stats.TotalLines == 10000L) {
				SocialManager.PostAchievementClicMaster (AchievementRank.Silver);
			} else if (ProfileManager.Stats.TotalLines == 20000L) {
				SocialManager.PostAchievementClicMaster (AchievementRank.Gold);
			}
			
			linesWithoutUndo++;
			// For example, the 20th placement since the last undo posts Bronze and the 40th posts
			// Silver. Later placements grow the streak without posting again.
			if (linesWithoutUndo == 20) {
				SocialManager.PostAchievementSurehand (AchievementRank.Bronze);
			} else if (linesWithoutUndo == 40) {
				SocialManager.PostAchievementSurehand (AchievementRank.Silver);
			}
			
			if (linesWithoutBomb >= 0) {
				linesWithoutBomb++;
				if (linesWithoutBomb == 40) {
					SocialManager.PostAchievementPacifist (AchievementRank.Bronze);
				} else if (linesWithoutBomb == 80) {
					SocialManager.PostAchievementPacifist (AchievementRank.Silver);
				}
			}
		}
	}
	
	public void OnBombCardDealt ()
	{
		linesWithoutBomb = 0;
	}
	
	public void OnBombUsed (Card bombCard)
	{
		ProfileManager.Stats.TotalBombsUsed++;
		linesWithoutBomb = -1;
		bombsUsed++;
		// This count is per game and is cleared by Reset, unlike TotalBombsUsed.
		if (bombsUsed == 5) {
			SocialManager.PostAchievementMilitarist (AchievementRank.Bronze);
		} else if (bombsUsed == 15) {
			SocialManager.PostAchievementMilitarist (AchievementRank.Silver);
		}
	}
	
	public void OnLastCardInHandPlayed ()
	{
		// Starts a new count of finished lines for the next hand.
		connectedLinesDuringRound = 0;
	}
	
	public void OnFinishedConnection (ArrayList connection, long score)
	{
		int linelength = connection.Count;
		ArrayList colors = new ArrayList ();
		Card redCard = null;
		Card blueCard = null;
		Card greenCard = null;
	
		// Keeps the first card of each distinct cardType. Types 1, 2 and 3 set the red, blue and
		// green card. Any other type adds to colors.Count but sets no color card. For example,
		// types 1, 1 and 3 give two colors with red and green set, which leads to the red-green
		// record.
		foreach (Card card in connection) {
			bool used = false;
			foreach (Card usedCard in colors) {
				if (usedCard.cardType == card.cardType) {
					used = true;
					break;
				}
			}
			if (!used) {
				colors.Add (card);
				if (card.cardType == 1) {
					redCard = card;
				}
				else if (card.cardType == 2) {
					blueCard = card;
				} 
				else if (card.cardType == 3) {
					greenCard = card;
				}
			}
		}
		
		// If the single type is not 1, 2 or 3, none of the branches matches and no record is kept.
		if (colors.Count == 1) {//eine farbe
			if (redCard != null) {
				if (ProfileManager.Stats.LongestRedLine < linelength) {
					MessageController.AddMessage ("Longest red line");
			
					// Each threshold is checked against the old record before it is overwritten. A
					// jump from 3 to 12, for example, posts both Bronze and Silver in one call.
					if (ProfileManager.Stats.LongestRedLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.Red);
					}
					if (ProfileManager.Stats.LongestRedLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.Red);
					}
					if (ProfileManager.Stats.LongestRedLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.Red);
					}
			
					ProfileManager.Stats.LongestRedLine = linelength;
				}
			} else if (greenCard != null) {
				if (ProfileManager.Stats.LongestGreenLine < linelength) {
					MessageController.AddMessage ("Longest green line");
			
					if (ProfileManager.Stats.LongestGreenLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.Green);
					}
					if (ProfileManager.Stats.LongestGreenLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.Green);
					}
					if (ProfileManager.Stats.LongestGreenLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.Green);
					}
			
					ProfileManager.Stats.LongestGreenLine = linelength;
				}
			} else if (blueCard != null) {
				if (ProfileManager.Stats.LongestBlueLine < linelength) {
					MessageController.AddMessage ("Longest blue line");
			
					if (ProfileManager.Stats.LongestBlueLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.Blue);
					}
					if (ProfileManager.Stats.LongestBlueLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.Blue);
					}
					if (ProfileManager.Stats.LongestBlueLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.Blue);
					}
			
					ProfileManager.Stats.LongestBlueLine = linelength;
				}
			}
		}
		
		// Only the three pairs of types 1, 2 and 3 are checked. A pair that includes any other
		// type records nothing.
		if (colors.Count == 2) {// zwei farben
			if (redCard != null && greenCard != null) {
				if (ProfileManager.Stats.LongestRedGreenLine < linelength) {
					MessageController.AddMessage ("Longest red-green line");
			
					if (ProfileManager.Stats.LongestRedGreenLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.RedGreen);
					}
					if (ProfileManager.Stats.LongestRedGreenLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.RedGreen);
					}
					if (ProfileManager.Stats.LongestRedGreenLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.RedGreen);
					}
			
					ProfileManager.Stats.LongestRedGreenLine = linelength;
				}
			} else if (redCard != null && blueCard != null) {
				if (ProfileManager.Stats.LongestRedBlueLine < linelength) {
					MessageController.AddMessage ("Longest red-blue line");
			
					if (ProfileManager.Stats.LongestRedBlueLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.RedBlue);
					}
					if (ProfileManager.Stats.LongestRedBlueLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.RedBlue);
					}
					if (ProfileManager.Stats.LongestRedBlueLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.RedBlue);
					}
			
					ProfileManager.Stats.LongestRedBlueLine = linelength;
				}
			} else if (blueCard != null && greenCard != null) {
				if (ProfileManager.Stats.LongestGreenBlueLine < linelength) {
					MessageController.AddMessage ("Longest green-blue line");
			
					if (ProfileManager.Stats.LongestGreenBlueLine < 5 && linelength >= 5) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.GreenBlue);
					}
					if (ProfileManager.Stats.LongestGreenBlueLine < 10 && linelength >= 10) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.GreenBlue);
					}
					if (ProfileManager.Stats.LongestGreenBlueLine < 15 && linelength >= 15) {
						SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.GreenBlue);
					}
			
					ProfileManager.Stats.LongestGreenBlueLine = linelength;
				}
			}

		}
		
		// Any three distinct types count as multicolored. Four or more distinct types match no
		// branch.
		if (colors.Count == 3) {//dreifarbig
			if (ProfileManager.Stats.LongestMulticoloredLine < linelength) {
				MessageController.AddMessage ("Longest multicolored line");
			
				if (ProfileManager.Stats.LongestMulticoloredLine < 5 && linelength >= 5) {
					SocialManager.PostAchievementLongestLine (AchievementRank.Bronze, AchievementLineType.Multi);
				}
				if (ProfileManager.Stats.LongestMulticoloredLine < 10 && linelength >= 10) {
					SocialManager.PostAchievementLongestLine (AchievementRank.Silver, AchievementLineType.Multi);
				}
				if (ProfileManager.Stats.LongestMulticoloredLine < 15 && linelength >= 15) {
					SocialManager.PostAchievementLongestLine (AchievementRank.Gold, AchievementLineType.Multi);
				}
			
				ProfileManager.Stats.LongestMulticoloredLine = linelength;
			}
		}
		
		// The comparison is strict, so a score equal to the record does not replace it or show a
		// message.
		if (ProfileManager.Stats.HighscoreSingleLine < score) {
			ProfileManager.Stats.HighscoreSingleLine = score;
			MessageController.AddMessage ("Highest score with one line");
		}
		
		ProfileManager.Stats.TotalFinishedConnections++;
		connectedLinesDuringRound++;
		// For example, the second line finished during one hand posts Bronze, the third Silver and
		// the fourth Gold.
		if (connectedLinesDuringRound == 2) {
			SocialManager.PostAchievementFinisher (AchievementRank.Bronze);
		} else if (connectedLinesDuringRound == 3) {
			SocialManager.PostAchievementFinisher (AchievementRank.Silver);
		} else if (connectedLinesDuringRound == 4) {
			SocialManager.PostAchievementFinisher (AchievementRank.Gold);
		}
		SWFlurryHelper.LogEvent("game.completedConnections");
	}
	
	public void OnChainReaction(int number)
	{
		// Only chain numbers 1 and 2 post a rank. Any other value does nothing.
		if (number == 1) {
			SocialManager.PostAchievementChainReaction (AchievementRank.Bronze);
		} else if (number == 2) {
			SocialManager.PostAchievementChainReaction (AchievementRank.Silver);
		}
	}
	
	public void OnGameOver (long newScore)
	{
		// This follows the same pattern as the line records: thresholds are compared to the old
		// highscore first, then the highscore is overwritten.
		if (newScore > ProfileManager.Stats.Highscore) {
			if (ProfileManager.Stats.Highscore < 15000 && newScore >= 15000) {
				SocialManager.PostAchievementHighscorer (AchievementRank.Bronze);
			}
			if (ProfileManager.Stats.Highscore < 50000 && newScore >= 50000) {
				SocialManager.PostAchievementHighscorer (AchievementRank.Silver);
			}
			if (ProfileManager.Stats.Highscore < 100000 && newScore >= 100000) {
				SocialManager.PostAchievementHighscorer (AchievementRank.Gold);
			}
			ProfileManager.Stats.Highscore = newScore;
			SocialManager.PostHighscore(newScore);
		}
		
		ProfileManager.Stats.TotalGamesPlayed++;
		SWFlurryHelper.LogEvent("game.played");
		SocialManager.LogGooglePlayEvent("GOOGLE_PLAY_EVENT_ID_PLACEHOLDER");
	}
	
	/// <summary>
	/// The key "lineWithoutBomb" must stay spelled the same as in InitWithData. The undo card is
	/// stored by its uniqueId and only when one is set.
	/// </summary>
	public Hashtable saveData {
		get {
			Hashtable data = new Hashtable ();
			data.Add ("lineWithoutBomb", linesWithoutBomb);
			data.Add ("linesWithoutUndo", linesWithoutUndo);
			data.Add ("bombsUsed", bombsUsed);
			data.Add ("connectedLinesDuringRound", connectedLinesDuringRound);
			if (lastUsedUndoCard != null) {
				data.Add ("lastUsedUndoCardId", lastUsedUndoCard.uniqueId);
			}
			return data;
		}
	}
	
	public void InitWithData (System.Collections.Generic.Dictionary<string, object> data)
	{
		// A missing key falls back to the same value that Reset uses.
		linesWithoutBomb = data.ContainsKey ("lineWithoutBomb") ? SWHelper.SafeIntCast(data ["lineWithoutBomb"]) : -1;
		linesWithoutUndo = data.ContainsKey ("linesWithoutUndo") ? SWHelper.SafeIntCast(data ["linesWithoutUndo"]) : 0;
		bombsUsed = data.ContainsKey ("bombsUsed") ? SWHelper.SafeIntCast(data ["bombsUsed"]) : 0;
		connectedLinesDuringRound = data.ContainsKey ("connectedLinesDuringRound") ? SWHelper.SafeIntCast(data ["connectedLinesDuringRound"]) : 0;
	
		if (data.ContainsKey ("lastUsedUndoCardId")) {
			int cardId = SWHelper.SafeIntCast(data ["lastUsedUndoCardId"]);
			// The saved id is turned back into a card object through GridManager.
			lastUsedUndoCard = GridManager.GetCardById (cardId, false);
		} else {
			lastUsedUndoCard = null;
		}
	}
	
	/// <summary>
	/// Clears only the per-game counters. The ProfileManager totals and records are kept.
	/// </summary>
	public void Reset ()
	{
		connectedLinesDuringRound = 0;
		linesWithoutBomb = -1;
		linesWithoutUndo = 0;
		bombsUsed = 0;
		lastUsedUndoCard = null;
	}
}
