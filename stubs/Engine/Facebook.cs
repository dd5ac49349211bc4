// Stand-in for the Facebook SDK for Unity (Facebook.Unity): it signs in the local test profile named
// by Settings.FacebookProfile and answers its token and /me data from it. Settings.SignIn set to
// "cancel" makes the sign-in cancelled, and "fail" makes the profile request fail.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    /// <summary>
    /// Sign-in is local and offline: LogInWithReadPermissions stores a made-up token, API answers
    /// only from it, and Reset clears both.
    /// </summary>
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult { string RawResult { get; } string Error { get; } bool Cancelled { get; } }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string RawResult { get; set; } = "";
        public string Error { get; set; }
        public bool Cancelled { get; set; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        internal static void Reset() { IsInitialized = false; AccessToken.CurrentAccessToken = null; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            string profile = Settings.FacebookProfile;
            bool cancelled = Settings.SignIn == "cancel";
            AccessToken.CurrentAccessToken = cancelled ? null : new AccessToken { TokenString = "fb-token-" + profile, UserId = "fb-" + profile };
            callback?.Invoke(new Result { Cancelled = cancelled, RawResult = cancelled ? "{\"cancelled\":true}" : "{\"access_token\":\"fb-token-" + profile + "\"}" });
        }

        /// <summary>Answers /me from the signed-in profile: id, email, name and last_name.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            AccessToken token = AccessToken.CurrentAccessToken;
            // Any query not starting with /me fails here, unlike the Graph API, which also answers
            // other paths.
            if (token == null || Settings.SignIn == "fail" || !query.StartsWith("/me"))
            {
                callback?.Invoke(new Result { Error = "request failed", RawResult = "{\"error\":{\"message\":\"request failed\"}}" });
                return;
            }
            string profile = token.UserId.Substring(3);
            callback?.Invoke(new Result
            {
                RawResult = "{\"id\":\"" + token.UserId + "\",\"email\":\"" + profile + "@example.com\",\"name\":\"" + profile + "\",\"last_name\":\"Player\"}"
            });
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
            => Debug.Log("Facebook app event: " + logEvent);
    }
}
