/// <summary>
/// Enums naming three achievement ranks and seven line types by colour combination.
/// </summary>
public enum AchievementRank
{
	Bronze,
	Silver,
	Gold
}

public enum AchievementLineType
{
	Red,
	Green,
	Blue,
	RedGreen,
	RedBlue,
	GreenBlue,
	Multi
}
