using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Holds the prefabs of every prop the player can own; a prop's prefab id is its index here.
    /// </summary>
    public class PropsManager : MonoBehaviour
    {
        #region Props Prefabs
        [Header("======== PROPS PREFABS")]
        [Tooltip("All prop prefabs, the order is the prefab id saved for each prop.")]
        [SerializeField] private GameObject[] _listOfPropsPrefabs;

        public GameObject[] GetListOfPropsPrefabs => _listOfPropsPrefabs;
        #endregion
    }
}
