// Stand-in for the KBEngine client plugin: the event table between the game and the client,
// entities, the client app and its main component. The link goes to the in-process game server
// stand-in (GameServer.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace KBEngine
{
    public static class Event
    {
        static readonly Dictionary<string, List<KeyValuePair<object, MethodInfo>>> ins = new Dictionary<string, List<KeyValuePair<object, MethodInfo>>>();
        static readonly Dictionary<string, List<KeyValuePair<object, MethodInfo>>> outs = new Dictionary<string, List<KeyValuePair<object, MethodInfo>>>();
        static readonly Queue<KeyValuePair<string, object[]>> fired = new Queue<KeyValuePair<string, object[]>>();

        static void Register(Dictionary<string, List<KeyValuePair<object, MethodInfo>>> table, string eventname, object obj, string funcname)
        {
            MethodInfo method = obj.GetType().GetMethod(funcname, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (!table.ContainsKey(eventname)) table[eventname] = new List<KeyValuePair<object, MethodInfo>>();
            table[eventname].Add(new KeyValuePair<object, MethodInfo>(obj, method));
        }

        public static void registerIn(string eventname, object obj, string funcname) { Register(ins, eventname, obj, funcname); }
        public static void registerOut(string eventname, object obj, string funcname) { Register(outs, eventname, obj, funcname); }
        public static void deregisterOut(object obj) { foreach (var list in outs.Values) list.RemoveAll(l => l.Key == obj); }
        public static void deregisterIn(object obj) { foreach (var list in ins.Values) list.RemoveAll(l => l.Key == obj); }

        /// <summary>From the game to the client: handled at once.</summary>
        public static void fireIn(string eventname, params object[] args) { Call(ins, eventname, args); }

        /// <summary>From the client to the game: handed on by the client's main component each frame.</summary>
        public static void fireOut(string eventname, params object[] args) { fired.Enqueue(new KeyValuePair<string, object[]>(eventname, args)); }

        internal static void processOutEvents()
        {
            while (fired.Count > 0)
            {
                KeyValuePair<string, object[]> e = fired.Dequeue();
                Call(outs, e.Key, e.Value);
            }
        }

        static void Call(Dictionary<string, List<KeyValuePair<object, MethodInfo>>> table, string eventname, object[] args)
        {
            if (!table.TryGetValue(eventname, out var list)) return;
            foreach (KeyValuePair<object, MethodInfo> l in list.ToList())
            {
                try { l.Value.Invoke(l.Key, args); }
                catch (TargetInvocationException e) { UnityEngine.Debug.LogError(e.InnerException.ToString()); }
            }
        }

        public static void clear()
        {
            ins.Clear();
            outs.Clear();
            fired.Clear();
        }
    }

    public class Entity
    {
        public int id;
        public Vector3 position, direction;
        public object renderObj;

        public virtual void __init__() { }

        /// <summary>The client dropped this entity.</summary>
        public virtual void onDestroy() { }

        /// <summary>Calls the method of that name on this entity's base on the server.</summary>
        public void baseCall(string methodname, params object[] arguments) { GameServer.instance.Call(methodname, arguments); }
    }

    public class KBEngineApp
    {
        public static KBEngineApp app;
        public ulong entity_uuid;
        public string serverVersion = "", serverScriptVersion = "";
        public string clientVersion = "2.5.0", clientScriptVersion = "0.1.0";
        readonly Dictionary<int, Entity> entities = new Dictionary<int, Entity>();

        public KBEngineApp()
        {
            app = this;
            Event.registerIn("login", this, "login");
        }

        public void login(string username, string password, byte[] datas) { GameServer.instance.Login(this, username, password); }

        public string serverErr(ushort id) { return "server error " + id; }

        /// <summary>The server made an entity for this client: an object of the game's class of that name.</summary>
        internal void CreateEntity(string className, int id)
        {
            Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetExportedTypes())
                .First(t => t.Name == className && typeof(Entity).IsAssignableFrom(t));
            Entity entity = (Entity)Activator.CreateInstance(type);
            entity.id = id;
            entities[id] = entity;
            entity.__init__();
        }

        /// <summary>A call from the server runs the entity's method of that name.</summary>
        internal void Call(int id, string method, params object[] args) { entities[id].GetType().GetMethod(method).Invoke(entities[id], args); }

        /// <summary>Ends the connection and drops the entities; only a drop by the server is told to the game.</summary>
        internal void Disconnect(bool byServer)
        {
            foreach (Entity entity in entities.Values) entity.onDestroy();
            entities.Clear();
            if (byServer) Event.fireOut("onDisconnected");
            else GameServer.instance.Drop(this);
        }
    }

    /// <summary>The client's main component: makes the app, hands on the out-events each frame.</summary>
    public class ClientApp : MonoBehaviour
    {
        void Awake() { new KBEngineApp(); }

        void Update() { Event.processOutEvents(); }

        void OnDestroy()
        {
            KBEngineApp.app.Disconnect(false);
            Event.deregisterIn(KBEngineApp.app);
            KBEngineApp.app = null;
        }
    }
}
