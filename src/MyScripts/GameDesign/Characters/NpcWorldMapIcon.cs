/*
 * Switches an NPC's icon between its mini-map and world-map versions whenever GameManager reports
 * that the world map has been opened or closed.
 */
using UnityEngine;
using MyScripts.GameDesign.GameLogic;

namespace MyScripts.GameDesign.Characters
{
    public class NpcWorldMapIcon : MonoBehaviour
    {
        [SerializeField] GameObject _miniMap;
        [SerializeField] GameObject _worldMap;

        #region SETUP //|

        private void OnEnable()
        {
            GameManager.OnWorldMapActive += Check;
            // Shows the mini-map icon as soon as the object is enabled.
            Check(false);
        }
        private void OnDisable()
        {
            GameManager.OnWorldMapActive -= Check;
        }

        #endregion //|

        void Check(bool worldMapActive)
        {
            // If either map object is missing, neither is changed.
            if (_miniMap == null || _worldMap == null)
            {
                Debug.LogError("ERROR NpcWorldMapIcon: no world or mini map");
                return;
            }

            _miniMap.SetActive(!worldMapActive);
            _worldMap.SetActive(worldMapActive);
        }
    }
}
