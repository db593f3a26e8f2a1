// Stands in for the game's KBEngine server (its base app and scripts), in the same process and
// alive for the whole run: accounts by device id, avatars with names and levels, the computer
// opponents, rooms, results, ranking, names and purchases.
using System;
using System.Collections.Generic;
using System.Linq;

namespace KBEngine
{
    public class GameServer
    {
        public class Avatar
        {
            public string name, power;
            public int level;
        }

        public static GameServer instance = new GameServer();

        readonly Dictionary<string, Avatar> accounts = new Dictionary<string, Avatar>();
        readonly List<Avatar> opponents = new List<Avatar>
        {
            new Avatar { name = "木人桩", level = 10 }, new Avatar { name = "铁拳", level = 25 },
            new Avatar { name = "旋风", level = 57 }, new Avatar { name = "宗师", level = 131 },
        };
        KBEngineApp client;
        string device;
        int nextId, avatarId;

        /// <summary>The avatar of the connected client.</summary>
        public Avatar avatar { get { return device == null ? null : accounts[device]; } }

        IEnumerable<Avatar> All() { return accounts.Values.Where(a => a != null).Concat(opponents); }

        static Dictionary<string, object> Info(Avatar a) { return new Dictionary<string, object> { { "name", a.name }, { "level", a.level } }; }

        internal void Login(KBEngineApp app, string username, string password)
        {
            client = app;
            device = username;
            if (!accounts.ContainsKey(username)) accounts[username] = null;
            app.entity_uuid = (ulong)(uint)username.GetHashCode();
            app.serverVersion = Environment.GetEnvironmentVariable("SERVER_VERSION") ?? app.clientVersion;
            app.serverScriptVersion = Environment.GetEnvironmentVariable("SERVER_SCRIPT_VERSION") ?? app.clientScriptVersion;
            app.CreateEntity("Account", ++nextId);
        }

        internal void Call(string method, object[] args) { GetType().GetMethod(method).Invoke(this, args); }

        /// <summary>Drops the client's connection.</summary>
        public void Disconnect() { client?.Disconnect(true); Drop(client); }

        internal void Drop(KBEngineApp app)
        {
            if (app != client) return;
            client = null;
            device = null;
        }

        public void reqAvatar()
        {
            if (accounts[device] == null) accounts[device] = new Avatar { name = "游客" + accounts.Count, level = 10 };
            client.CreateEntity("Avatar", avatarId = ++nextId);
            client.Call(avatarId, "onAvatarInfo", Info(avatar));
        }

        public void reqSelfRanking() { client.Call(avatarId, "onSelfRanking", 1 + All().Count(a => a.level > avatar.level)); }

        public void reqEnterRoom()
        {
            client.Call(avatarId, "onEnterRoom");
            client.Call(avatarId, "enterBattleScene", Info(opponents.OrderBy(o => Math.Abs(o.level - avatar.level)).First()));
        }

        public void reqLeaveRoom() { }

        public void gameOver(bool win)
        {
            avatar.level = win ? avatar.level + 1 : Math.Max(10, avatar.level - 1);
            client.Call(avatarId, "billingInformation", avatar.level);
        }

        public void reqRankingInfo()
        {
            List<object> list = All().OrderByDescending(a => a.level).Select((a, i) => (object)new Dictionary<string, object>
                { { "ranking", i + 1 }, { "level", a.level }, { "name", a.name } }).ToList();
            client.Call(avatarId, "onRankingInfo", list);
        }

        public void reqChangeName(string name)
        {
            bool taken = All().Any(a => a != avatar && a.name == name);
            if (!taken) avatar.name = name;
            client.Call(avatarId, "onChangeName", (uint)(taken ? 1 : 0));
        }

        public void onPurchaseComplete(string power) { avatar.power = power; }
    }
}
