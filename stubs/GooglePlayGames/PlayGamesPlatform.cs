// Stand-in for the Google Play Games plug-in, not the service: the local player signs in at once,
// and what is reported while signed in is kept here by id and printed. No network. See README.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public readonly Dictionary<string, double> achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public bool authenticated { get; private set; }
        /// <summary>
        /// The operating-system account name, where the plug-in gives the signed-in player's Play
        /// Games name.
        /// </summary>
        public string userName => Environment.UserName;
        public ILocalUser localUser => this;

        public static void Activate()
        {
            if (!(Social.Active is PlayGamesPlatform))
                Social.Active = new PlayGamesPlatform();
        }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Play Games: signed in as " + userName);
            callback(true);
        }

        public void SignOut()
        {
            authenticated = false;
            Debug.Log("Play Games: signed out");
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (authenticated)
                achievements[achievementID] = progress;
            Debug.Log("Play Games: achievement " + achievementID + " " + progress + "%" + (authenticated ? "" : ", not signed in"));
            callback(authenticated);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated)
                scores[board] = score;
            Debug.Log("Play Games: score " + score + " on " + board + (authenticated ? "" : ", not signed in"));
            callback(authenticated);
        }

        /// <summary>
        /// Prints to the log, where the plug-in opens the Play Games achievements screen.
        /// </summary>
        public void ShowAchievementsUI()
        {
            foreach (KeyValuePair<string, double> a in achievements)
                Debug.Log("Play Games: achievement " + a.Key + " " + a.Value + "%");
        }

        public void ShowLeaderboardUI()
        {
            foreach (KeyValuePair<string, long> s in scores)
                Debug.Log("Play Games: leaderboard " + s.Key + " " + s.Value);
        }
    }
}
