using MyScripts.GameDesign.Characters;
using UnityEngine;

namespace MyScripts.GameDesign.Airship
{
    /// <summary>
    /// The airship trade: knows the pilot NPC who runs it (he registers himself when spawned).
    /// </summary>
    public class AirshipTradeManager : MonoBehaviour
    {
        #region Static Inicialization
        public static AirshipTradeManager Instance { get; private set; }
        #endregion

        [Header("======== AIRSHIP")]
        [Tooltip("The pilot NPC, set when he is spawned.")]
        [SerializeField] private NpcController _pilotNpc;

        private void Awake()
        {
            Instance = this;
        }

        public void SetPilotNpc(NpcController pilot) => _pilotNpc = pilot;
    }
}
