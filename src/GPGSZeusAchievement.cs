/// <summary>
/// Holds eight string constants, one per mission-clear achievement at 5, 10, 25, 50, 100, 150, 200
/// and 300 clears; as const values they are compiled into calling code, so changing one requires
/// rebuilding callers.
/// </summary>
public static class GPGSZeusAchievement
{
	public const string achievement_mission_100_clear = "ACHIEVEMENT_ID_MISSION_100_CLEAR";
	public const string achievement_mission_200_clear = "ACHIEVEMENT_ID_MISSION_200_CLEAR";
	public const string achievement_mission_10_clear = "ACHIEVEMENT_ID_MISSION_10_CLEAR";
	public const string achievement_mission_50_clear = "ACHIEVEMENT_ID_MISSION_50_CLEAR";
	public const string achievement_mission_150_clear = "ACHIEVEMENT_ID_MISSION_150_CLEAR";
	public const string achievement_mission_5_clear = "ACHIEVEMENT_ID_MISSION_5_CLEAR";
	public const string achievement_mission_300_clear = "ACHIEVEMENT_ID_MISSION_300_CLEAR";
	public const string achievement_mission_25_clear = "ACHIEVEMENT_ID_MISSION_25_CLEAR";
}
