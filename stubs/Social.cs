// Stands in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms) and Google Play
// Games (GooglePlayGames, GooglePlayGames.BasicApi), in memory: the local user from PLAYER_NAME and
// PLAYER_ID, the best score per leaderboard and user, achievement progress.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms {
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { bool authenticated { get; } void Authenticate(Action<bool> callback); }
    public interface IScore { string userID { get; } long value { get; } int rank { get; } }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
        void ShowLeaderboardUI();
        void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
    }
}

namespace UnityEngine {
    public static class Social {
        /// <summary>
        /// Active starts null here, so reports fail and the UI calls do nothing until
        /// PlayGamesPlatform.Activate runs; Unity starts with a platform of its own.
        /// </summary>
        static readonly LocalUser nobody = new LocalUser(null);
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active?.localUser ?? nobody;
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            if (Active == null) callback(false); else Active.ReportProgress(achievementID, progress, callback);
        }
        public static void ReportScore(long score, string board, Action<bool> callback) {
            if (Active == null) callback(false); else Active.ReportScore(score, board, callback);
        }
        public static void ShowAchievementsUI() => Active?.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active?.ShowLeaderboardUI();
        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) {
            if (Active == null) callback(new IUserProfile[0]); else Active.LoadUsers(userIDs, callback);
        }
    }
}

namespace GooglePlayGames.BasicApi {
    public enum LeaderboardStart { TopScores, PlayerCentered }
    public enum LeaderboardCollection { Public, Social }
    public enum LeaderboardTimeSpan { Daily, Weekly, AllTime }

    public class LeaderboardScoreData {
        public IScore[] Scores { get; internal set; }
    }
}

namespace GooglePlayGames {
    class LocalUser : ILocalUser {
        readonly PlayGamesPlatform platform;
        internal bool signedIn;
        internal LocalUser(PlayGamesPlatform p) { platform = p; }
        public string userName => Environment.GetEnvironmentVariable("PLAYER_NAME") ?? "Player";
        public string id => Environment.GetEnvironmentVariable("PLAYER_ID") ?? "local-player";
        public bool authenticated => signedIn;
        public void Authenticate(Action<bool> callback) { signedIn = platform != null; callback(signedIn); }
    }

    class Score : IScore {
        public string userID { get; set; }
        public long value { get; set; }
        public int rank { get; set; }
    }

    public class PlayGamesPlatform : ISocialPlatform {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();
        readonly LocalUser user;
        readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        PlayGamesPlatform() { user = new LocalUser(this); }

        internal static void ResetAll() => Instance = new PlayGamesPlatform();
        public static void Activate() => UnityEngine.Social.Active = Instance;

        public ILocalUser localUser => user;

        public void ReportProgress(string achievementID, double progress, Action<bool> callback) {
            if (user.signedIn) achievements[achievementID] = Math.Max(progress, achievements.GetValueOrDefault(achievementID));
            callback(user.signedIn);
        }

        public void ReportScore(long score, string board, Action<bool> callback) {
            if (user.signedIn) {
                if (!scores.TryGetValue(board, out var best)) scores[board] = best = new Dictionary<string, long>();
                if (!best.TryGetValue(user.id, out var old) || score > old) best[user.id] = score;
            }
            callback(user.signedIn);
        }

        IScore[] Ranked(string board) =>
            scores.GetValueOrDefault(board, new Dictionary<string, long>()).OrderByDescending(p => p.Value)
                .Select((p, i) => (IScore)new Score { userID = p.Key, value = p.Value, rank = i + 1 }).ToArray();

        /// <summary>
        /// Start, collection and time span are ignored, which Google Play Games does not do: every
        /// call ranks all stored scores for the board, best first, and keeps the first rowCount.
        /// </summary>
        public void LoadScores(string leaderboardId, LeaderboardStart start, int rowCount, LeaderboardCollection collection,
            LeaderboardTimeSpan timeSpan, Action<LeaderboardScoreData> callback) =>
            callback(new LeaderboardScoreData { Scores = Ranked(leaderboardId).Take(rowCount).ToArray() });

        /// <summary>
        /// Only the local user can be found here, and any other ID is dropped, where the real
        /// service looks players up.
        /// </summary>
        public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback(userIDs.Where(id => id == user.id).Select(id => (IUserProfile)user).ToArray());

        /// <summary>
        /// This prints to the console instead of opening the native achievements screen.
        /// </summary>
        public void ShowAchievementsUI() {
            Console.WriteLine("Achievements:");
            foreach (var a in achievements) Console.WriteLine($"  {a.Key}: {a.Value}%");
        }

        public void ShowLeaderboardUI() { foreach (var board in scores.Keys) ShowLeaderboardUI(board); }

        public void ShowLeaderboardUI(string leaderboardId) {
            Console.WriteLine("Leaderboard " + leaderboardId + ":");
            foreach (var s in Ranked(leaderboardId)) Console.WriteLine($"  {s.rank}. {s.userID} {s.value}");
        }
    }
}
