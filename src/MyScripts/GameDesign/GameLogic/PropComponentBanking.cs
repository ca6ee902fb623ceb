/*
 * A bank ATM prop: SetUsing keeps a using flag, shows the screen while in use and plays its sound
 * each time use starts.
 */
using MyScripts.GameCore;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A bank ATM: its screen is on while the player uses it.
    /// </summary>
    public class PropComponentBanking : JokerBehaviour
    {
        #region Attributes
        [Header("======== ATM")]
        [Tooltip("Screen shown while in use.")]
        [SerializeField] private GameObject _screenOn;
        [SerializeField] private AudioSource _audioUse;
        [SerializeField, ReadOnly] private bool _isUsing;
        #endregion

        #region Using
        public void SetUsing(bool isUsing)
        {
            _isUsing = isUsing;
            if (_screenOn != null) _screenOn.SetActive(isUsing);
            // The sound plays only when turning on; turning off hides the screen but plays
            // nothing.
            if (isUsing && _audioUse != null) _audioUse.Play();
        }
        #endregion
    }
}
