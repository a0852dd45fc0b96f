/*
 * Maps each achievement enum value to an identifier string, using the enum's integer value as the
 * index into the table.
 */
using UnityEngine;

public class AchievementManager
{
    public enum AchievementType
    {
        None = -1,
        Points250,
        Points500,
        Points750,
        Points1000,
        Points5000,
        Count
    }

    private static string[] IdTable =
    {
        "ACHIEVEMENT_ID_POINTS_250",
        "ACHIEVEMENT_ID_POINTS_500",
        "ACHIEVEMENT_ID_POINTS_750",
        "ACHIEVEMENT_ID_POINTS_1000",
        "ACHIEVEMENT_ID_POINTS_5000"
    };

    public static string GetId(AchievementType type)
    {
        // Only Points250 through Points5000 are valid here: None (-1) and Count (5) fall outside
        // the five-entry table.
        return IdTable[(int)type];
    }
}
