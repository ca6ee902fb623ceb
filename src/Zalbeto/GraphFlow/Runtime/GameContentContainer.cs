/*
 * Holds story-mode state as an asset: the player name, an inventory of label and amount pairs,
 * story flags and a sprite table indexed by faceset and emotion. On enable it pushes the name into
 * its LocalizationContainer and subscribes to GraphFlowContainer's static basic event, so "reward"
 * events merge items into the inventory until the asset is disabled. The inventory can also be
 * rebuilt from saved player data through GameManager and ItemManager. ForceLoadAllSprite fills the
 * sprite table from Resources, and GetSprite reads it using integer enum values.
 */
using System.Collections.Generic;
using System.Linq;
using Zalbeto.GraphFlow.DataContainers;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace Zalbeto.GraphFlow.Runtime
{
    [CreateAssetMenu(fileName = "New GameContent", menuName = "NEW STORY MODE/GameContent")]
    public class GameContentContainer : ScriptableObject
    {
        /// <summary>
        /// Must be assigned before the asset is enabled, because OnEnable and the PlayerName setter
        /// write into it directly.
        /// </summary>
        public LocalizationContainer localizationUtility;
        /// <summary>
        /// Default name that is pushed into the localization asset on enable; change it through
        /// PlayerName so that both copies stay equal.
        /// </summary>
        internal string playerName = "Test";
        /// <summary>
        /// Labels act as keys: AddItem merges entries with matching labels, and GetItemAmount reads
        /// the first entry with the exact label.
        /// </summary>
        [Tooltip("Should be the PLAYER inventory.")]
        public List<ItemData> itemList = new List<ItemData>();
        public NPCTypes married;
        public List<AvatarClass> avatarList = new List<AvatarClass>();
        public EquippedTypes equipped;
        public SpecialDayTypes specialDay;
        public DayTimeTypes dayTime;
        public bool birthday;
        /// <summary>
        /// The setter mirrors the name into localizationUtility, so later FormatText calls replace
        /// "&lt;player_name&gt;" with the new name.
        /// </summary>
        public string PlayerName
        {
            get
            {
                return playerName;
            }
            set
            {
                playerName = value;
                localizationUtility.playerName = value;
            }
        }

        /// <summary>
        /// The static event subscription is paired with the unsubscribe in OnDisable. Without that
        /// pairing the static delegate would keep calling this asset after it is disabled, and
        /// re-enabling it would add a second handler that doubles each reward.
        /// </summary>
        void OnEnable()
        {
            localizationUtility.playerName = playerName;
            GraphFlowContainer.CallBasicEvent += OnBasicEvent;
        }

        private void OnDisable()
        {
            GraphFlowContainer.CallBasicEvent -= OnBasicEvent;
        }

        /// <summary>
        /// Only the "reward" key is handled, and its value must be a NodeRewardData or the cast
        /// throws. Example: a reward of 3 "Wood" when itemList already holds Wood 2 leaves a single
        /// Wood entry of 5.
        /// </summary>
        private void OnBasicEvent(string key, object value)
        {
            if (key == "reward")
            {
                NodeRewardData data = (NodeRewardData)value;
                AddItem(new ItemData() { label = data.itemName, amount = data.amount });
            }
        }

        /// <summary>
        /// Reads the saved inventory straight from the GameManager singleton, so that instance and
        /// its saved player data must exist.
        /// </summary>
        public List<ItemSaveData> GetPlayerItems()
        {
            return GameManager.Instance.GetSavedDataPlayer.GetCharacterData.GetItemsInventory;
        }

        /// <summary>
        /// Clears itemList, then adds one entry per saved stack, labelled with the item
        /// definition's localization name id from ItemManager. Stacks are appended without merging,
        /// so two saved stacks of one item become two rows.
        /// </summary>
        public void ConvertPlayerInventoryToGameContent()
        {
            itemList.Clear();
            foreach (var item in GetPlayerItems())
            {
                ItemData data = new ItemData();
                MyScripts.GameDesign.ItemSystem.ItemData playerItem = ItemManager.Instance.GetItemDataById(item.GetItemDataId);
                data.label = playerItem.GetLocalizationNameId;
                data.amount = item.GetQuantity;
                itemList.Add(data);
            }
        }

        /// <summary>
        /// Matches labels exactly and case-sensitively; a label that is not in the list yields 0
        /// rather than an error.
        /// </summary>
        public int GetItemAmount(string itemName)
        {
            ItemData data = itemList.Find(x => x.label == itemName);
            if (data == null)
            {
                return 0;
            }

            return data.amount;
        }

        /// <summary>
        /// Merges by label. A new label stores the passed object itself, so later rewards for that
        /// label add into that same instance.
        /// </summary>
        private void AddItem(ItemData item)
        {
            ItemData testData = itemList.Where(i => i.label == item.label).FirstOrDefault();
            if (testData == null)
            {
                itemList.Add(item);
            }
            else
            {
                testData.amount += item.amount;
            }
        }

        /// <summary>
        /// Restores the story flags to their defaults, with Morning for day time; inventory,
        /// avatars and player name stay as they are.
        /// </summary>
        internal void Reset()
        {
            married = NPCTypes.None;
            equipped = EquippedTypes.None;
            specialDay = SpecialDayTypes.None;
            dayTime = DayTimeTypes.Morning;
            birthday = false;
        }

        private void OnValidate()
        {
        }

        /// <summary>
        /// Rebuilds avatarList with one entry for every faceset and emotion pair, 20 × 5 = 100
        /// entries, each holding the matching sprite or null.
        /// </summary>
        private void ForceLoadAllSprite()
        {
            // Loads every sprite under the Resources "Pictures" folder on each call and returns
            // the first whose name equals the key, or null.
            Sprite GetFromPath(string label)
            {
                return Resources.LoadAll<Sprite>("Pictures").FirstOrDefault(x => x.name == label);
            }

            // Maps a faceset to its sprite-name prefix; None, Hero and any unlisted value give "",
            // so their keys start with "_".
            string ConvertNames(FacesetTypes face)
            {
                string label = "";
                switch (face)
                {
                    case FacesetTypes.None:
                        label = "";
                        break;
                    case FacesetTypes.Hero:
                        label = "";
                        break;
                    case FacesetTypes.John:
                        label = "Beggar";
                        break;
                    case FacesetTypes.Elisa:
                        label = "Artist";
                        break;
                    case FacesetTypes.Bubba:
                        label = "Fisherman";
                        break;
                    case FacesetTypes.Hermi:
                        label = "Witch";
                        break;
                    case FacesetTypes.Gump:
                        label = "PubOwner";
                        break;
                    case FacesetTypes.Jordan:
                        label = "Trader";
                        break;
                    case FacesetTypes.Elizabeth:
                        label = "Doctor";
                        break;
                    case FacesetTypes.Samwell:
                        label = "Professor";
                        break;
                    case FacesetTypes.Alina:
                        label = "Student_Female";
                        break;
                    case FacesetTypes.Tala:
                        label = "Elder";
                        break;
                    case FacesetTypes.Jack:
                        label = "Captain";
                        break;
                    case FacesetTypes.Diana:
                        label = "Guard";
                        break;
                    case FacesetTypes.Ivy:
                        label = "Herbalist";
                        break;
                    case FacesetTypes.Chaves:
                        label = "Student_Male";
                        break;
                    case FacesetTypes.Tony:
                        label = "Mechanic";
                        break;
                    case FacesetTypes.Pilot:
                        label = "Pilot";
                        break;
                    case FacesetTypes.Lighthouse:
                        label = "Lighthouse";
                        break;
                    case FacesetTypes.Pirate:
                        label = "Pirate";
                        break;
                    default:
                        break;
                }

                return label;
            }

            // The names are parsed back to enum values below, which lets the loops cover every
            // declared member despite the gaps in FacesetTypes numbering.
            string[] facesetNames = System.Enum.GetNames(typeof(FacesetTypes));
            string[] emotionNames = System.Enum.GetNames(typeof(EmotionTypes));

            avatarList.Clear();
            for (int i = 0; i < facesetNames.Length; i++)
            {
                for (int j = 0; j < emotionNames.Length; j++)
                {
                    AvatarClass aux = new AvatarClass();
                    aux.faceset = (FacesetTypes)System.Enum.Parse(typeof(FacesetTypes), facesetNames[i]);
                    aux.emotion = (EmotionTypes)System.Enum.Parse(typeof(EmotionTypes), emotionNames[j]);
                    // The key is the lowercase prefix, an underscore and the lowercase emotion:
                    // Elisa with Happy gives "artist_happy".
                    string findKey = ConvertNames(aux.faceset).ToLower() + "_" + aux.emotion.ToString().ToLower();
                    aux.picture = GetFromPath(findKey);
                    aux.name = $"{aux.faceset} : [{findKey}]";
                    avatarList.Add(aux);
                }
            }
        }

        /// <summary>
        /// Matches on underlying integers: Elisa is 101 and Happy is 2, so GetSprite(101, 2)
        /// returns that entry's picture. With no matching entry, such as before avatarList is
        /// filled, it returns null.
        /// </summary>
        public Sprite GetSprite(int faceset, int emotion)
        {
            AvatarClass aux = avatarList.FirstOrDefault(x => (int)x.faceset == faceset && (int)x.emotion == emotion);
            if (aux == null)
            {
                return null;
            }

            return aux.picture;
        }

        public enum EmotionTypes
        {
            None,
            Idle,
            Happy,
            Sad,
            Angry,
        }

        /// <summary>
        /// Values are fixed: None is 0, Hero is 10, then John is 100 rising by one to Pirate at
        /// 117. Serialized fields store these numbers, so renumbering changes saved assets.
        /// </summary>
        public enum FacesetTypes
        {
            None,
            Hero = 10,
            John = 100,
            Elisa,
            Bubba,
            Hermi,
            Gump,
            Jordan,
            Elizabeth,
            Samwell,
            Alina,
            Tala,
            Jack,
            Diana,
            Ivy,
            Chaves,
            Tony,
            Pilot,
            Lighthouse,
            Pirate,
        }

        [System.Serializable]
        public class AvatarClass
        {
            [HideInInspector]
            public string name;
            public FacesetTypes faceset;
            public EmotionTypes emotion;
            public Sprite picture;
        }

        [System.Serializable]
        public class ItemData
        {
            public int amount = 0;
            public string label = "";
        }

        /// <summary>
        /// Same names and numbers as FacesetTypes from John at 100 to Pirate at 117, without Hero.
        /// </summary>
        public enum NPCTypes
        {
            None,
            John = 100,
            Elisa,
            Bubba,
            Hermi,
            Gump,
            Jordan,
            Elizabeth,
            Samwell,
            Alina,
            Tala,
            Jack,
            Diana,
            Ivy,
            Chaves,
            Tony,
            Pilot,
            Lighthouse,
            Pirate,
        }

        public enum SpecialDayTypes
        {
            None,
            Halloween,
            OceanDay,
            TownAnniversary,
            TownFestival,
            Wedding,
        }

        public enum EquippedTypes
        {
            None,
            Candy,
            Toy,
            Clothes,
            Flowers,
        }

        public enum DayTimeTypes
        {
            Morning,
            Afternoon,
            Evening,
        }
    }
}
