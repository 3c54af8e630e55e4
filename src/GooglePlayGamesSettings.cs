/// <summary>
/// Holds thirty string constants of achievement ids for the Google Play Games service. They cover
/// ten achievement themes at ranks 1, 2 and 3, declared in no grouped order. Each value is the
/// constant's name in upper case with the ACHIEVEMENT_ID_ prefix inserted after "achievement_".
/// Because these are const fields, their values are copied into calling code at compile time, so
/// changing one requires rebuilding every assembly that reads it.
/// </summary>
public static class GooglePlayGamesSettings
{
	/// <summary>
	/// A new rank or theme needs its own constant; no code here builds ids from a rank number.
	/// </summary>
	public const string achievement_rank_3_explorer_extraordinaire = "ACHIEVEMENT_ID_RANK_3_EXPLORER_EXTRAORDINAIRE";

	public const string achievement_rank_3_croco_bully = "ACHIEVEMENT_ID_RANK_3_CROCO_BULLY";

	public const string achievement_rank_1_train_chicken_master = "ACHIEVEMENT_ID_RANK_1_TRAIN_CHICKEN_MASTER";

	public const string achievement_rank_1_hugolina_racer_queen = "ACHIEVEMENT_ID_RANK_1_HUGOLINA_RACER_QUEEN";

	public const string achievement_rank_1_explorer_extraordinaire = "ACHIEVEMENT_ID_RANK_1_EXPLORER_EXTRAORDINAIRE";

	public const string achievement_rank_1_star_salesman = "ACHIEVEMENT_ID_RANK_1_STAR_SALESMAN";

	public const string achievement_rank_1_blind_ambition = "ACHIEVEMENT_ID_RANK_1_BLIND_AMBITION";

	public const string achievement_rank_3_miderel_is_back = "ACHIEVEMENT_ID_RANK_3_MIDEREL_IS_BACK";

	public const string achievement_rank_1_rapid_and_raging = "ACHIEVEMENT_ID_RANK_1_RAPID_AND_RAGING";

	public const string achievement_rank_1_miderel_is_back = "ACHIEVEMENT_ID_RANK_1_MIDEREL_IS_BACK";

	public const string achievement_rank_1_witch_wrangler = "ACHIEVEMENT_ID_RANK_1_WITCH_WRANGLER";

	public const string achievement_rank_2_rapid_and_raging = "ACHIEVEMENT_ID_RANK_2_RAPID_AND_RAGING";

	public const string achievement_rank_3_star_salesman = "ACHIEVEMENT_ID_RANK_3_STAR_SALESMAN";

	public const string achievement_rank_1_croco_bully = "ACHIEVEMENT_ID_RANK_1_CROCO_BULLY";

	public const string achievement_rank_2_blind_ambition = "ACHIEVEMENT_ID_RANK_2_BLIND_AMBITION";

	public const string achievement_rank_1_word_wizard = "ACHIEVEMENT_ID_RANK_1_WORD_WIZARD";

	public const string achievement_rank_2_explorer_extraordinaire = "ACHIEVEMENT_ID_RANK_2_EXPLORER_EXTRAORDINAIRE";

	public const string achievement_rank_3_train_chicken_master = "ACHIEVEMENT_ID_RANK_3_TRAIN_CHICKEN_MASTER";

	public const string achievement_rank_3_hugolina_racer_queen = "ACHIEVEMENT_ID_RANK_3_HUGOLINA_RACER_QUEEN";

	public const string achievement_rank_2_witch_wrangler = "ACHIEVEMENT_ID_RANK_2_WITCH_WRANGLER";

	public const string achievement_rank_3_rapid_and_raging = "ACHIEVEMENT_ID_RANK_3_RAPID_AND_RAGING";

	public const string achievement_rank_3_blind_ambition = "ACHIEVEMENT_ID_RANK_3_BLIND_AMBITION";

	public const string achievement_rank_2_star_salesman = "ACHIEVEMENT_ID_RANK_2_STAR_SALESMAN";

	public const string achievement_rank_2_croco_bully = "ACHIEVEMENT_ID_RANK_2_CROCO_BULLY";

	public const string achievement_rank_2_word_wizard = "ACHIEVEMENT_ID_RANK_2_WORD_WIZARD";

	public const string achievement_rank_3_witch_wrangler = "ACHIEVEMENT_ID_RANK_3_WITCH_WRANGLER";

	public const string achievement_rank_2_train_chicken_master = "ACHIEVEMENT_ID_RANK_2_TRAIN_CHICKEN_MASTER";

	public const string achievement_rank_2_hugolina_racer_queen = "ACHIEVEMENT_ID_RANK_2_HUGOLINA_RACER_QUEEN";

	public const string achievement_rank_2_miderel_is_back = "ACHIEVEMENT_ID_RANK_2_MIDEREL_IS_BACK";

	public const string achievement_rank_3_word_wizard = "ACHIEVEMENT_ID_RANK_3_WORD_WIZARD";
}
