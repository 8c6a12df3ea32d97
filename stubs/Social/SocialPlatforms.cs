// Stand-in for Unity's social platforms: the platform and local-user interfaces and the local platform, kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's ILocalUser also has friends, underage, LoadFriends and an Authenticate overload
    /// whose callback takes an error message.
    /// </summary>
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        Texture2D image { get; }
        void Authenticate(Action<bool> callback);
    }

    /// <summary>
    /// Unity's ISocialPlatform also declares loading of users, achievements and scores and creation
    /// of leaderboards; this stub keeps only these five members.
    /// </summary>
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ShowAchievementsUI();
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowLeaderboardUI();
        void ReportScore(long score, string board, Action<bool> callback);
    }

    public class Local : ISocialPlatform
    {
        class LocalUser : UserProfile, ILocalUser
        {
            readonly string m_Tag;

            public LocalUser(string tag)
            {
                m_Tag = tag;
                userName = Environment.UserName;
                id = "local_" + userName;
            }

            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Debug.Log(m_Tag + " signed in: " + userName);
                callback(true);
            }
        }

        protected readonly string m_Tag;
        readonly LocalUser m_User;
        protected readonly Dictionary<string, double> m_Achievements = new Dictionary<string, double>();
        readonly Dictionary<string, long> m_Scores = new Dictionary<string, long>();

        public Local() : this("Social")
        {
        }

        protected Local(string tag)
        {
            m_Tag = tag;
            m_User = new LocalUser(tag);
        }

        public ILocalUser localUser
        {
            get { return m_User; }
        }

        protected void SignOutUser()
        {
            m_User.authenticated = false;
            Debug.Log(m_Tag + " signed out");
        }

        public void ShowAchievementsUI()
        {
            Debug.Log(m_Tag + " achievements: " + string.Join(", ", m_Achievements.Select(a => a.Key + "=" + a.Value)));
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (m_User.authenticated)
            {
                m_Achievements[achievementID] = progress;
            }
            Debug.Log(m_Tag + " ReportProgress " + achievementID + "=" + progress + (m_User.authenticated ? "" : ": not signed in"));
            callback(m_User.authenticated);
        }

        public void ShowLeaderboardUI()
        {
            Debug.Log(m_Tag + " leaderboards: " + string.Join(", ", m_Scores.Select(s => s.Key + "=" + s.Value)));
        }

        protected void ShowLeaderboard(string board)
        {
            long score;
            Debug.Log(m_Tag + " leaderboard " + board + ": " + (m_Scores.TryGetValue(board, out score) ? score.ToString() : "no score"));
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (m_User.authenticated)
            {
                long best;
                m_Scores[board] = m_Scores.TryGetValue(board, out best) ? Math.Max(best, score) : score;
            }
            Debug.Log(m_Tag + " ReportScore " + board + "=" + score + (m_User.authenticated ? "" : ": not signed in"));
            callback(m_User.authenticated);
        }
    }
}

namespace UnityEngine.SocialPlatforms.Impl
{
    public class UserProfile
    {
        public string id { get; protected set; }
        public string userName { get; protected set; }
        public Texture2D image { get; protected set; }
    }
}
