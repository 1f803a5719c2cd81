/// <summary>
/// Holds string constants that name two leaderboards and five achievements, so other code refers to
/// each one by field instead of repeating the identifier literal.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_hard_mode = "LEADERBOARD_HARD_MODE_ID";
    public const string achievement_basketball_card = "ACHIEVEMENT_BASKETBALL_CARD_ID";
    public const string achievement_street_card = "ACHIEVEMENT_STREET_CARD_ID";
    public const string achievement_classic_card = "ACHIEVEMENT_CLASSIC_CARD_ID";
    public const string leaderboard_easy_mode = "LEADERBOARD_EASY_MODE_ID";
    public const string achievement_brazil_card = "ACHIEVEMENT_BRAZIL_CARD_ID";
    public const string achievement_halloween_card = "ACHIEVEMENT_HALLOWEEN_CARD_ID";
}
