// Stand-in of the leaderboard service for running the game here: signs in a local player and keeps best scores in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The player signed in to the leaderboard service.
    /// </summary>
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    /// <summary>
    /// One local player and the best score it reported to each board.
    /// </summary>
    public static class Social
    {
        private const string LOCAL_PLAYER_NAME = "LocalPlayer";

        private static readonly LocalUser sLocalUser = new LocalUser();
        private static readonly Dictionary<string, long> sBestScores = new Dictionary<string, long>();

        public static ILocalUser localUser
        {
            get { return sLocalUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool reported = false;
            if (sLocalUser.authenticated && !string.IsNullOrEmpty(board))
            {
                // Only a higher score replaces the stored best.
                long best;
                if (!sBestScores.TryGetValue(board, out best) || score > best)
                {
                    sBestScores[board] = score;
                }
                reported = true;
            }

            if (callback != null)
            {
                callback(reported);
            }
        }

        public static void ShowLeaderboardUI()
        {
            if (sBestScores.Count == 0)
            {
                Console.WriteLine("Leaderboard: no scores");
                return;
            }

            List<string> boards = new List<string>(sBestScores.Keys);
            boards.Sort(StringComparer.Ordinal);
            foreach (string board in boards)
            {
                Console.WriteLine("Leaderboard " + board + ": " + LOCAL_PLAYER_NAME + " " + sBestScores[board]);
            }
        }

        // Signs the player out and forgets all scores.
        internal static void ResetStandIn()
        {
            sLocalUser.signOut();
            sBestScores.Clear();
        }

        private class LocalUser : ILocalUser
        {
            private bool mAuthenticated;

            public bool authenticated
            {
                get { return mAuthenticated; }
            }

            public void Authenticate(Action<bool> callback)
            {
                mAuthenticated = true;
                Console.WriteLine("Signed in: " + LOCAL_PLAYER_NAME);
                if (callback != null)
                {
                    callback(true);
                }
            }

            public void signOut()
            {
                mAuthenticated = false;
            }
        }
    }
}
