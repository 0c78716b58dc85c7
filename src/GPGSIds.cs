/// <summary>
/// Exposes one compile-time string constant, named as a high-score leaderboard identifier.
/// </summary>
public static class GPGSIds
{
	public const string leaderboard_high_score = "LEADERBOARD_ID_PLACEHOLDER";
}
