/// <summary>
/// Holds one string constant per achievement, so callers pass a named field rather than a raw ID
/// literal. Each value is ACHIEVEMENT_ID_ followed by the upper-cased field suffix.
/// WorldSelectManager passes achievement_traveler and achievement_nomad to
/// BlackjackAchievementManager.IncrementProgress when the Antares or Polaris world is played. The
/// fields are const, so their values are compiled into every assembly that uses them, and a changed
/// ID reaches callers only after those callers are rebuilt. Renaming a field breaks each call site
/// at compile time, while changing a value alters the ID that every caller sends.
/// </summary>
public static class GPGSIds
{
    public const string achievement_overlord = "ACHIEVEMENT_ID_OVERLORD";
    public const string achievement_commander = "ACHIEVEMENT_ID_COMMANDER";
    public const string achievement_general = "ACHIEVEMENT_ID_GENERAL";
    public const string achievement_starting_out = "ACHIEVEMENT_ID_STARTING_OUT";
    public const string achievement_nomad = "ACHIEVEMENT_ID_NOMAD";
    public const string achievement_know_the_game = "ACHIEVEMENT_ID_KNOW_THE_GAME";
    public const string achievement_loving_the_game = "ACHIEVEMENT_ID_LOVING_THE_GAME";
    public const string achievement_earner = "ACHIEVEMENT_ID_EARNER";
    public const string achievement_antares_experience = "ACHIEVEMENT_ID_ANTARES_EXPERIENCE";
    public const string achievement_business_man = "ACHIEVEMENT_ID_BUSINESS_MAN";
    public const string achievement_liking_the_game = "ACHIEVEMENT_ID_LIKING_THE_GAME";
    public const string achievement_sirius_blackjack_test = "ACHIEVEMENT_ID_SIRIUS_BLACKJACK_TEST";
    public const string achievement_supreme_overlord = "ACHIEVEMENT_ID_SUPREME_OVERLORD";
    public const string achievement_hardcore = "ACHIEVEMENT_ID_HARDCORE";
    public const string achievement_not_bad = "ACHIEVEMENT_ID_NOT_BAD";
    public const string achievement_payout = "ACHIEVEMENT_ID_PAYOUT";
    public const string achievement_big_earner = "ACHIEVEMENT_ID_BIG_EARNER";
    public const string achievement_big_better = "ACHIEVEMENT_ID_BIG_BETTER";
    public const string achievement_lucky = "ACHIEVEMENT_ID_LUCKY";
    public const string achievement_ascendent = "ACHIEVEMENT_ID_ASCENDENT";
    public const string achievement_traveler = "ACHIEVEMENT_ID_TRAVELER";
    public const string achievement_no_restraint = "ACHIEVEMENT_ID_NO_RESTRAINT";
    public const string achievement_time_to_split = "ACHIEVEMENT_ID_TIME_TO_SPLIT";
    public const string achievement_on_another_level = "ACHIEVEMENT_ID_ON_ANOTHER_LEVEL";
    public const string achievement_insured = "ACHIEVEMENT_ID_INSURED";
    public const string achievement_experienced = "ACHIEVEMENT_ID_EXPERIENCED";
    public const string achievement_captain = "ACHIEVEMENT_ID_CAPTAIN";
    public const string achievement_blackjack_22 = "ACHIEVEMENT_ID_BLACKJACK_22";
    public const string achievement_winning_streak = "ACHIEVEMENT_ID_WINNING_STREAK";
    public const string achievement_doubler = "ACHIEVEMENT_ID_DOUBLER";
    public const string achievement_double_time = "ACHIEVEMENT_ID_DOUBLE_TIME";
    public const string achievement_getting_there = "ACHIEVEMENT_ID_GETTING_THERE";
    public const string achievement_master = "ACHIEVEMENT_ID_MASTER";
    public const string achievement_small_numbers = "ACHIEVEMENT_ID_SMALL_NUMBERS";
    public const string achievement_risky = "ACHIEVEMENT_ID_RISKY";
    public const string achievement_high_stakes_winner = "ACHIEVEMENT_ID_HIGH_STAKES_WINNER";
    public const string achievement_polaris_experience = "ACHIEVEMENT_ID_POLARIS_EXPERIENCE";
    public const string achievement_big_winner = "ACHIEVEMENT_ID_BIG_WINNER";
    public const string achievement_player = "ACHIEVEMENT_ID_PLAYER";
}
