// Stand-in for Unity's Social API and Google Play Games: an in-memory game service (local player,
// friends, leaderboards, achievements) for the example and tests; not the real service.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static ISocialPlatform active;

        // Until PlayGamesPlatform.Activate() this is a platform whose sign-in fails.
        public static ISocialPlatform Active
        {
            // Before activation, sign-in fails here, whereas Unity's default platform outside iOS
            // is a local one whose sign-in succeeds.
            get { return active ?? (active = new OfflinePlatform()); }
            set { active = value; }
        }

        public static ILocalUser localUser
        {
            get { return Active.localUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Active.ReportScore(score, board, callback);
        }

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Active.ReportProgress(achievementId, progress, callback);
        }

        public static ILeaderboard CreateLeaderboard()
        {
            return Active.CreateLeaderboard();
        }

        public static void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            Active.LoadUsers(userIds, callback);
        }

        public static void ShowLeaderboardUI()
        {
            Active.ShowLeaderboardUI();
        }

        public static void ShowAchievementsUI()
        {
            Active.ShowAchievementsUI();
        }

        // Back to not activated, signed out, no data.
        internal static void Reset()
        {
            active = null;
            PlayGamesPlatform.Reset();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum UserScope
    {
        Global,
        FriendsOnly
    }

    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    public interface ILeaderboard
    {
        string id { get; set; }
        UserScope userScope { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void SetUserFilter(string[] userIds);
        void LoadScores(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
        void ReportProgress(string achievementId, double progress, Action<bool> callback);
        ILeaderboard CreateLeaderboard();
        void LoadUsers(string[] userIds, Action<IUserProfile[]> callback);
        void ShowLeaderboardUI();
        void ShowAchievementsUI();
    }

    internal class Profile : ILocalUser
    {
        public string userName { get; set; }
        public string id { get; set; }
        public bool authenticated { get; set; }
        public PlayGamesPlatform platform;   // null: the offline platform, sign-in fails

        public void Authenticate(Action<bool> callback)
        {
            authenticated = platform != null;
            Engine.Call(() => callback(authenticated));
        }
    }

    internal class Score : IScore
    {
        public string userID { get; set; }
        public long value { get; set; }
        public string formattedValue { get { return value.ToString(); } }
        public int rank { get; set; }
    }

    internal class Board : ILeaderboard
    {
        public string id { get; set; }
        public UserScope userScope { get; set; }
        public IScore[] scores { get; private set; } = new IScore[0];
        public IScore localUserScore { get; private set; } = new Score();
        public PlayGamesPlatform platform;
        string[] userFilter;

        public void SetUserFilter(string[] userIds)
        {
            userFilter = userIds;
        }

        public void LoadScores(Action<bool> callback)
        {
            bool success = platform != null && platform.localUser.authenticated;
            if (success)
            {
                string localId = platform.localUser.id;
                localUserScore = platform.Ranked(id, UserScope.Global).FirstOrDefault(s => s.userID == localId)
                    ?? new Score { userID = localId };
                scores = platform.Ranked(id, userScope)
                    .Where(s => userFilter == null || userFilter.Contains(s.userID)).ToArray();
            }
            Engine.Call(() => callback(success));
        }
    }

    // The platform before Play Games is activated: sign-in fails, everything else reports false.
    internal class OfflinePlatform : ISocialPlatform
    {
        public ILocalUser localUser { get; } = new Profile { userName = "", id = "" };

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            Engine.Call(() => callback(false));
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Engine.Call(() => callback(false));
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Board();
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            Engine.Call(() => callback(new IUserProfile[0]));
        }

        public void ShowLeaderboardUI()
        {
        }

        public void ShowAchievementsUI()
        {
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Placeholder so the scripts' `using UnityEngine.SocialPlatforms.GameCenter;` compiles; Game Center is not used.
    public static class GameCenterPlaceholder
    {
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        static PlayGamesPlatform instance;

        readonly Profile player;
        readonly List<Profile> friends = new List<Profile>();
        // board id -> player id -> best score
        readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        // achievement id -> highest progress (100 = complete)
        readonly Dictionary<string, double> achievements = new Dictionary<string, double>();

        PlayGamesPlatform()
        {
            player = new Profile { userName = "Player", id = "player-1", platform = this };
        }

        public static PlayGamesPlatform Instance
        {
            get { return instance ?? (instance = new PlayGamesPlatform()); }
        }

        public static void Activate()
        {
            // Google Play Games' Activate also returns the platform instance; this one returns
            // nothing.
            Social.Active = Instance;
        }

        public ILocalUser localUser
        {
            get { return player; }
        }

        // Stub-only: the local player's name and id (set before any score is kept).
        public void SetLocalPlayer(string name, string id)
        {
            player.userName = name;
            player.id = id;
        }

        // Stub-only, for the example's `friend NAME MODE SCORE`: a friend of the player with that score.
        public void AddFriend(string name, string leaderboardId, long score)
        {
            Profile friend = friends.FirstOrDefault(f => f.userName == name);
            if (friend == null)
            {
                friend = new Profile { userName = name, id = "friend-" + (friends.Count + 1) };
                friends.Add(friend);
            }
            Scores(leaderboardId)[friend.id] = score;
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = player.authenticated && !string.IsNullOrEmpty(board);
            if (success)
            {
                Dictionary<string, long> scores = Scores(board);
                if (!scores.TryGetValue(player.id, out long best) || score > best)
                {
                    scores[player.id] = score;
                }
            }
            Engine.Call(() => callback(success));
        }

        public void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            bool success = player.authenticated && !string.IsNullOrEmpty(achievementId);
            if (success && (!achievements.TryGetValue(achievementId, out double old) || progress > old))
            {
                achievements[achievementId] = progress;
            }
            Engine.Call(() => callback(success));
        }

        public ILeaderboard CreateLeaderboard()
        {
            return new Board { platform = this };
        }

        public void LoadUsers(string[] userIds, Action<IUserProfile[]> callback)
        {
            // Ids other than the local player's and the added friends' are dropped, so the result
            // can be shorter than userIds; the real service would look them up.
            IUserProfile[] profiles = userIds
                .Select(id => id == player.id ? player : friends.FirstOrDefault(f => f.id == id))
                .Where(p => p != null).ToArray();
            Engine.Call(() => callback(profiles));
        }

        public void ShowLeaderboardUI()
        {
            // Writes the rankings as a report instead of opening the Play Games leaderboard
            // screen.
            if (!player.authenticated)
            {
                return;
            }
            if (boards.Count == 0)
            {
                Engine.Report("Play Games leaderboards: no scores yet");
            }
            foreach (string board in boards.Keys)
            {
                IEnumerable<string> lines = Ranked(board, UserScope.Global)
                    .Select(s => s.rank + ". " + NameOf(s.userID) + " " + s.formattedValue);
                Engine.Report("Play Games leaderboard " + board + ": " + string.Join(", ", lines));
            }
        }

        public void ShowAchievementsUI()
        {
            // Like the leaderboards, achievements are reported as text rather than shown on the
            // Play Games screen.
            if (!player.authenticated)
            {
                return;
            }
            IEnumerable<string> lines = achievements.Select(a => a.Key + " " + a.Value.ToString(CultureInfo.InvariantCulture) + "%");
            Engine.Report("Play Games achievements: " + (achievements.Count == 0 ? "none yet" : string.Join(", ", lines)));
        }

        // Entries of a board for a scope, best first; equal values share a rank.
        internal List<Score> Ranked(string board, UserScope scope)
        {
            if (board == null || !boards.TryGetValue(board, out Dictionary<string, long> scores))
            {
                return new List<Score>();
            }
            List<Score> list = scores
                .Where(p => scope == UserScope.Global || friends.Any(f => f.id == p.Key))
                .Select(p => new Score { userID = p.Key, value = p.Value })
                .OrderByDescending(s => s.value).ToList();
            foreach (Score s in list)
            {
                s.rank = 1 + list.Count(o => o.value > s.value);
            }
            return list;
        }

        Dictionary<string, long> Scores(string board)
        {
            if (!boards.TryGetValue(board, out Dictionary<string, long> scores))
            {
                scores = new Dictionary<string, long>();
                boards[board] = scores;
            }
            return scores;
        }

        string NameOf(string id)
        {
            return id == player.id ? player.userName : friends.First(f => f.id == id).userName;
        }

        internal static void Reset()
        {
            instance = null;
        }
    }
}
