// Stand-in for Google Play Games for Unity (GooglePlayGames, its BasicApi, and Social.localUser):
// authenticating signs in the local test profile named by Settings.GoogleProfile and gives its id
// token. Settings.SignIn set to "cancel" or "fail" makes it fail.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        static GooglePlayGames.PlayGamesLocalUser user = new GooglePlayGames.PlayGamesLocalUser();
        internal static void Reset() => user = new GooglePlayGames.PlayGamesLocalUser();
        public static ILocalUser localUser => user;
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder RequestEmail() => this;
            public Builder RequestServerAuthCode(bool forceRefresh) => this;
            public Builder RequestIdToken() => this;
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled { get; set; }
        /// <summary>
        /// This stub ignores the configuration and does nothing, though the real InitializeInstance
        /// keeps it. The real Activate also makes the platform Social.Active, which the stub's
        /// Activate leaves unchanged.
        /// </summary>
        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration) { }
        public static PlayGamesPlatform Activate() => new PlayGamesPlatform();
    }

    public class PlayGamesLocalUser : ILocalUser
    {
        string profile;
        public bool authenticated => profile != null;
        public string userName => profile ?? "";
        public string id => profile == null ? "" : "gp-" + profile;
        public void Authenticate(Action<bool> callback)
        {
            profile = UnityEngine.Settings.SignIn == "ok" ? UnityEngine.Settings.GoogleProfile : null;
            callback?.Invoke(authenticated);
        }
        public string GetIdToken() => profile == null ? "" : "gp-token-" + profile;
    }
}
