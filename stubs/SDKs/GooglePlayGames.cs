// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): Activate
// makes it the Social platform; its user signs in as the machine's user; leaderboards keep each
// one's best score and achievements are unlocked by id, all in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    /// <summary>Nothing here depends on the configuration.</summary>
    public struct PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder EnableSavedGames() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }

    public class Achievement
    {
        public bool IsUnlocked { get; set; }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class User : ILocalUser
        {
            public bool authenticated { get; private set; }
            public string userName => Environment.UserName;
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
        }

        static PlayGamesPlatform instance;
        readonly User user = new User();
        readonly Dictionary<string, long> leaderboards = new Dictionary<string, long>();
        readonly HashSet<string> achievements = new HashSet<string>();

        public static PlayGamesPlatform Instance => instance ??= new PlayGamesPlatform();

        public static void InitializeInstance(PlayGamesClientConfiguration configuration) { instance ??= new PlayGamesPlatform(); }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser => user;
        public string GetUserDisplayName() => user.authenticated ? user.userName : "";
        public string GetUserImageUrl() => "";

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!user.authenticated) { callback(false); return; }
            if (!leaderboards.TryGetValue(board, out long best) || score > best) leaderboards[board] = score;
            callback(true);
        }

        /// <summary>Prints each leaderboard with its best score.</summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (var board in leaderboards) Debug.Log("  " + board.Key + ": " + board.Value);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (user.authenticated) achievements.Add(achievementId);
            callback(user.authenticated);
        }

        public Achievement GetAchievement(string achievementId) =>
            new Achievement { IsUnlocked = achievements.Contains(achievementId) };
    }
}
