/*
 * Holds the fixed design data for one NPC as a ScriptableObject asset: identity, sprites,
 * favourite food and gift, birthday event, spawn prefab, trade stock, routes and chat entries.
 * NpcManager keeps these assets in a list indexed by CharacterIds and reads them for spawning,
 * avatars, birthday and gift checks. Apart from SetPicture, everything is read-only at run time
 * through getters. GetTextBasedOnInteraction is the one lookup with logic: it returns the chat
 * entry tied to a given interaction result.
 */
using UnityEngine;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameCore;
using System.Linq;
using MyScripts.GameDesign.Vehicles;
using MyScripts.GameDesign.GameEvents;

namespace MyScripts.GameDesign.Characters
{
    /// <summary>
    /// Npc logic, including data, actions and inventory.  
    /// </summary>
    [System.Serializable]
    public class NpcLogicData : ScriptableObject
        {
            #region SETUP //|

            /// <summary>
            /// npcId must equal this asset's slot in NpcManager's npcList, because that class finds
            /// assets both by casting CharacterIds to an index and by comparing this field.
            /// </summary>
            [Header("======== DATA")]
            [Tooltip("Npc ID.")]
            [SerializeField] private CharacterIds npcId;
            [Tooltip("Picture to be used in-game, for buying, selling, visualization.")]
            [SerializeField] private Sprite picture;
            /// <summary>
            /// NpcManager.GetNpcAvatarByFaceId indexes this array with (int)FaceTextureOrder, so it
            /// needs an entry for every face value that can be asked for, or the lookup throws
            /// IndexOutOfRangeException.
            /// </summary>
            [Tooltip("Avatars chat, should follow the name enum as FaceTextureOrder.")]
            [SerializeField] private Sprite[] chatAvatars;
            [Tooltip("Favorite food of this character.")]
            [SerializeField] private ItemData favoriteFood;
            [Tooltip("Npc prefab to spawn.")]
            [SerializeField] private GameObject npcPrefab;
            [Tooltip("Set here the name of the GameObject to search and to add later the NPC graphics as a child obj.")]
            [SerializeField] private string bedParentObject;
            [Tooltip("Set to true if this NPC cannot enter in a chat with another NPC.")]
            [SerializeField] bool cantChatWhileWorking;

            [Header("======== GIFTS")]
            [Tooltip("This NPC will enjoy this gift in his/her birthday.")]
            [SerializeField] GiftPackageType _favoriteGift;
            [Tooltip("The event that is reference to this NPC birthday.")]
            [SerializeField] GameEventData _birthdayEvent;

            [Header("======== TRADE")]
            [Tooltip("If this NPC can trade while working, it will show another chat window.")]
            [SerializeField] private bool canTradeAtWork;
            [Tooltip("Check this if instead of items, this NPC will sell vehicles.")]
            [SerializeField] bool tradeIsVehicles;
            [Tooltip("All vehicles available for this NPC to sell.")]
            [SerializeField] VehicleData[] vehiclesToSell;
            /// <summary>
            /// Each ItemListBySeason holds the trade list for one season, so different seasons can
            /// offer different stock.
            /// </summary>
            [Tooltip("All items that this NPC can trade by season (each season can have a different list).")]
            [SerializeField] private ItemListBySeason[] itemsToTradeBySeason;
            
            [Header("======== ROUTES and CHAT")]
            [Tooltip("Set all NORMAL daily routes for the NPC.")]
            [SerializeField] private NpcRoutesData[] routes;
            [Tooltip("Set all WORKING daily routes for the NPC. This one only need the name.")]
            [SerializeField] private string[] workingRoutes;
            [Tooltip("All possible chats from this NPC.")]
            [SerializeField] private NpcChatData[] chatDataList;

            #endregion //|

            #region SCRIPTS //|

            #region GET

            /// <summary>
            /// The array getters hand out the serialized arrays themselves, so any change a caller
            /// makes to their elements also changes this asset's data.
            /// </summary>
            public CharacterIds GetNpcId => npcId;
            public GameObject GetNpcPrefab => npcPrefab;
            public string GetBedParentObject => bedParentObject;
            public bool GetCantChatWhileWorking => cantChatWhileWorking;
            public GiftPackageType GetFavoriteGift => _favoriteGift;
            public GameEventData GetBirthdayEvent => _birthdayEvent;
            public bool GetCanTradeAtWork => canTradeAtWork;
            public bool GetTradeIsVehicles => tradeIsVehicles;
            public VehicleData[] GetVehiclesToSell => vehiclesToSell;
            public ItemListBySeason[] GetItemsToTradeBySeason => itemsToTradeBySeason;
            public NpcRoutesData[] GetRoutes => routes;
            public string[] GetWorkingRoutes => workingRoutes;
            public NpcChatData[] GetChatDataList => chatDataList;
            public Sprite GetPicture => picture;
            public Sprite [] GetChatAvatars => chatAvatars;
            public ItemData GetFavoriteFood => favoriteFood;
            #endregion

            #region SET

            /// <summary>
            /// Write-only property; the picture is read back through GetPicture.
            /// </summary>
            public Sprite SetPicture { set => picture = value; }

            /// <summary>
            /// Echange. Get chat text if the reference value is the same.
            /// </summary>
            public NpcChatData GetTextBasedOnInteraction(NpcInteractionResult interaction)
            {
                // Linear scan in array order, returning the first entry whose reference matches,
                // so if two entries share an interaction, the later one is never returned.
                for (int i = 0; i < chatDataList.Length; i++)
                {
                    if (chatDataList[i].GetInteractionReference == interaction)
                        return chatDataList[i];
                }

                // Returns null when nothing matches, so callers must check the result before using
                // it.
                Debug.LogError("ERROR: no chat data found - " + this);
                return null;
            }
            #endregion

            #endregion //|
        }
}
