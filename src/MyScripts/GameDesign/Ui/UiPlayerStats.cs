/*
 * Groups the text labels and bar images of the player stats panel so they can be assigned in the
 * inspector as one serializable field. The class has no logic of its own, and other code writes to
 * these references.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace MyScripts.GameDesign.Ui
{
    [System.Serializable]
    public class UiPlayerStats
    {
        [SerializeField]
        public TextMeshProUGUI playerName;
        [SerializeField]
        public TextMeshProUGUI playerTitle;
        [SerializeField]
        public TextMeshProUGUI coins;
        [SerializeField]
        public TextMeshProUGUI level;
        [SerializeField]
        public TextMeshProUGUI xpPoints;
        [SerializeField]
        public TextMeshProUGUI health;
        [SerializeField]
        public TextMeshProUGUI stamina;
        [SerializeField]
        public TextMeshProUGUI poisoned;
        [SerializeField]
        public TextMeshProUGUI hungry;
        [SerializeField]
        public TextMeshProUGUI thirsty;
        [SerializeField]
        public TextMeshProUGUI tired;
        [SerializeField]
        public TextMeshProUGUI wellFed;
        [SerializeField]
        public TextMeshProUGUI wellRested;
        /// <summary>
        /// Array forms for code that fills the stat labels and fill bars by index.
        /// </summary>
        [SerializeField]
        public TextMeshProUGUI[] statsList;
        [SerializeField]
        public Image[] _statsBars;
    }
}
