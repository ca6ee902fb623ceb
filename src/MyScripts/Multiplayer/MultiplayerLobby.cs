using System.Collections;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.Utilities;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MyScripts.Multiplayer
{
    /// <summary>
    /// Brings the player from the main menu into a match: connects, then hosts (creates the room for a new game or a
    /// saved world) or joins an open room with a saved player; the master client loads the campaign scene at once
    /// and players who join later follow it. If the server can't be reached or no room is open to join, the player
    /// is told so and taken back to the main menu.
    /// </summary>
    public class MultiplayerLobby : MonoBehaviourPunCallbacks
    {
        #region Setup
        [Header("======== SETUP")]
        [Tooltip("Players a room holds at most.")]
        [SerializeField] private int _maxPlayers = 2;
        [Tooltip("Seconds to wait for the server before giving up.")]
        [SerializeField] private float _connectionTimeout = 15f;
        [Tooltip("Seconds the connection error stays on screen before going back to the main menu.")]
        [SerializeField] private float _errorMessageTime = 3f;
        [Tooltip("Scene the master client loads for everyone.")]
        [SerializeField] private string _sceneCampaign = "Map-Global";
        [Tooltip("Scene to go back to when the connection fails.")]
        [SerializeField] private string _sceneMainMenu = "MainMenu";
        #endregion

        #region UI
        [Header("======== UI")]
        [SerializeField] private GameObject _uiLobbyWindow;
        [SerializeField] private TextMeshProUGUI _uiLobbyStatus;
        #endregion

        #region In-Game
        [Header("======== IN-GAME")]
        [SerializeField, ReadOnly] private bool _connectionFailed;
        #endregion

        #region Lobby
        public IEnumerator PrepareLobby(bool isNewGame, string playerName)
        {
            Debug.Log("Online: preparing the lobby for " + (isNewGame ? "a new" : "a saved") + " game, player " + playerName);
            _connectionFailed = false;
            _uiLobbyWindow.SetActive(true);
            SetStatus("Connecting...");

            PhotonNetwork.NickName = playerName;
            PhotonNetwork.GameVersion = CoreManager.Instance.GameVersionTxt;
            PhotonNetwork.AutomaticallySyncScene = true;
            if (!PhotonNetwork.IsConnected)
            {
                PhotonNetwork.ConnectUsingSettings();
            }

            float waited = 0f;
            while (!PhotonNetwork.IsConnectedAndReady && !_connectionFailed && waited < _connectionTimeout)
            {
                waited += Time.unscaledDeltaTime;
                yield return null;
            }

            if (!PhotonNetwork.IsConnectedAndReady)
            {
                yield return StartCoroutine(BackToMainMenu("Could not connect to the server."));
                yield break;
            }

            SetStatus("Looking for a match...");
            // Only a host has the world: a new game or a saved world is hosted, a saved player alone joins.
            if (isNewGame || !string.IsNullOrEmpty(PlayerManager.Instance.GetSavedDataWorld.GetWorldDataName))
            {
                PhotonNetwork.CreateRoom(null, new RoomOptions { MaxPlayers = _maxPlayers });
            }
            else
            {
                PhotonNetwork.JoinRandomRoom();
            }
        }

        private IEnumerator BackToMainMenu(string msg)
        {
            SetStatus(msg);
            PhotonNetwork.Disconnect();
            yield return new WaitForSecondsRealtime(_errorMessageTime);
            _uiLobbyWindow.SetActive(false);
            SceneManager.LoadScene(_sceneMainMenu);
        }

        private void SetStatus(string msg)
        {
            _uiLobbyStatus.text = msg;
        }

        private void TryStartMatch()
        {
            if (!PhotonNetwork.IsMasterClient) return;

            PhotonNetwork.LoadLevel(_sceneCampaign);
        }
        #endregion

        #region PUN Callbacks
        public override void OnDisconnected(DisconnectCause cause)
        {
            _connectionFailed = true;
        }

        public override void OnJoinedRoom()
        {
            SetStatus("Waiting for the other players...");
            TryStartMatch();
        }

        public override void OnJoinRandomFailed(short returnCode, string message)
        {
            StartCoroutine(BackToMainMenu(message));
        }
        #endregion
    }
}
