// Stand-ins for the Facebook.Unity and Twitter sign-in services: a login succeeds with the identity in the
// environment variable FB_USER or TWITTER_USER ("id name") and is cancelled where it is unset; share, invite and
// post print what they would send; a share answers finished while the identity is set.
using System;

namespace Facebook.Unity
{
    public class LoginResult
    {
        public bool Cancelled;
        public string UserId, UserName;
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void LogIn(Action<LoginResult> callback)
        {
            if (!IsInitialized) throw new InvalidOperationException("FB.Init has not been called");
            callback(Identity.Of("FB_USER"));
        }

        public static void ShareLink(Uri contentURL, string contentTitle, Action<LoginResult> callback)
        {
            Console.WriteLine("facebook share: " + contentTitle + " " + contentURL);
            callback(new LoginResult { Cancelled = Identity.Of("FB_USER").Cancelled });
        }

        public static void AppRequest(string message) => Console.WriteLine("facebook invite: " + message);
    }

    public static class Identity
    {
        public static LoginResult Of(string variable)
        {
            string user = Environment.GetEnvironmentVariable(variable);
            if (string.IsNullOrWhiteSpace(user)) return new LoginResult { Cancelled = true };
            string[] parts = user.Trim().Split(' ', 2);
            return new LoginResult { UserId = parts[0], UserName = parts.Length > 1 ? parts[1] : parts[0] };
        }
    }
}

namespace TwitterKit
{
    public static class Twitter
    {
        public static bool IsInitialized { get; private set; }
        public static void Init() => IsInitialized = true;

        public static void LogIn(Action<Facebook.Unity.LoginResult> success, Action<string> failure)
        {
            if (!IsInitialized) throw new InvalidOperationException("Twitter.Init has not been called");
            Facebook.Unity.LoginResult r = Facebook.Unity.Identity.Of("TWITTER_USER");
            if (r.Cancelled) failure("cancelled"); else success(r);
        }

        public static void Compose(string text, Action success, Action cancel)
        {
            Console.WriteLine("twitter post: " + text);
            if (Facebook.Unity.Identity.Of("TWITTER_USER").Cancelled) cancel(); else success();
        }
    }
}
