// Ids of the Google Play Games achievements and leaderboard (placeholders, each distinct).

public static class GPGSIds
{
	/// <summary>
	/// The one leaderboard id; the other 38 constants are achievement ids. Each is a compile-time
	/// const, so its text is copied into the code that uses it when that code is compiled.
	/// </summary>
	public const string leaderboard_highscore = "CgkI_placeholder_01";
	/// <summary>
	/// Achievements come in numbered tiers per theme (i, ii, iii). A theme's tiers always sit
	/// together, but they are ordered by name text, not by tier.
	/// </summary>
	public const string achievement_blue_dominium_i = "CgkI_placeholder_02";
	public const string achievement_blue_dominium_ii = "CgkI_placeholder_03";
	public const string achievement_blue_dominium_iii = "CgkI_placeholder_04";
	public const string achievement_chain_reaction_i = "CgkI_placeholder_05";
	public const string achievement_chain_reaction_ii = "CgkI_placeholder_06";
	/// <summary>
	/// click_master__iii sorts ahead of click_master_i because '_' comes before 'i'. The double
	/// underscore is part of the name and must be used as spelled.
	/// </summary>
	public const string achievement_click_master__iii = "CgkI_placeholder_07";
	public const string achievement_click_master_i = "CgkI_placeholder_08";
	public const string achievement_click_master_ii = "CgkI_placeholder_09";
	/// <summary>
	/// The connection__finisher names also carry a double underscore, as spelled.
	/// </summary>
	public const string achievement_connection__finisher_i = "CgkI_placeholder_10";
	public const string achievement_connection__finisher_ii = "CgkI_placeholder_11";
	public const string achievement_connection__finisher_iii = "CgkI_placeholder_12";
	public const string achievement_green_dominium_i = "CgkI_placeholder_13";
	public const string achievement_green_dominium_ii = "CgkI_placeholder_14";
	public const string achievement_green_dominium_iii = "CgkI_placeholder_15";
	/// <summary>
	/// Seven dominium themes (blue, green, greenblue, multicolor, red, redblue, redgreen) each have
	/// three tiers.
	/// </summary>
	public const string achievement_greenblue_dominium_i = "CgkI_placeholder_16";
	public const string achievement_greenblue_dominium_ii = "CgkI_placeholder_17";
	public const string achievement_greenblue_dominium_iii = "CgkI_placeholder_18";
	/// <summary>
	/// Militarist, pacifist, chain_reaction and surehand have only tiers i and ii.
	/// </summary>
	public const string achievement_militarist_i = "CgkI_placeholder_19";
	public const string achievement_militarist_ii = "CgkI_placeholder_20";
	public const string achievement_multicolor_dominium_i = "CgkI_placeholder_21";
	public const string achievement_multicolor_dominium_ii = "CgkI_placeholder_22";
	public const string achievement_multicolor_dominium_iii = "CgkI_placeholder_23";
	public const string achievement_pacifist_i = "CgkI_placeholder_24";
	public const string achievement_pacifist_ii = "CgkI_placeholder_25";
	public const string achievement_red_dominium_i = "CgkI_placeholder_26";
	public const string achievement_red_dominium_ii = "CgkI_placeholder_27";
	public const string achievement_red_dominium_iii = "CgkI_placeholder_28";
	public const string achievement_redblue_dominium_i = "CgkI_placeholder_29";
	public const string achievement_redblue_dominium_ii = "CgkI_placeholder_30";
	public const string achievement_redblue_dominium_iii = "CgkI_placeholder_31";
	public const string achievement_redgreen_dominium_i = "CgkI_placeholder_32";
	public const string achievement_redgreen_dominium_ii = "CgkI_placeholder_33";
	public const string achievement_redgreen_dominium_iii = "CgkI_placeholder_34";
	public const string achievement_surehand_i = "CgkI_placeholder_35";
	public const string achievement_surehand_ii = "CgkI_placeholder_36";
	/// <summary>
	/// The names are spelled unkown_highscorer, and callers must match that spelling.
	/// </summary>
	public const string achievement_unkown_highscorer_i = "CgkI_placeholder_37";
	public const string achievement_unkown_highscorer_ii = "CgkI_placeholder_38";
	public const string achievement_unkown_highscorer_iii = "CgkI_placeholder_39";
}
