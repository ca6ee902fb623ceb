// The staff's scene part: a work contract lying west of the house.
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Example
{
    public static partial class GameScenes
    {
        private static void LayWorkContract()
        {
            ItemData data = Content.ItemNamed("workContract");
            var item = Object.Instantiate(data.GetPrefab, new Vector3(2f, 0f, 20f), Quaternion.identity).GetComponent<PropComponentItem>();
            item.SetItemData(data);
            item.DropItem(1, Vector3.zero, false);
        }
    }
}
