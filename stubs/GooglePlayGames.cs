// Stand-in for the Google Play Games plug-in (sign-in, achievements, leaderboard). A local player
// signs in on the next frame; reported progress and scores are kept in memory for the run; the
// achievements loaded are the game's, as the host hands them in, each with its reported progress.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        /// <summary>
        /// Set by a test to make the next sign-ins fail.
        /// </summary>
        public static bool failSignIn;

        /// <summary>
        /// The game's achievement ids, as the Play Console holds them. Set by the host.
        /// </summary>
        public static string[] achievementIds = new string[0];

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        readonly LocalUser user = new LocalUser();
        public readonly Dictionary<string, double> progress = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        internal static void ResetState()
        {
            failSignIn = false;
            Instance = new PlayGamesPlatform();
        }

        /// <summary>
        /// The configuration is ignored here. Its builder keeps neither the scopes nor the
        /// auth-code request.
        /// </summary>
        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public ILocalUser localUser
        {
            get { return user; }
        }

        public string GetServerAuthCode()
        {
            // Here the code is made from the local player id, so it is the same at every sign-in.
            // The real plug-in returns a code from Google that is good for one use.
            return user.authenticated ? "auth-code-" + user.id : null;
        }

        public void SignOut()
        {
            user.authenticated = false;
        }

        public void ReportProgress(string achievementID, double percent, Action<bool> callback)
        {
            // Here progress is stored even when nobody is signed in, and the callback runs at
            // once. The real plug-in reports to the server and answers later.
            progress[achievementID] = percent;
            callback(user.authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            scores[board ?? ""] = score;
            callback(user.authenticated);
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(achievementIds.Select(id => (IAchievement)new Achievement(id, progress.TryGetValue(id, out double percent) ? percent : 0)).ToArray());
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log("Play Games: leaderboard UI");
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public string userName { get; private set; }
            public string id { get; private set; }
            public Texture2D image { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                Engine.Later(() =>
                {
                    authenticated = !failSignIn;
                    if (authenticated)
                    {
                        id = "g-local-player";
                        userName = "Local Player";
                        image = new Texture2D(72, 72) { name = "avatar" };
                    }
                    callback(authenticated);
                });
            }
        }

        class Achievement : IAchievement
        {
            public Achievement(string id, double percentCompleted)
            {
                this.id = id;
                this.percentCompleted = percentCompleted;
            }

            public string id { get; }
            public double percentCompleted { get; }
            public bool completed { get { return percentCompleted >= 100; } }
            public DateTime lastReportedDate { get { return DateTime.Now; } }
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public Builder AddOauthScope(string scope)
            {
                return this;
            }

            public Builder RequestServerAuthCode(bool forceRefresh)
            {
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration();
            }
        }
    }
}
