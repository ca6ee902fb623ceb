/*
 * Holds one enemy creature's tuning as a Unity asset: its id, prefab, drop tables, poison flag,
 * health, combat XP, attack ranges and timings, damage range and coin range. Every value is a
 * serialized field set in the Inspector and exposed through a read-only getter, so other code
 * reads it but never changes it. Only a few getters compute anything: the damage roll, the
 * localization key and the pirate check, the last two derived from the id.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.ItemSystem;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    public class CreatureEnemyData : ScriptableObject
    {
        /// <summary>
        /// The id drives both the localization key and the pirate check below, so changing it
        /// changes the creature's displayed name and pirate status together.
        /// </summary>
        [Header("======== SETUP")] [SerializeField] private CreatureEnemyId creatureId;
        [SerializeField] private GameObject creaturePrefab;
        [Tooltip("Items to drop when this creature is killed. The quantity is the max random quantity.")]
        [SerializeField] private ItemDataQuantity[] itemsToDropOnDeath;
        [Tooltip("Items to drop when this creature is killed, but random, it will pick ONE. Quantity is random.")]
        [SerializeField] private ItemDataQuantity[] _itemsRndToDropOnDeath;
        [Tooltip("Includes poison damage to player?")]
        [SerializeField] private bool _attackHasPoison;
        
        [Header("======== ENEMY DATA")]
        [Tooltip("Maximum health (it can be above 100.")]
        [SerializeField] private float healthMax = 100f;
        [Tooltip("XP to give to player for the Combat skill.")]
        [SerializeField] private int xpOnDeath = 10;

        [Header("======== ATTACK DATA")] 
        [Tooltip("Radius to start attacking an enemy.")]
        [SerializeField] private float attachSearchRadius = 9f;
        [Tooltip("Minimum distance to be from the target, to start attacking.")]
        [SerializeField] private float attackMinDistance = 1.2f;
        [Tooltip("Minimum timer to wait before the next attack.")]
        [SerializeField] private float timeBetweenAttacks = 2f;
        [Tooltip("The distance that, if the player is in, it will hit.")]
        [SerializeField] private float attackHitDistance = 1f;
        [Tooltip("The radius where the player needs to be in to consider a hit.")]
        [SerializeField] private float attackRadius = 1f;
        [Tooltip("Damage this creature can deliver.")]
        [SerializeField] private float attackDamageMin = 5f;
        [Tooltip("Damage this creature can deliver.")]
        [SerializeField] private float attackDamageMax = 10f;
        [Tooltip("How far should the player be to give up.")]
        [SerializeField] private float giveUpDistance = 12f;
        [Tooltip("Timer to give poison damage.")]
        [SerializeField] private float _poisonTimer = 5f;
        [Header("======== BAG OF COINS ONLY")]
        [Tooltip("In case the creature drops a Bag of Coins item type, the amount will be from here.")] 
        [SerializeField] private int _minCoinsToGive;   
        [Tooltip("In case the creature drops a Bag of Coins item type, the amount will be from here.")] 
        [SerializeField] private int _maxCoinsToGive;   
        
        public CreatureEnemyId GetCreatureId => creatureId;
        /// <summary>
        /// Builds the key from the enum's numeric value, not its name: an id whose underlying value
        /// is 7 yields "creature_7", so renumbering CreatureEnemyId changes which text each
        /// creature gets.
        /// </summary>
        public string GetLocalizationName => "creature_" + ((int) creatureId);
        public GameObject GetCreaturePrefab => creaturePrefab;
        /// <summary>
        /// True only for the six regular pirate ids and the three pirate boss ids listed here; any
        /// other id, including a newly added pirate one, counts as not a pirate until it is added
        /// to this pattern.
        /// </summary>
        public bool IsPirate => creatureId is CreatureEnemyId.Pirate_A or CreatureEnemyId.Pirate_B or CreatureEnemyId.Pirate_C or CreatureEnemyId.Pirate_D or CreatureEnemyId.Pirate_E or CreatureEnemyId.Pirate_F or CreatureEnemyId.PirateBoss_A or CreatureEnemyId.PirateBoss_B or CreatureEnemyId.PirateBoss_C;
        public float GetHealthMax => healthMax;
        public int GetXpOnDeath => xpOnDeath;
        public ItemDataQuantity[] GetItemsToDropOnDeath => itemsToDropOnDeath;
        public ItemDataQuantity[] GetItemsRndToDropOnDeath => _itemsRndToDropOnDeath;
        public float GetAttachSearchRadius => attachSearchRadius;
        public float GetAttackMinDistance => attackMinDistance;
        public float GetTimeBetweenAttacks => timeBetweenAttacks;
        public float GetAttackHitDistance => attackHitDistance;
        public float GetAttackRadius => attackRadius;
        /// <summary>
        /// Rolls a fresh value on every read with Unity's float Random.Range, which can return
        /// either bound; with the defaults 5 and 10 each read gives anything from 5 to 10, so a
        /// caller that needs the same number twice must store it.
        /// </summary>
        public float GetAttackDamage => Random.Range(attackDamageMin, attackDamageMax);
        public float GetGiveUpDistance => giveUpDistance;
        public bool GetAttackHasPoison => _attackHasPoison;
        public float GetPoisonTimer => _poisonTimer;
        /// <summary>
        /// The coin range is handed out only as two raw bounds; no roll happens here, unlike the
        /// damage range.
        /// </summary>
        public int GetMinCoinsToGive => _minCoinsToGive;
        public int GetMaxCoinsToGive => _maxCoinsToGive;
    }
}
