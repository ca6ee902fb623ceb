/*
 * Shows a debug text window of Photon connection figures: client state, room, players, master
 * flag, send rates and server time. Toggling it rebuilds the text at once, and while it is visible
 * the text is rebuilt every frame.
 */
using System.Linq;
using Photon.Pun;
using TMPro;
using UnityEngine;

namespace MyScripts.Multiplayer
{
    /// <summary> Debug window with the connection's figures, refreshed every frame while it is shown. </summary>
    public class MultiplayerStats : MonoBehaviour
    {
        #region UI
        [Header("======== UI")]
        [SerializeField] private GameObject _uiStatsWindow;
        [SerializeField] private TextMeshProUGUI _uiStatsText;
        #endregion

        #region Stats
        public void ToggleStats()
        {
            _uiStatsWindow.SetActive(!_uiStatsWindow.activeSelf);
            // Refreshes the text immediately, so it is current on the frame the window appears.
            UpdateStats();
        }

        private void Update()
        {
            if (_uiStatsWindow.activeSelf)
            {
                UpdateStats();
            }
        }

        private void UpdateStats()
        {
            // Out of a room the Room line shows "-", so CurrentRoom is never read while it is
            // null. The player list is then empty, so the Players line is blank. Server time shows
            // two decimals, so 12.3456 becomes "12.35".
            _uiStatsText.text = "State: " + PhotonNetwork.NetworkClientState +
                                "\nRoom: " + (PhotonNetwork.InRoom ? PhotonNetwork.CurrentRoom.ToString() : "-") +
                                "\nPlayers: " + string.Join(", ", PhotonNetwork.PlayerList.Select(p => p.ToString())) +
                                "\nMaster client: " + PhotonNetwork.IsMasterClient +
                                "\nSend rate: " + PhotonNetwork.SendRate + " / serialization rate: " + PhotonNetwork.SerializationRate +
                                "\nServer time: " + PhotonNetwork.Time.ToString("0.00");
        }
        #endregion
    }
}
