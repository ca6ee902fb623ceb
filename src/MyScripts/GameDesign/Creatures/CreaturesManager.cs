/*
 * Holds two unrelated sets of data. One is the farm animal kinds, their housing capacities and
 * their daily progress; AnimalsDayPassed advances each saved animal, and the debug switches raise
 * the step to 100. The other is a pool of wild creatures. ActivateCreature finds the kind's data,
 * reuses an inactive instance of that kind or creates one, then gives it a new unique id and sets
 * it up. Disabled creatures stay in both lists for reuse, and the flat list also serves the
 * nearby-enemy check.
 */
using System;
using System.Collections.Generic;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// Holds the farm animal kinds and the barn/coop/pigsty capacities, and spawns the wild
    /// creatures (enemies) that the region handlers ask for, reusing the ones that were disabled.
    /// </summary>
    public class CreaturesManager : MonoBehaviour
    {
        #region Farm Animals
        [Header("======== FARM ANIMALS")]
        [Tooltip("All farm animal kinds, in the order of their ids.")]
        [SerializeField] private AnimalData[] _animalDataList;
        [Tooltip("How many animals fit in one coop.")]
        [SerializeField] private int _animalMaxSlotsCoop = 4;
        [Tooltip("How many animals fit in one barn.")]
        [SerializeField] private int _animalMaxSlotsBarn = 4;
        [Tooltip("How many animals fit in one pigsty.")]
        [SerializeField] private int _animalMaxSlotsPigsty = 4;
        /// <summary>
        /// At the default 50 a day, an animal reaches 100 after two days.
        /// </summary>
        [Tooltip("Milk and item progress an animal makes in a day (100 is ready).")]
        [SerializeField] private float _animalProgressPerDay = 50f;

        public AnimalData[] GetAnimalDataList => _animalDataList;
        public int GetAnimalMaxSlotsCoop => _animalMaxSlotsCoop;
        public int GetAnimalMaxSlotsBarn => _animalMaxSlotsBarn;
        public int GetAnimalMaxSlotsPigsty => _animalMaxSlotsPigsty;

        /// <summary>
        /// A day passed: each animal's milk and item progress grows, at once to ready with the debug switches.
        /// </summary>
        public void AnimalsDayPassed(List<AnimalSaveData> animals)
        {
            // The list and each of its entries must be non-null.
            foreach (AnimalSaveData animal in animals)
            {
                // The first amount follows the milk switch and the second the item switch. With a
                // switch on, that amount is 100, which makes it ready in a single day.
                animal.AddProgress(_debugMilkFast ? 100f : _animalProgressPerDay, _debugFastItemGrow ? 100f : _animalProgressPerDay);
            }
        }
        #endregion

        #region Creatures
        [Header("======== CREATURES")]
        [Tooltip("Data of every wild creature kind.")]
        [SerializeField] private CreatureEnemyData[] _creatureEnemyDataList;
        [Tooltip("Parent of the spawned creatures.")]
        [SerializeField] private Transform _creaturesParent;
        [Tooltip("Distance from the player within which an active creature counts as nearby.")]
        [SerializeField] private float _enemiesNearbyDistance = 15f;

        /// <summary>
        /// Every creature instance ever created, active or not, so the nearby check can scan all
        /// kinds.
        /// </summary>
        private readonly List<CreatureController> _creaturesSpawned = new List<CreatureController>();
        private readonly Dictionary<CreatureEnemyId, List<CreatureController>> _creaturesByKind = new Dictionary<CreatureEnemyId, List<CreatureController>>();
        /// <summary>
        /// Grows on every activation, including reuse, so a reused instance never keeps its old id.
        /// </summary>
        private int _nextCreatureUniqueId;

        /// <summary>
        /// Activates a creature of that kind at the position for the region: a disabled creature of
        /// the same kind is reused, else a new one is created. Null if the kind is unknown.
        /// </summary>
        public CreatureController ActivateCreature(Vector3 position, CreatureEnemyId creatureId, CreatureRegionHandler region, CreatureLevel level)
        {
            // Takes the first matching entry, so a duplicate id later in the list is never used.
            CreatureEnemyData data = Array.Find(_creatureEnemyDataList, x => x != null && x.GetCreatureId == creatureId);
            if (data == null || data.GetCreaturePrefab == null)
            {
                Debug.LogWarning("CreaturesManager: no creature data for " + creatureId);
                return null;
            }

            if (!_creaturesByKind.TryGetValue(creatureId, out List<CreatureController> sameKind))
            {
                sameKind = new List<CreatureController>();
                _creaturesByKind[creatureId] = sameKind;
            }
            // Destroyed instances compare equal to null in Unity. Pruning them stops the Find
            // below from touching a destroyed object.
            sameKind.RemoveAll(x => x == null);
            _creaturesSpawned.RemoveAll(x => x == null);
            // An instance whose own active flag is off is free for reuse.
            CreatureController creature = sameKind.Find(x => !x.gameObject.activeSelf);
            if (creature == null)
            {
                GameObject obj = Instantiate(data.GetCreaturePrefab, position, Quaternion.identity, _creaturesParent);
                creature = obj.GetComponent<CreatureController>();
                // A prefab without a CreatureController is destroyed at once and never enters
                // either list.
                if (creature == null)
                {
                    Destroy(obj);
                    return null;
                }
                sameKind.Add(creature);
                _creaturesSpawned.Add(creature);
            }

            // A new instance is already at the position; this line moves a reused one.
            creature.transform.position = position;
            creature.gameObject.SetActive(true);
            // Post-increment: the first activation gets id 0 and the next gets 1. SetupCreature
            // also resets health, chasing and the attack timer, and links the region the creature
            // leaves when it is disabled.
            creature.SetupCreature(_nextCreatureUniqueId++, data, region, level);
            return creature;
        }

        public bool AreThereEnemiesNearby()
        {
            // Without a local player, no creature counts as nearby.
            var player = GameManager.Instance.GetLocalPlayerController;
            if (player == null) return false;

            Vector3 playerPos = player.transform.position;
            // Uses full 3D distance, unlike the creature's own chase check, which ignores height.
            // With the default of 15, a creature 15 units away still counts.
            return _creaturesSpawned.Exists(x => x != null && x.gameObject.activeSelf &&
                                                 Vector3.Distance(x.transform.position, playerPos) <= _enemiesNearbyDistance);
        }
        #endregion

        #region Debug
        private bool _debugAnimalGrow;
        private bool _debugFastItemGrow;
        private bool _debugMilkFast;

        public void SetDebugAnimalGrow(bool toggle) => _debugAnimalGrow = toggle;
        /// <summary>
        /// The item and milk switches are read only by AnimalsDayPassed.
        /// </summary>
        public void SetDebugFastItemGrow(bool toggle) => _debugFastItemGrow = toggle;
        public void SetDebugMilkFast(bool toggle) => _debugMilkFast = toggle;
        #endregion
    }
}
