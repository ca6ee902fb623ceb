// The people's content: gifts, the wedding ring (at the id the wedding takes it by) and the ids below it kept free.
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The wedding ring's id, as GameManager.Wedding_ConfirmDate takes it.</summary>
        public const int WeddingRingId = 387;

        /// <summary>The gifts (flowers are the trader's favourite) and the ring; the ids between them are unused items, so each id is its index.</summary>
        private static ItemData[] PeopleItems(int firstId)
        {
            // Held in the hands like any item with a graphic there, so giving one away empties the hands.
            ItemData Gift(ItemData item, GiftPackageType type) => Wire.Set(Wire.Set(item, "giftPackageType", type), "characterGraphicId", 0);
            var items = new List<ItemData>
            {
                Gift(Item(firstId, "giftFlowers", ItemType.Special, 10, true), GiftPackageType.gift_flowers),
                Gift(Item(firstId + 1, "giftCandy", ItemType.Special, 10, true), GiftPackageType.gift_candy)
            };
            while (firstId + items.Count < WeddingRingId)
            {
                var unused = ScriptableObject.CreateInstance<ItemData>();
                items.Add(Wire.Set(unused, "itemDataId", firstId + items.Count));
            }
            items.Add(Wire.Set(Item(WeddingRingId, "weddingRing", ItemType.Special, 20, false), "isWeddingRing", true));
            return items.ToArray();
        }
    }
}
