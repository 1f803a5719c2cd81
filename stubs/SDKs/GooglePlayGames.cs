// Stand-in for the Google Play Games plug-in (GooglePlayGames, GooglePlayGames.BasicApi): Activate
// makes it the Social platform; its user signs in as the machine's user; leaderboards keep each
// one's best score and achievements are unlocked by id. The account is kept in a file of its own,
// outside the game's data folder, so that a new install signs in to it: the file that the
// environment variable PLAY_GAMES_ACCOUNT names, ~/.play-games-account.json unless it is set. It is
// read at sign-in and written at each unlock and each better score.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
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
            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Instance.account = Account.Read();
                callback(true);
            }
        }

        /// <summary>The environment variable that names the account's file.</summary>
        public const string AccountVariable = "PLAY_GAMES_ACCOUNT";

        /// <summary>The account's unlocked achievements and each leaderboard's best score, as its file holds them.</summary>
        class Account
        {
            public Dictionary<string, long> leaderboards { get; set; } = new Dictionary<string, long>();
            public HashSet<string> achievements { get; set; } = new HashSet<string>();

            static string FilePath
            {
                get
                {
                    string path = Environment.GetEnvironmentVariable(AccountVariable);
                    return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".play-games-account.json") : path;
                }
            }

            public static Account Read() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Account>(File.ReadAllText(FilePath)) : new Account();
            public void Write() => File.WriteAllText(FilePath, JsonSerializer.Serialize(this));
        }

        static PlayGamesPlatform instance;
        readonly User user = new User();
        Account account = new Account();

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
            if (!account.leaderboards.TryGetValue(board, out long best) || score > best)
            {
                account.leaderboards[board] = score;
                account.Write();
            }
            callback(true);
        }

        /// <summary>Prints each leaderboard with its best score.</summary>
        public void ShowLeaderboardUI()
        {
            Debug.Log("Leaderboards:");
            foreach (var board in account.leaderboards) Debug.Log("  " + board.Key + ": " + board.Value);
        }

        public void UnlockAchievement(string achievementId, Action<bool> callback)
        {
            if (user.authenticated && account.achievements.Add(achievementId)) account.Write();
            callback(user.authenticated);
        }

        public Achievement GetAchievement(string achievementId) =>
            new Achievement { IsUnlocked = account.achievements.Contains(achievementId) };
    }
}
