// Stand-in for Unity's Social API (UnityEngine.Social, UnityEngine.SocialPlatforms): the active
// platform, where nobody signs in until a platform such as Google Play Games is activated.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowLeaderboardUI();
    }

    /// <summary>The platform before any is activated: sign-in and reports fail.</summary>
    class Local : ISocialPlatform, ILocalUser
    {
        public ILocalUser localUser => this;
        public bool authenticated => false;
        public void Authenticate(Action<bool> callback) => callback(false);
        public void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        public void ShowLeaderboardUI() => Debug.Log("ShowLeaderboardUI: no social platform is active.");
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; } = new SocialPlatforms.Local();
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }
}
