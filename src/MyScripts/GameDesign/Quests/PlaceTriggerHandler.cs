using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>A place of a region: walking in, the player discovers it and sees its name.</summary>
    public sealed class PlaceTriggerHandler : MonoBehaviour
    {
        [SerializeField] private string _poiId;
        [SerializeField] private bool _isCave;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player")) GameManager.Instance.Game_ShowPoiMessage(_poiId, _isCave);
        }
    }
}
