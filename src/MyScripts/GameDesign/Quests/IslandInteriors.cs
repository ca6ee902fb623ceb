using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>Hands a loaded island's interiors to the game manager, which waits for them.</summary>
    public sealed class IslandInteriors : MonoBehaviour
    {
        [SerializeField] private GameObject[] _interiors;

        private void Start()
        {
            GameManager.Instance.Game_PreLoadInteriors(_interiors);
        }
    }
}
