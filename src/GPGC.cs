/*
 * String constants for a leaderboard, achievement IDs and a package name; win.cs reports
 * achievement_ready_to_battle directly and also appends "_offline" to it to form a local storage
 * key.
 */
using UnityEngine;

public static class GPGC {
    public const string leaderboard_score = "LEADERBOARD_SCORE_ID";
    public const string achievement_ready_to_battle = "ACHIEVEMENT_READY_TO_BATTLE_ID";
    public const string achievement_perseverance_is_the_key_to_success = "ACHIEVEMENT_PERSEVERANCE_ID";
    public const string achievement_tycoon = "ACHIEVEMENT_TYCOON_ID";
    public const string achievement_social_hero = "ACHIEVEMENT_SOCIAL_HERO_ID";
    public const string achievement_thanks_mate = "ACHIEVEMENT_THANKS_MATE_ID";
    public const string package_name = "com.fentabex.taptoletgo";
}
