using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

#if UNITY_ANDROID
using GooglePlayGames;
#endif

public class SocialManager : MonoBehaviour {
    public static SocialManager Instance {
        get {
            if(_instance == null) _instance = FindObjectOfType<SocialManager>();
            return _instance;
        }
    }
    private static SocialManager _instance = null;



	void Awake () {
        if (_instance != null && _instance != this && FindObjectsOfType(GetType()).Length > 1) {
            SWDebug.LogWarning("Destroying SocialManager: Only one per scene allowed!");
            Destroy(gameObject);
            return;
        }

        if (_instance == null) _instance = this;
        DontDestroyOnLoad(this);



	}



	void Start () {
		GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => {
		    if (success) {
				SWDebug.Log("GooglePlaySevice: Authentication successful.");
		    } else {
				SWDebug.Log("GooglePlaySevice: Authentication failed.");
			}
		});
	}

    public void RecheckAuthentication(){
        if (!GooglePlayGames.PlayGamesPlatform.Instance.IsAuthenticated()) {
            SWDebug.Log("Retry Google Play Authentication!");
            GooglePlayGames.PlayGamesPlatform.Instance.Authenticate((bool success) => {
                if (success) {
                    SWDebug.Log("GooglePlaySevice: Authentication successful.");
                } else {
                    SWDebug.Log("GooglePlaySevice: Authentication failed.");
                }
            });
        }
    }

	void Update () {
	}


    System.Collections.ArrayList delayedAchievementsReporting = new System.Collections.ArrayList();

	static System.Action<bool> postHighscoreCallback = delegate(bool success){
		SWDebug.Log("Score submitted successful:"+success);
	};
    public static void PostHighscore(long highscore){

        GooglePlayGames.PlayGamesPlatform.Instance.ReportScore(highscore, GPGSIds.leaderboard_highscore, postHighscoreCallback);

    }

	public static void ShowLeaderboard(){
		GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI(GPGSIds.leaderboard_highscore);
	}



	static System.Action<bool> postArchievementCallback = delegate(bool success){
		SWDebug.Log("Reported Achievement successful:"+success);
	};
    public static void PostAchievement(string achievementId, double percent = 100){

        // enqueue achievements while in message controller
        if (MessageController.IsShowingMessage()) {
            if(!_instance.delayedAchievementsReporting.Contains(achievementId)){
                _instance.delayedAchievementsReporting.Add(achievementId);
            }
        } else {
			GooglePlayGames.PlayGamesPlatform.Instance.ReportProgress(achievementId, percent, postArchievementCallback);
        }
    }
	public static void PostAllDelayedAchievements(){

        if (MessageController.IsShowingMessage()) {
            Debug.LogError("Message Controller is still showing messages! Call PostDelayedAchievements after MessageController shown its last message!");
            return;
        }
			
        // post and clear queue
        foreach(string id in _instance.delayedAchievementsReporting){
            PostAchievement(id);
        }
        _instance.delayedAchievementsReporting.Clear();
    }

	public static void ShowAchievements(){
		GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
	}




    public static void PostAchievementLongestLine(AchievementRank rank, AchievementLineType line) {
        string achievementId = null;
        if(line == AchievementLineType.Red) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_red_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_red_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_red_dominium_iii;
            }
        } else if(line == AchievementLineType.Green) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_green_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_green_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_green_dominium_iii;
            }
        } else if(line == AchievementLineType.Blue) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_blue_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_blue_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_blue_dominium_iii;
            }
        } else if(line == AchievementLineType.RedBlue) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_redblue_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_redblue_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_redblue_dominium_iii;
            }
        } else if(line == AchievementLineType.RedGreen) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_redgreen_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_redgreen_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_redgreen_dominium_iii;
            }
        } else if(line == AchievementLineType.GreenBlue) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_greenblue_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_greenblue_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_greenblue_dominium_iii;
            }
        } else if(line == AchievementLineType.Multi) {
            if(rank == AchievementRank.Bronze) {
                achievementId = GPGSIds.achievement_multicolor_dominium_i;
            } else if(rank == AchievementRank.Silver) {
                achievementId = GPGSIds.achievement_multicolor_dominium_ii;
            } else if(rank == AchievementRank.Gold) {
                achievementId = GPGSIds.achievement_multicolor_dominium_iii;
            }
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Longest Line - " + line + " / " + rank);
        }
    }

    public static void PostAchievementHighscorer(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_unkown_highscorer_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_unkown_highscorer_ii;
        } else if(rank == AchievementRank.Gold) {
            achievementId = GPGSIds.achievement_unkown_highscorer_iii;
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Highscorer / " + rank);
        }
    }

    public static void PostAchievementFinisher(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_connection__finisher_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_connection__finisher_ii;
        } else if(rank == AchievementRank.Gold) {
            achievementId = GPGSIds.achievement_connection__finisher_iii;
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Finisher / " + rank);
        }
    }

    public static void PostAchievementChainReaction(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_chain_reaction_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_chain_reaction_ii;
        } else if(rank == AchievementRank.Gold) {
            Debug.LogWarning("Gold doesn't exist!");
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Chain Reaction / " + rank);
        }
    }

    public static void PostAchievementPacifist(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_pacifist_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_pacifist_ii;
        } else if(rank == AchievementRank.Gold) {
            Debug.LogWarning("Gold doesn't exist!");
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Pacifist / " + rank);
        }
    }

    public static void PostAchievementMilitarist(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_militarist_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_militarist_ii;
        } else if(rank == AchievementRank.Gold) {
            Debug.LogWarning("Gold doesn't exist!");
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Militarist / " + rank);
        }
    }

    public static void PostAchievementSurehand(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_surehand_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_surehand_ii;
        } else if(rank == AchievementRank.Gold) {
            Debug.LogWarning("Gold doesn't exist!");
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Surehand / " + rank);
        }
    }

    public static void PostAchievementClicMaster(AchievementRank rank) {
        string achievementId = null;
        if(rank == AchievementRank.Bronze) {
            achievementId = GPGSIds.achievement_click_master_i;
        } else if(rank == AchievementRank.Silver) {
            achievementId = GPGSIds.achievement_click_master_ii;
        } else if(rank == AchievementRank.Gold) {
            achievementId = GPGSIds.achievement_click_master__iii;
        }

        if(achievementId != null) {
            PostAchievement(achievementId);
        } else {
            Debug.LogError("Achievement not found: Clic Master / " + rank);
        }
    }


	public static void LogGooglePlayEvent(string eventName){
		GooglePlayGames.PlayGamesPlatform.Instance.Events.IncrementEvent(eventName, 1);
	}


}
