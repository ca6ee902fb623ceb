using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Base of the prop components with a small info canvas shown while the player looks at the prop.
    /// </summary>
    public abstract class PropComponentUiCanvas : JokerBehaviour
    {
        #region Attributes
        [Header("======== INFO CANVAS")]
        [Tooltip("Canvas shown while the player looks at the prop.")]
        [SerializeField] protected GameObject _uiCanvas;
        [Tooltip("Seconds the canvas stays after the player stops looking.")]
        [SerializeField] private float _uiCanvasTime = 2f;

        protected InteractionHandler propScript;

        public InteractionHandler GetPropScript => propScript;
        #endregion

        #region Unity Functions
        protected virtual void Awake()
        {
            propScript = GetComponent<InteractionHandler>();
        }
        #endregion

        #region Info Canvas
        /// <summary>
        /// Shows the canvas; it closes by itself a moment after the last call.
        /// </summary>
        public void UiCanvasToggle()
        {
            CancelInvoke(nameof(UiCanvasClose));
            Invoke(nameof(UiCanvasClose), _uiCanvasTime);
            if (_uiCanvas != null)
            {
                _uiCanvas.SetActive(true);
            }
        }

        private void UiCanvasClose()
        {
            if (_uiCanvas != null)
            {
                _uiCanvas.SetActive(false);
            }
        }
        #endregion
    }
}
