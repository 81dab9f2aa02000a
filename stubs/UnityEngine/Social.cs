// Plain stand-in for the Unity engine: Social, the sign-in service's local stand-in (reports kept in memory).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }
            public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
        }

        static LocalUser user = new();
        static List<string> achievementOrder = new(), boardOrder = new();
        static Dictionary<string, double> achievements = new();
        static Dictionary<string, long> scores = new();

        internal static void Clear()
        {
            user = new LocalUser();
            achievementOrder.Clear(); boardOrder.Clear(); achievements.Clear(); scores.Clear();
        }

        public static ILocalUser localUser => user;

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (!achievements.ContainsKey(achievementID)) achievementOrder.Add(achievementID);
            achievements[achievementID] = progress;
            if (callback != null) callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.ContainsKey(board)) boardOrder.Add(board);
            scores[board] = score;
            if (callback != null) callback(true);
        }

        /// <summary>
        /// Writes one Host.log line per achievement, in first-reported order; Unity opens the
        /// platform's achievements screen instead.
        /// </summary>
        public static void ShowAchievementsUI()
        {
            foreach (string id in achievementOrder)
                Host.log.WriteLine("Achievement " + id + ": " + achievements[id].ToString(CultureInfo.InvariantCulture));
        }

        public static void ShowLeaderboardUI()
        {
            foreach (string board in boardOrder)
                Host.log.WriteLine("Leaderboard " + board + ": " + scores[board].ToString(CultureInfo.InvariantCulture));
        }
    }
}
