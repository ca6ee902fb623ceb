// Stand-in for Photon Realtime (no Photon server here): players, rooms, room options, disconnect causes and the callback interfaces.
using System;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;

namespace Photon.Realtime
{
    public enum DisconnectCause
    {
        None,
        ExceptionOnConnect,
        DnsExceptionOnConnect,
        ServerAddressInvalid,
        Exception,
        ServerTimeout,
        ClientTimeout,
        DisconnectByServerLogic,
        DisconnectByServerReasonUnknown,
        InvalidAuthentication,
        MaxCcuReached,
        InvalidRegion,
        OperationNotAllowedInCurrentState,
        DisconnectByClientLogic,
        ApplicationQuit
    }

    public enum ClientState
    {
        PeerCreated,
        ConnectingToNameServer,
        ConnectedToMasterServer,
        Joining,
        Joined,
        Leaving,
        Disconnecting,
        Disconnected
    }

    public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

    public class TypedLobby
    {
        public static readonly TypedLobby Default = new TypedLobby();

        public string Name;
        public LobbyType Type;

        public TypedLobby() { }

        public TypedLobby(string name, LobbyType type)
        {
            Name = name;
            Type = type;
        }
    }

    public class RoomOptions
    {
        public bool IsVisible = true;
        public bool IsOpen = true;
        public int MaxPlayers;
        public int PlayerTtl;
        public int EmptyRoomTtl;
        public bool CleanupCacheOnLeave = true;
        public bool PublishUserId;
        public Hashtable CustomRoomProperties;
        public string[] CustomRoomPropertiesForLobby = new string[0];
    }

    public class Player
    {
        internal Room m_Room;

        public Player(string nickName, int actorNumber, bool isLocal)
        {
            NickName = nickName;
            ActorNumber = actorNumber;
            IsLocal = isLocal;
        }

        public int ActorNumber { get; internal set; }
        public bool IsLocal { get; }
        public string NickName { get; set; }
        public string UserId { get; internal set; }
        public object TagObject { get; set; }
        public Hashtable CustomProperties { get; } = new Hashtable();
        public bool IsMasterClient => m_Room != null && m_Room.MasterClientId == ActorNumber;

        /// <summary>Merges the properties (a null value removes the key); in a room the room's players are told.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            if (propertiesToSet == null) return false;
            Properties.Merge(CustomProperties, propertiesToSet);
            if (m_Room != null) Callbacks.Raise<IInRoomCallbacks>(c => c.OnPlayerPropertiesUpdate(this, propertiesToSet));
            return true;
        }

        public override string ToString() => "#" + ActorNumber.ToString("00") + " '" + NickName + "'";
    }

    public class RoomInfo
    {
        public string Name { get; internal set; }
        public int PlayerCount { get; internal set; }
        public int MaxPlayers { get; set; }
        public bool IsOpen { get; set; } = true;
        public bool IsVisible { get; set; } = true;
        public bool RemovedFromList { get; internal set; }
        public Hashtable CustomProperties { get; } = new Hashtable();

        public override string ToString() => "Room: '" + Name + "' " + PlayerCount + "/" + MaxPlayers;
    }

    public class Room : RoomInfo
    {
        public Room(string roomName, RoomOptions options)
        {
            Name = roomName;
            if (options == null) return;
            MaxPlayers = options.MaxPlayers;
            IsOpen = options.IsOpen;
            IsVisible = options.IsVisible;
            if (options.CustomRoomProperties != null) Properties.Merge(CustomProperties, options.CustomRoomProperties);
        }

        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int MasterClientId { get; internal set; }

        public Player GetPlayer(int id) => Players.TryGetValue(id, out Player p) ? p : null;

        internal void AddPlayer(Player player)
        {
            Players[player.ActorNumber] = player;
            player.m_Room = this;
            PlayerCount = Players.Count;
            if (MasterClientId == 0) MasterClientId = player.ActorNumber;
        }

        internal void RemoveAll()
        {
            foreach (Player p in Players.Values) p.m_Room = null;
            Players.Clear();
            PlayerCount = 0;
        }

        /// <summary>Merges the properties (a null value removes the key) and tells the room's callback targets.</summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            if (propertiesToSet == null) return false;
            Properties.Merge(CustomProperties, propertiesToSet);
            Callbacks.Raise<IInRoomCallbacks>(c => c.OnRoomPropertiesUpdate(propertiesToSet));
            return true;
        }
    }

    public interface IConnectionCallbacks
    {
        void OnConnected();
        void OnConnectedToMaster();
        void OnDisconnected(DisconnectCause cause);
    }

    public interface ILobbyCallbacks
    {
        void OnJoinedLobby();
        void OnLeftLobby();
        void OnRoomListUpdate(List<RoomInfo> roomList);
    }

    public interface IMatchmakingCallbacks
    {
        void OnCreatedRoom();
        void OnCreateRoomFailed(short returnCode, string message);
        void OnJoinedRoom();
        void OnJoinRoomFailed(short returnCode, string message);
        void OnJoinRandomFailed(short returnCode, string message);
        void OnLeftRoom();
    }

    public interface IInRoomCallbacks
    {
        void OnPlayerEnteredRoom(Player newPlayer);
        void OnPlayerLeftRoom(Player otherPlayer);
        void OnRoomPropertiesUpdate(Hashtable propertiesThatChanged);
        void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps);
        void OnMasterClientSwitched(Player newMasterClient);
    }

    internal static class Properties
    {
        internal static void Merge(Hashtable target, Hashtable changes)
        {
            foreach (KeyValuePair<object, object> pair in changes)
            {
                if (pair.Value == null) target.Remove(pair.Key);
                else target[pair.Key] = pair.Value;
            }
        }
    }

    /// <summary>The registered callback targets (PhotonNetwork.AddCallbackTarget) and their dispatch.</summary>
    internal static class Callbacks
    {
        private static readonly List<object> s_Targets = new List<object>();

        internal static void Add(object target)
        {
            if (target != null && !s_Targets.Contains(target)) s_Targets.Add(target);
        }

        internal static void Remove(object target) => s_Targets.Remove(target);

        internal static void Clear() => s_Targets.Clear();

        internal static void Raise<T>(Action<T> call) where T : class
        {
            foreach (T target in s_Targets.OfType<T>().ToArray())
            {
                if (target is UnityEngine.Object o && o == null) continue;
                try
                {
                    call(target);
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogException(e);
                }
            }
        }
    }
}
