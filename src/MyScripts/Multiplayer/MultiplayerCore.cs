using MyScripts.GameCore;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace MyScripts.Multiplayer
{
    /// <summary>
    /// The connection side of multiplayer: keeps the CoreManager's master client flag in step with the room and
    /// takes the player back to the main menu when the connection ends (asked by the player or lost).
    /// </summary>
    public class MultiplayerCore : MonoBehaviourPunCallbacks
    {
        #region Setup
        [Header("======== SETUP")]
        [Tooltip("Scene to go back to once the player leaves an online match.")]
        [SerializeField] private string _sceneMainMenu = "MainMenu";
        #endregion

        #region In-Game Calls
        /// <summary> Leaves the match: disconnects, and the disconnection takes the player to the main menu. </summary>
        public void InGameCall_Disconnect()
        {
            if (PhotonNetwork.IsConnected)
            {
                PhotonNetwork.Disconnect();
                return;
            }

            BackToMainMenu();
        }

        private void BackToMainMenu()
        {
            CoreManager.Instance.SetAsMasterClient = false;
            SceneManager.LoadScene(_sceneMainMenu);
        }
        #endregion

        #region PUN Callbacks
        public override void OnJoinedRoom()
        {
            CoreManager.Instance.SetAsMasterClient = PhotonNetwork.IsMasterClient;
        }

        public override void OnMasterClientSwitched(Player newMasterClient)
        {
            CoreManager.Instance.SetAsMasterClient = PhotonNetwork.IsMasterClient;
        }

        public override void OnDisconnected(DisconnectCause cause)
        {
            Debug.Log("Online: disconnected (" + cause + ").");
            if (SceneManager.GetActiveScene().name == _sceneMainMenu) return;

            BackToMainMenu();
        }
        #endregion
    }
}
