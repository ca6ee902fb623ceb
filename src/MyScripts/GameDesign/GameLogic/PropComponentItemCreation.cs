using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A prop that makes an item by itself over time (beehive, water pump...); its canvas shows the progress.
    /// </summary>
    public class PropComponentItemCreation : PropComponentUiCanvas
    {
    }
}
