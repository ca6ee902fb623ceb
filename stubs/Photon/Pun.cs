// Stand-in for Photon PUN (no Photon server here): the rooms are held in this process, this client is the only player; RPCs run only on this client when it is a target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace Photon.Pun
{
    public enum RpcTarget { All, Others, MasterClient, AllBuffered }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PunRPC : Attribute { }

    public interface IPunObservable
    {
        void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
    }

    public struct PhotonMessageInfo
    {
        public PhotonMessageInfo(Player player)
        {
            Sender = player;
        }

        public Player Sender { get; }
    }

    /// <summary>What an IPunObservable would write or read; with no other client nothing is ever sent.</summary>
    public class PhotonStream { }

    public class PhotonView : MonoBehaviour
    {
        [SerializeField] private int viewIdField;
        [NonSerialized] internal Player m_Owner;

        public int ViewID
        {
            get => viewIdField;
            set => viewIdField = value;
        }

        /// <summary>With no other client, everything this client created or (out of a room, or as master) every scene object is its own.</summary>
        public bool IsMine => m_Owner != null ? m_Owner.IsLocal : !PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient;

        public static PhotonView Find(int viewID) => Object.FindObjectsOfType<PhotonView>(true).FirstOrDefault(v => v.ViewID == viewID);

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool reachesMe = target != RpcTarget.Others && (target != RpcTarget.MasterClient || PhotonNetwork.IsMasterClient);
            if (reachesMe) PhotonNetwork.ExecuteRpc(this, methodName, parameters);
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer != null && targetPlayer.IsLocal) PhotonNetwork.ExecuteRpc(this, methodName, parameters);
        }
    }

    public class MonoBehaviourPun : MonoBehaviour
    {
        [NonSerialized] private PhotonView m_PhotonView;

        public PhotonView photonView
        {
            get
            {
                if (m_PhotonView == null) m_PhotonView = GetComponent<PhotonView>();
                return m_PhotonView;
            }
        }
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviourPun
    {
        public virtual void OnEnable() => Callbacks.Add(this);
        public virtual void OnDisable() => Callbacks.Remove(this);

        public virtual void OnDisconnected(DisconnectCause cause) { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnJoinRandomFailed(short returnCode, string message) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
    }

    /// <summary>
    /// The room host is in this process: connecting succeeds on the next frame, the room is held here, and this
    /// client is the only player of the room it creates and its master client. No other client ever appears, so no
    /// room made by another is ever open to join; a room closes when this client leaves it.
    /// </summary>
    public static class PhotonNetwork
    {
        private const int MaxViewIds = 1000;
        private const short ErrorCodeNoMatchFound = 32760;
        private static readonly Player s_LocalPlayer = new Player("", -1, true);
        private static readonly List<Action> s_Pending = new List<Action>();
        private static ClientState s_State = ClientState.PeerCreated;
        private static Room s_Room;
        private static int s_LastViewId;
        private static int s_ConnectAttempt;
        private static PhotonHandler s_Handler;

        public static string GameVersion { get; set; }
        public static bool AutomaticallySyncScene { get; set; }
        public static int SendRate { get; set; } = 30;
        public static int SerializationRate { get; set; } = 10;
        public static ClientState NetworkClientState => s_State;
        public static bool IsConnected => s_State == ClientState.ConnectedToMasterServer || s_State == ClientState.Joined;
        public static bool IsConnectedAndReady => IsConnected;
        public static bool InRoom => s_Room != null;
        public static Room CurrentRoom => s_Room;
        public static Player LocalPlayer => s_LocalPlayer;
        public static bool IsMasterClient => s_LocalPlayer.IsMasterClient;
        public static Player[] PlayerList => s_Room == null ? new Player[0] : s_Room.Players.Values.OrderBy(p => p.ActorNumber).ToArray();
        public static double Time => (uint)ServerTimestamp / 1000.0;
        private static int ServerTimestamp => (int)(UnityEngine.Time.realtimeSinceStartupAsDouble * 1000.0);

        public static string NickName
        {
            get => s_LocalPlayer.NickName;
            set => s_LocalPlayer.NickName = value;
        }

        /// <summary>Connects to the in-process host; the client is connected and ready on the next frame.</summary>
        public static bool ConnectUsingSettings()
        {
            if (s_State != ClientState.PeerCreated && s_State != ClientState.Disconnected) return false;
            s_State = ClientState.ConnectingToNameServer;
            int attempt = ++s_ConnectAttempt;
            Queue(() =>
            {
                if (attempt == s_ConnectAttempt && s_State == ClientState.ConnectingToNameServer) s_State = ClientState.ConnectedToMasterServer;
            });
            return true;
        }

        public static void Disconnect()
        {
            if (s_State == ClientState.PeerCreated || s_State == ClientState.Disconnected) return;
            LeaveRoom();
            s_ConnectAttempt++;
            s_State = ClientState.Disconnected;
            Queue(() => Callbacks.Raise(c => c.OnDisconnected(DisconnectCause.DisconnectByClientLogic)));
        }

        /// <summary>Creates the room (a new name when none is given) and joins it on the next frame, as its only player and master client.</summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (!CanMatchmake("CreateRoom")) return false;
            var room = new Room(string.IsNullOrEmpty(roomName) ? Guid.NewGuid().ToString() : roomName, roomOptions);
            s_LocalPlayer.ActorNumber = 1;
            room.AddPlayer(s_LocalPlayer);
            s_Room = room;
            s_State = ClientState.Joined;
            Queue(() => Callbacks.Raise(c => c.OnJoinedRoom()));
            return true;
        }

        /// <summary>Joins an open room that has space; only this client makes rooms, so none is open and PUN's "No match found" follows.</summary>
        public static bool JoinRandomRoom()
        {
            if (!CanMatchmake("JoinRandomRoom")) return false;
            Queue(() => Callbacks.Raise(c => c.OnJoinRandomFailed(ErrorCodeNoMatchFound, "No match found")));
            return true;
        }

        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        /// <summary>In a room, clones the Resources prefab with fresh view ids owned by this client.</summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            if (s_Room == null)
            {
                Debug.LogError("PhotonNetwork.Instantiate() can only instantiate objects when the client is in a room. Client state: " + s_State);
                return null;
            }
            var prefab = Resources.Load<GameObject>(prefabName);
            if (prefab == null)
            {
                Debug.LogError("PhotonNetwork.Instantiate() failed: no prefab '" + prefabName + "' in Resources.");
                return null;
            }
            GameObject go = Object.Instantiate(prefab, position, rotation);
            foreach (PhotonView view in go.GetComponentsInChildren<PhotonView>(true))
            {
                view.ViewID = s_LocalPlayer.ActorNumber * MaxViewIds + ++s_LastViewId;
                view.m_Owner = s_LocalPlayer;
            }
            return go;
        }

        public static void Destroy(PhotonView targetView)
        {
            if (targetView != null) Object.Destroy(targetView.gameObject);
        }

        /// <summary>Stand-in only: clears the client state (for Host.Reset).</summary>
        internal static void Reset()
        {
            LeaveRoom();
            s_State = ClientState.PeerCreated;
            s_ConnectAttempt++;
            s_Pending.Clear();
            Callbacks.Clear();
            s_LocalPlayer.NickName = "";
        }

        private static bool CanMatchmake(string operation)
        {
            if (s_State == ClientState.ConnectedToMasterServer) return true;
            Debug.LogError(operation + "() failed: " + (s_Room != null ? "the client is already in a room." : "the client is not connected to the Master Server."));
            return false;
        }

        /// <summary>This client leaves its room, which closes once empty; the client is back on the master server.</summary>
        private static void LeaveRoom()
        {
            if (s_Room == null) return;
            s_Room.RemoveAll();
            s_Room = null;
            s_LocalPlayer.ActorNumber = -1;
            s_LastViewId = 0;
            s_State = ClientState.ConnectedToMasterServer;
        }

        private static void Queue(Action callback)
        {
            s_Pending.Add(callback);
            if (s_Handler != null) return;
            var go = new GameObject("PhotonMono") { hideFlags = HideFlags.HideInHierarchy };
            Object.DontDestroyOnLoad(go);
            s_Handler = go.AddComponent<PhotonHandler>();
        }

        internal static void DispatchPending()
        {
            Action[] due = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (Action callback in due) callback();
        }

        /// <summary>Runs the [PunRPC] method of that name on each component of the view's GameObject, as a local call.</summary>
        internal static void ExecuteRpc(PhotonView view, string methodName, object[] parameters)
        {
            object[] args = parameters ?? new object[0];
            var info = new PhotonMessageInfo(s_LocalPlayer);
            int found = 0;
            foreach (MonoBehaviour behaviour in view.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindRpc(behaviour.GetType(), methodName, args, out bool takesInfo);
                if (method == null) continue;
                found++;
                try
                {
                    object result = method.Invoke(behaviour, takesInfo ? args.Concat(new object[] { info }).ToArray() : args);
                    if (result is IEnumerator routine) behaviour.StartCoroutine(routine);
                }
                catch (TargetInvocationException e)
                {
                    Debug.LogException(e.InnerException ?? e);
                }
            }
            if (found == 0)
            {
                Debug.LogError("PhotonView with ID " + view.ViewID + " has no method \"" + methodName + "\" marked with [PunRPC] that takes "
                    + args.Length + " argument(s).");
            }
        }

        private static MethodInfo FindRpc(Type type, string name, object[] args, out bool takesInfo)
        {
            takesInfo = false;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || !m.IsDefined(typeof(PunRPC), true)) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    bool withInfo = ps.Length == args.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
                    if (ps.Length != args.Length && !withInfo) continue;
                    bool fits = true;
                    for (int i = 0; i < args.Length && fits; i++)
                    {
                        Type p = ps[i].ParameterType;
                        fits = args[i] == null ? !p.IsValueType || Nullable.GetUnderlyingType(p) != null : p.IsInstanceOfType(args[i]);
                    }
                    if (!fits) continue;
                    takesInfo = withInfo;
                    return m;
                }
            }
            return null;
        }
    }

    /// <summary>The enabled callback targets and their dispatch.</summary>
    internal static class Callbacks
    {
        private static readonly List<MonoBehaviourPunCallbacks> s_Targets = new List<MonoBehaviourPunCallbacks>();

        internal static void Add(MonoBehaviourPunCallbacks target)
        {
            if (!s_Targets.Contains(target)) s_Targets.Add(target);
        }

        internal static void Remove(MonoBehaviourPunCallbacks target) => s_Targets.Remove(target);

        internal static void Clear() => s_Targets.Clear();

        internal static void Raise(Action<MonoBehaviourPunCallbacks> call)
        {
            foreach (MonoBehaviourPunCallbacks target in s_Targets.ToArray())
            {
                if (target == null) continue;
                try
                {
                    call(target);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>Stand-in only: delivers the queued connection callbacks once per frame, as PUN's own update object does.</summary>
    internal sealed class PhotonHandler : MonoBehaviour
    {
        private void Update() => PhotonNetwork.DispatchPending();
    }
}
