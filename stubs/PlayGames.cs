// Stand-in for Google Play Games (GooglePlayGames): the sign-in service is not rebuilt. Sign-in
// answers signed in unless a test's own call says otherwise; achievements are kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;
        readonly Dictionary<string, double> progress = new Dictionary<string, double>();

        /// <summary>Set by a test alone: sign-in answers not signed in.</summary>
        public static bool RefuseSignIn { get; set; }

        public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

        internal static void Reset()
        {
            instance = null;
            RefuseSignIn = false;
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void Authenticate(Action<bool, string> callback)
        {
            Engine.Log(RefuseSignIn ? "Play Games: not signed in" : "Play Games: signed in");
            callback(!RefuseSignIn, RefuseSignIn ? "refused" : "");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            this.progress[achievementID] = progress;
            Engine.Log("Play Games: achievement " + achievementID + " " + progress);
            callback(true);
        }

        public void ShowAchievementsUI()
        {
            Engine.Log("Play Games achievements: " + (progress.Count == 0 ? "none" : string.Join(", ", progress.Select(p => p.Key + " " + p.Value))));
        }
    }
}
