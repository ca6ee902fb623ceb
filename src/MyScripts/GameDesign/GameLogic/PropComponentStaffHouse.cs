using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A staff house: the staff hired live in it; its canvas shows who lives there.
    /// </summary>
    public class PropComponentStaffHouse : PropComponentUiCanvas
    {
        #region Info
        public void UiShowToggle()
        {
            UiCanvasToggle();
        }
        #endregion
    }
}
