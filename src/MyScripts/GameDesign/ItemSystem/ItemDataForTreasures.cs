using System;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// A treasure that quests can spawn in the world.
    /// </summary>
    [Serializable]
    public class ItemDataForTreasures
    {
    }
}
