using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A decoration prop: gives a bonus to the shops near it, and tourists can sit on it when it is a chair.
    /// </summary>
    public class PropComponentDecoration : JokerBehaviour
    {
        #region Attributes
        [Header("======== DECORATION")]
        [Tooltip("Tourists can sit on it.")]
        [SerializeField] private bool _isChair;
        [Tooltip("Bonus given to the shops near it.")]
        [SerializeField] private float _decorationBonus = 0.05f;

        public bool GetIsChair => _isChair;
        public float GetDecorationBonus => _decorationBonus;
        #endregion
    }
}
