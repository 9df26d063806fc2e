/// <summary>
/// Holds Google Play Games achievement and leaderboard id strings as compile-time constants, one
/// per field, so callers refer to an id by field name instead of by literal. Fields whose names
/// start with achievement_ are achievements and those starting with leaderboard_ are leaderboards;
/// the two kinds are mixed together in the list rather than grouped.
/// </summary>
public static class GPGSIds
{
	/// <summary>
	/// Each value is const, so it is copied into every caller when that caller is compiled, and
	/// changing it means rebuilding the code that uses it.
	/// </summary>
	public const string achievement_wizard_of_createrria = "ACHIEVEMENT_ID_WIZARD_OF_CREATERRIA";
	public const string achievement_professional_creator = "ACHIEVEMENT_ID_PROFESSIONAL_CREATOR";
	/// <summary>
	/// One of four leaderboard ids; the other three are leaderboard_most_followed,
	/// leaderboard_top_creator and leaderboard_beloved_creator.
	/// </summary>
	public const string leaderboard_top_player = "LEADERBOARD_ID_TOP_PLAYER";
	public const string achievement_world_architect = "ACHIEVEMENT_ID_WORLD_ARCHITECT";
	public const string achievement_the_chosen_one = "ACHIEVEMENT_ID_THE_CHOSEN_ONE";
	public const string achievement_grand_creator = "ACHIEVEMENT_ID_GRAND_CREATOR";
	public const string achievement_creation_minion = "ACHIEVEMENT_ID_CREATION_MINION";
	public const string achievement_prodigy = "ACHIEVEMENT_ID_PRODIGY";
	public const string achievement_game_designer = "ACHIEVEMENT_ID_GAME_DESIGNER";
	public const string leaderboard_most_followed = "LEADERBOARD_ID_MOST_FOLLOWED";
	public const string achievement_senior_game_designer = "ACHIEVEMENT_ID_SENIOR_GAME_DESIGNER";
	public const string achievement_game_master = "ACHIEVEMENT_ID_GAME_MASTER";
	public const string achievement_junior_game_designer = "ACHIEVEMENT_ID_JUNIOR_GAME_DESIGNER";
	public const string achievement_creatosaurus_rex = "ACHIEVEMENT_ID_CREATOSAURUS_REX";
	public const string leaderboard_top_creator = "LEADERBOARD_ID_TOP_CREATOR";
	public const string achievement_skilled_createrrian = "ACHIEVEMENT_ID_SKILLED_CREATERRIAN";
	public const string leaderboard_beloved_creator = "LEADERBOARD_ID_BELOVED_CREATOR";
	public const string achievement_lord_of_the_game = "ACHIEVEMENT_ID_LORD_OF_THE_GAME";
	public const string achievement_archcreator = "ACHIEVEMENT_ID_ARCHCREATOR";
	public const string achievement_king_createrrion = "ACHIEVEMENT_ID_KING_CREATERRION";
	public const string achievement_createrrian = "ACHIEVEMENT_ID_CREATERRIAN";
	public const string achievement_rookie = "ACHIEVEMENT_ID_ROOKIE";
	public const string achievement_guardian_of_createrria = "ACHIEVEMENT_ID_GUARDIAN_OF_CREATERRIA";
	public const string achievement_ultimate_creator = "ACHIEVEMENT_ID_ULTIMATE_CREATOR";
}
