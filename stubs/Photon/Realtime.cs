// Stand-in for Photon Realtime (no Photon server here): players, rooms, room options and disconnect causes.
using System.Collections.Generic;

namespace Photon.Realtime
{
    public enum DisconnectCause
    {
        /// <summary>
        /// The only cause in this stub; Photon's DisconnectCause lists many more, such as
        /// ServerTimeout.
        /// </summary>
        DisconnectByClientLogic
    }

    public enum ClientState
    {
        PeerCreated,
        ConnectingToNameServer,
        ConnectedToMasterServer,
        Joined,
        Disconnected
    }

    public class RoomOptions
    {
        public int MaxPlayers;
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
        public bool IsMasterClient => m_Room != null && m_Room.MasterClientId == ActorNumber;

        public override string ToString() => "#" + ActorNumber.ToString("00") + " '" + NickName + "'";
    }

    public class Room
    {
        public Room(string roomName, RoomOptions options)
        {
            Name = roomName;
            if (options == null) return;
            MaxPlayers = options.MaxPlayers;
        }

        public string Name { get; internal set; }
        public int PlayerCount { get; internal set; }
        public int MaxPlayers { get; set; }
        public Dictionary<int, Player> Players { get; } = new Dictionary<int, Player>();
        public int MasterClientId { get; internal set; }

        internal void AddPlayer(Player player)
        {
            Players[player.ActorNumber] = player;
            player.m_Room = this;
            PlayerCount = Players.Count;
            // The first player added becomes master client here; in Photon the server assigns the
            // master client.
            if (MasterClientId == 0) MasterClientId = player.ActorNumber;
        }

        internal void RemoveAll()
        {
            foreach (Player p in Players.Values) p.m_Room = null;
            Players.Clear();
            PlayerCount = 0;
        }

        public override string ToString() => "Room: '" + Name + "' " + PlayerCount + "/" + MaxPlayers;
    }
}
