/*
 * Connects to Google Play Games for sign-in, achievements and a leaderboard. Start activates the
 * Play Games platform and, if the user is not signed in, starts sign-in, whose result arrives
 * later in a callback. GetAchievString turns a mission type and a milestone count into an
 * achievement ID, and PostScore sends curScore to a single leaderboard. Callers set curScore
 * before posting; Start resets it to zero.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using UnityEngine.SceneManagement;
using GooglePlayGames;

public class GooglePlayServices : MonoBehaviour {

    /// <summary>
    /// Set by the sign-in callback, so it stays false until that callback runs.
    /// </summary>
    private bool authenticationSuccessfull;
    public int curScore;


    void Start()
    {
        curScore = 0;
        authenticationSuccessfull = false;

        // Activation routes the Social API to Play Games, so it must run before Social.localUser
        // is used.
        PlayGamesPlatform.Activate();

        if(!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) =>
            {

                authenticationSuccessfull = success;
            });
        }
    }

    /// <summary>
    /// Maps a milestone count (1, 3, 5 or 10) and a mission type to an achievement ID.
    /// </summary>
    string GetAchievString(E_MissionType mt, int flag)
    {
        string achievString = string.Empty;

        switch (flag)
        {
            // Flag 1 gives the same ID for every mission type.
            case 1:

                achievString = "ACHIEVEMENT_ID_FLAG_1";

                break;
            case 3:

                switch (mt)
                {
                    case E_MissionType.SMS:

                        achievString = "ACHIEVEMENT_ID_SMS_3";

                        break;
                    case E_MissionType.Email:

                        achievString = "ACHIEVEMENT_ID_EMAIL_3";

                        break;
                    case E_MissionType.Profile:

                        achievString = "ACHIEVEMENT_ID_PROFILE_3";

                        break;
                    case E_MissionType.Social:

                        achievString = "ACHIEVEMENT_ID_SOCIAL_3";

                        break;
                    case E_MissionType.Network:

                        achievString = "ACHIEVEMENT_ID_NETWORK_3";

                        break;
                    case E_MissionType.PC:

                        achievString = "ACHIEVEMENT_ID_PC_3";

                        break;
                }

                break;
            case 5:

                switch (mt)
                {
                    case E_MissionType.SMS:

                        achievString = "ACHIEVEMENT_ID_SMS_5";

                        break;
                    case E_MissionType.Email:

                        achievString = "ACHIEVEMENT_ID_EMAIL_5";

                        break;
                    case E_MissionType.Profile:

                        achievString = "ACHIEVEMENT_ID_PROFILE_5";

                        break;
                    case E_MissionType.Social:

                        achievString = "ACHIEVEMENT_ID_SOCIAL_5";

                        break;
                    case E_MissionType.Network:

                        achievString = "ACHIEVEMENT_ID_NETWORK_5";

                        break;
                    case E_MissionType.PC:

                        achievString = "ACHIEVEMENT_ID_PC_5";

                        break;
                    // HVT and any unlisted combination leave the result empty.
                    case E_MissionType.HVT:


                        break;
                }

                break;
            case 10:

                switch (mt)
                {
                    case E_MissionType.SMS:

                        achievString = "ACHIEVEMENT_ID_SMS_10";

                        break;
                    case E_MissionType.Email:

                        achievString = "ACHIEVEMENT_ID_EMAIL_10";

                        break;
                    case E_MissionType.Profile:

                        achievString = "ACHIEVEMENT_ID_PROFILE_10";

                        break;
                    case E_MissionType.Social:

                        achievString = "ACHIEVEMENT_ID_SOCIAL_10";

                        break;
                    case E_MissionType.Network:

                        achievString = "ACHIEVEMENT_ID_NETWORK_10";

                        break;
                    case E_MissionType.PC:

                        achievString = "ACHIEVEMENT_ID_PC_10";

                        break;
                }

                break;
        }

        return achievString;
    }

    public void PostScore()
    {
        Debug.Log("Posting score " + curScore);

        // The callback ignores success, so a failed post is not retried or reported.
        Social.ReportScore(curScore, "LEADERBOARD_ID", (bool success) => {
        });
    }
}
