// Stands in for the Valnevex game server and its SDK: accounts and cloud profiles, friends, leaderboards (the
// tournaments' boards among them), messages and push notifications. All is kept in one file under
// $GAME_SERVER_PATH (by default a folder of the user's local application data), read at start and written on
// each change, so that runs with their own save folders are players of one server; every call answers at once
// and nothing goes to the network. After Reset the server is kept in memory only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace ValnevexSdk
{
    public enum AddFriendResult
    {
        Added,
        NotFound,
        MaxReached,
        Failed
    }

    public static class ValnevexServer
    {
        public const int MaxFriends = 50;

        private class ScoreRow
        {
            public string Rid;
            public long Score;
            public long Order;
        }

        private class State
        {
            public List<ServerAccount> Accounts = new List<ServerAccount>();
            public Dictionary<string, List<ScoreRow>> Boards = new Dictionary<string, List<ScoreRow>>();
            public int LastId;
            public long LastOrder;
        }

        private static readonly JsonSerializerOptions Json = new JsonSerializerOptions { IncludeFields = true };
        private static string _file;
        private static List<ServerAccount> _accounts = new List<ServerAccount>();
        private static Dictionary<string, List<ScoreRow>> _boards = new Dictionary<string, List<ScoreRow>>();
        private static int _lastId;
        private static long _lastOrder;

        static ValnevexServer()
        {
            string path = Environment.GetEnvironmentVariable("GAME_SERVER_PATH");
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FishingGameServer");
            _file = Path.Combine(path, "ValnevexServer.json");
            if (File.Exists(_file))
            {
                State state = JsonSerializer.Deserialize<State>(File.ReadAllText(_file), Json);
                _accounts = state.Accounts;
                _boards = state.Boards;
                _lastId = state.LastId;
                _lastOrder = state.LastOrder;
            }
        }

        private static void Save()
        {
            if (_file != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_file));
                State state = new State { Accounts = _accounts, Boards = _boards, LastId = _lastId, LastOrder = _lastOrder };
                File.WriteAllText(_file, JsonSerializer.Serialize(state, Json));
            }
        }

        /// <summary>
        /// Forgets every account, score and message, and the file: the server is then kept in memory only.
        /// </summary>
        public static void Reset()
        {
            _file = null;
            _accounts.Clear();
            _boards.Clear();
            _lastId = 0;
            _lastOrder = 0;
        }

        #region Accounts and cloud profiles
        /// <summary>
        /// Signs a device in: the account bound to it, or a new one.
        /// </summary>
        public static ServerAccount Login(string deviceId, string language)
        {
            ServerAccount account = _accounts.Find(a => a.Devices.Contains(deviceId));
            if (account == null)
            {
                _lastId++;
                account = new ServerAccount();
                account.Rid = "rid" + _lastId;
                account.PublicId = (100000 + _lastId).ToString();
                account.Devices.Add(deviceId);
                account.Username = "Player" + account.PublicId;
                _accounts.Add(account);
            }
            account.Language = language;
            account.LastLoginTime = DateTime.UtcNow;
            Save();
            return account;
        }

        public static ServerAccount FindAccount(string rid)
        {
            return _accounts.Find(a => a.Rid == rid);
        }

        public static ServerAccount FindByPublicId(string publicId)
        {
            return _accounts.Find(a => a.PublicId == publicId);
        }

        /// <summary>
        /// The account that a social network user ("facebook", "googlePlay" or "gameCenter") is linked to, or null.
        /// </summary>
        public static ServerAccount FindLinked(string platform, string userId)
        {
            switch (platform)
            {
                case "facebook": return _accounts.Find(a => a.FacebookId == userId);
                case "googlePlay": return _accounts.Find(a => a.GoogleId == userId);
                case "gameCenter": return _accounts.Find(a => a.GameCenterId == userId);
                default: return null;
            }
        }

        /// <summary>
        /// Binds the device to another account, which later logins from it then reach; the account's other devices keep it.
        /// </summary>
        public static ServerAccount BindDevice(string deviceId, string rid)
        {
            ServerAccount account = FindAccount(rid);
            if (account != null)
            {
                _accounts.ForEach(a => a.Devices.Remove(deviceId));
                account.Devices.Add(deviceId);
                account.LastLoginTime = DateTime.UtcNow;
                Save();
            }
            return account;
        }

        /// <summary>
        /// Links a social network user ("facebook", "googlePlay" or "gameCenter") to the account, which takes
        /// that user's name and picture when given.
        /// </summary>
        public static bool LinkIdentity(string rid, string platform, string userId, string name, string pictureUrl)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null)
            {
                return false;
            }

            switch (platform)
            {
                case "facebook": account.FacebookId = userId; break;
                case "googlePlay": account.GoogleId = userId; break;
                case "gameCenter": account.GameCenterId = userId; break;
                default: return false;
            }
            if (!string.IsNullOrEmpty(name)) account.Username = name;
            if (!string.IsNullOrEmpty(pictureUrl)) account.PictureUrl = pictureUrl;
            Save();
            return true;
        }

        /// <summary>
        /// Removes the account, with its place in friend lists and on leaderboards.
        /// </summary>
        public static bool DeleteAccount(string rid)
        {
            if (_accounts.RemoveAll(a => a.Rid == rid) == 0)
            {
                return false;
            }
            foreach (ServerAccount a in _accounts)
            {
                a.Friends.Remove(rid);
                a.Blocked.Remove(rid);
            }
            foreach (List<ScoreRow> rows in _boards.Values)
            {
                rows.RemoveAll(r => r.Rid == rid);
            }
            Save();
            return true;
        }

        public static bool SaveProfile(string rid, string privateData, string publicData)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null)
            {
                return false;
            }
            account.PrivateData = privateData;
            account.PublicData = publicData;
            Save();
            return true;
        }

        /// <summary>
        /// The public part of a player's cloud profile, null if the player or the data is unknown.
        /// </summary>
        public static string GetPublicData(string rid)
        {
            ServerAccount account = FindAccount(rid);
            return account != null ? account.PublicData : null;
        }
        #endregion

        #region Friends
        /// <summary>
        /// Makes the player and the owner of the friend code friends of each other.
        /// </summary>
        public static AddFriendResult AddFriend(string rid, string publicId, out ServerAccount friend)
        {
            ServerAccount account = FindAccount(rid);
            friend = FindByPublicId(publicId);
            if (account == null)
            {
                return AddFriendResult.Failed;
            }
            if (friend == null)
            {
                return AddFriendResult.NotFound;
            }
            if (friend == account || account.Friends.Contains(friend.Rid))
            {
                return AddFriendResult.Failed;
            }
            if (account.Friends.Count >= MaxFriends || friend.Friends.Count >= MaxFriends)
            {
                return AddFriendResult.MaxReached;
            }
            account.Friends.Add(friend.Rid);
            friend.Friends.Add(account.Rid);
            Save();
            return AddFriendResult.Added;
        }

        public static bool RemoveFriend(string rid, string friendRid)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null || !account.Friends.Remove(friendRid))
            {
                return false;
            }
            account.Blocked.Remove(friendRid);
            ServerAccount friend = FindAccount(friendRid);
            if (friend != null)
            {
                friend.Friends.Remove(rid);
                friend.Blocked.Remove(rid);
            }
            Save();
            return true;
        }

        /// <summary>
        /// Stops (or restores) the messages a friend sends the player.
        /// </summary>
        public static bool SetBlocked(string rid, string friendRid, bool blocked)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null || !account.Friends.Contains(friendRid))
            {
                return false;
            }
            account.Blocked.Remove(friendRid);
            if (blocked)
            {
                account.Blocked.Add(friendRid);
            }
            Save();
            return true;
        }

        /// <summary>
        /// The player's friends, null if the player is unknown.
        /// </summary>
        public static List<ServerAccount> GetFriends(string rid)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null)
            {
                return null;
            }
            return account.Friends.Select(FindAccount).Where(a => a != null).ToList();
        }
        #endregion

        #region Leaderboards
        /// <summary>
        /// Keeps the player's best score on the board.
        /// </summary>
        public static bool PostScore(string rid, string leaderboardId, long score, bool biggerIsBetter)
        {
            if (FindAccount(rid) == null)
            {
                return false;
            }

            List<ScoreRow> rows;
            if (!_boards.TryGetValue(leaderboardId, out rows))
            {
                rows = new List<ScoreRow>();
                _boards[leaderboardId] = rows;
            }

            ScoreRow row = rows.Find(r => r.Rid == rid);
            if (row == null)
            {
                rows.Add(new ScoreRow { Rid = rid, Score = score, Order = ++_lastOrder });
            }
            else if (biggerIsBetter ? score > row.Score : score < row.Score)
            {
                row.Score = score;
                row.Order = ++_lastOrder;
            }
            Save();
            return true;
        }

        /// <summary>
        /// The board among the player and their friends, best first; null if the player is unknown.
        /// </summary>
        public static List<ServerScore> GetFriendsScores(string rid, string leaderboardId, bool biggerIsBetter)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null)
            {
                return null;
            }
            return Rank(leaderboardId, biggerIsBetter, r => r.Rid == rid || account.Friends.Contains(r.Rid));
        }

        /// <summary>
        /// A page of the whole board: its first rows and the rows around the player; total is the board's
        /// player count. Null if the player is unknown.
        /// </summary>
        public static List<ServerScore> GetRankedScores(string rid, string leaderboardId, bool biggerIsBetter, int top, int around, out long total)
        {
            total = 0;
            if (FindAccount(rid) == null)
            {
                return null;
            }

            List<ServerScore> all = Rank(leaderboardId, biggerIsBetter, r => true);
            total = all.Count;
            int mine = all.FindIndex(s => s.Rid == rid);
            List<ServerScore> page = new List<ServerScore>();
            for (int i = 0; i < all.Count; i++)
            {
                if (i < top || (mine >= 0 && Math.Abs(i - mine) <= around))
                {
                    page.Add(all[i]);
                }
            }
            return page;
        }

        private static List<ServerScore> Rank(string leaderboardId, bool biggerIsBetter, Func<ScoreRow, bool> filter)
        {
            List<ScoreRow> rows;
            if (!_boards.TryGetValue(leaderboardId, out rows))
            {
                return new List<ServerScore>();
            }

            // Equal scores keep the order they were reached in.
            IEnumerable<ScoreRow> kept = rows.Where(filter);
            List<ScoreRow> sorted = (biggerIsBetter ? kept.OrderByDescending(r => r.Score) : kept.OrderBy(r => r.Score)).ThenBy(r => r.Order).ToList();

            List<ServerScore> ranked = new List<ServerScore>();
            for (int i = 0; i < sorted.Count; i++)
            {
                ServerAccount account = FindAccount(sorted[i].Rid);
                ServerScore s = new ServerScore();
                s.Rid = sorted[i].Rid;
                s.Username = account.Username;
                s.Language = account.Language;
                s.Score = sorted[i].Score;
                s.RealPosition = i + 1;
                // Equal scores share a position: 90, 90, 80 rank 1, 1, 3.
                s.Position = (i > 0 && sorted[i - 1].Score == s.Score) ? ranked[i - 1].Position : i + 1;
                ranked.Add(s);
            }
            return ranked;
        }
        #endregion

        #region Messages and push notifications
        /// <summary>
        /// Puts a message (a push when it has a title and text) in the recipient's inbox; a recipient who
        /// blocked the sender does not get it. False if the recipient is unknown.
        /// </summary>
        public static bool SendMessage(string senderRid, string recipientRid, string type, string title, string text, string data)
        {
            ServerAccount recipient = FindAccount(recipientRid);
            if (recipient == null)
            {
                return false;
            }
            if (!recipient.Blocked.Contains(senderRid))
            {
                recipient.Inbox.Add(new ServerMessage { Type = type, Title = title, Text = text, Data = data, Time = DateTime.UtcNow });
            }
            Save();
            return true;
        }

        /// <summary>
        /// The player's inbox, oldest first; the messages are removed from the server.
        /// </summary>
        public static List<ServerMessage> TakeMessages(string rid)
        {
            ServerAccount account = FindAccount(rid);
            if (account == null)
            {
                return new List<ServerMessage>();
            }
            List<ServerMessage> messages = new List<ServerMessage>(account.Inbox);
            account.Inbox.Clear();
            Save();
            return messages;
        }
        #endregion
    }
}
