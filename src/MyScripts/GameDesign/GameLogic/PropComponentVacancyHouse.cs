using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A vacancy house rented to tourists; its canvas shows the rent state.
    /// </summary>
    public class PropComponentVacancyHouse : PropComponentUiCanvas
    {
        #region Info
        public void UiShowToggle()
        {
            UiCanvasToggle();
        }
        #endregion
    }
}
