using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A sprinkler: its watering range is shown while the player looks at it.
    /// </summary>
    public class PropComponentSprinkler : PropComponentUiCanvas
    {
        #region Vfx
        /// <summary>
        /// Shows the range effect (the info canvas of this prop); it hides by itself a moment after the last call.
        /// </summary>
        public void VfxShowToggle()
        {
            UiCanvasToggle();
        }
        #endregion
    }
}
