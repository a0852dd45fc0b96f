/// <summary>
/// Holds the leaderboard identifier string as a compile-time constant.
/// </summary>
public static class GpgsConstants
{
	public const string leaderboard_global = "LEADERBOARD_ID_PLACEHOLDER";
}
