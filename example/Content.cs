// The few data assets the jobs read, made of the game's own data classes as their asset files would hold them.
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static class Content
    {
        private static ItemData[] s_Items;

        /// <summary>The item database, in id order.</summary>
        public static ItemData[] Items()
        {
            if (s_Items != null && s_Items[0]) return s_Items;
            s_Items = new[]
            {
                Item(0, "coins", ItemType.Goods, 1, true),
                Item(1, "apple", ItemType.Food, 5, true),
                Item(2, "bottleWithWater", ItemType.Drink, 8, true),
                Item(3, "axe", ItemType.Tool, 40, false)
            };
            return s_Items;
        }

        private static ItemData Item(int id, string nameId, ItemType type, float worth, bool stackable)
        {
            var item = ScriptableObject.CreateInstance<ItemData>();
            item.name = nameId;
            Wire.Set(item, "itemDataId", id);
            Wire.Set(item, "localizationNameId", nameId);
            Wire.Set(item, "itemType", type);
            Wire.Set(item, "worthValue", worth);
            Wire.Set(item, "isStackable", stackable);
            Wire.Set(item, "prefab", Host.Prefab(() => new GameObject(nameId)));
            return item;
        }
    }
}
