// Stand-in for Google Play Games: the social platform of a local player, its achievements, scores and saved games.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        static PlayGamesPlatform s_Instance;

        /// <summary>
        /// Setting this changes nothing in the stub; in the Play Games plugin it switches the
        /// plugin's own debug logging.
        /// </summary>
        public static bool DebugLogEnabled { get; set; }

        readonly ISavedGameClient m_SavedGame;

        PlayGamesPlatform(PlayGamesClientConfiguration configuration) : base("GPGS")
        {
            m_SavedGame = new SavedGameClient(this);
        }

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new PlayGamesPlatform(new PlayGamesClientConfiguration.Builder().Build());
                }
                return s_Instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            s_Instance = new PlayGamesPlatform(configuration);
            Debug.Log("GPGS initialized" + (configuration.EnableSavedGames ? " with saved games" : ""));
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            Debug.Log("GPGS activated");
            return Instance;
        }

        public ISavedGameClient SavedGame
        {
            get { return m_SavedGame; }
        }

        public void SignOut()
        {
            SignOutUser();
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool signedIn = localUser.authenticated;
            double progress;
            m_Achievements.TryGetValue(achievementID, out progress);
            if (signedIn)
            {
                // Steps add up here with no upper bound; Play Games stops an incremental
                // achievement at its total step count and unlocks it.
                m_Achievements[achievementID] = progress += steps;
            }
            Debug.Log(m_Tag + " IncrementAchievement " + achievementID + " +" + steps + (signedIn ? " = " + progress : ": not signed in"));
            callback(signedIn);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShowLeaderboard(leaderboardId);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public bool EnableSavedGames { get; private set; }

        public class Builder
        {
            bool m_EnableSavedGames;

            public Builder EnableSavedGames()
            {
                m_EnableSavedGames = true;
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration { EnableSavedGames = m_EnableSavedGames };
            }
        }
    }
}
