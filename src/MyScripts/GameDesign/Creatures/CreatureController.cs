using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.GameDesign.Creatures
{
    /// <summary>
    /// An enemy creature activated by a creature region: its data and level, and its unique id by which the region
    /// finds it again. It chases the player within its search radius and attacks them (with poison where its kind has
    /// it); hit by the player's weapon it loses health, and defeated it drops its loot, gives its XP and is disabled.
    /// When it is disabled (defeated or put back in the pool) it leaves its region.
    /// </summary>
    public class CreatureController : JokerBehaviour
    {
        #region Attributes
        [Header("======== MOVEMENT")]
        [Tooltip("Speed when chasing the player.")]
        [SerializeField] private float _chaseSpeed = 2f;

        [Header("======== STATE")]
        [SerializeField, ReadOnly] private int _creatureUniqueId = -1;
        [SerializeField, ReadOnly] private CreatureLevel _creatureLevel;
        [SerializeField, ReadOnly] private float _health;
        [SerializeField, ReadOnly] private bool _isChasing;
        [SerializeField, ReadOnly] private float _attackTimer;

        private CreatureEnemyData _creatureData;
        private CreatureRegionHandler _region;

        public int GetCreatureUniqueId => _creatureUniqueId;
        public float GetHealth => _health;
        #endregion

        #region Unity Functions
        private void Update()
        {
            if (_creatureData == null || _health <= 0f) return;
            if (GameManager.Instance.GetGameState != GameState.Playing) return;
            var player = GameManager.Instance.GetLocalPlayerController;
            if (player == null) return;

            Vector3 toPlayer = player.MyPosition - transform.position;
            toPlayer.y = 0f;
            float distance = toPlayer.magnitude;
            _isChasing = distance <= (_isChasing ? _creatureData.GetGiveUpDistance : _creatureData.GetAttachSearchRadius);
            if (!_isChasing) return;

            if (_attackTimer > 0f)
            {
                _attackTimer -= Time.deltaTime;
            }

            if (distance > _creatureData.GetAttackMinDistance)
            {
                transform.position += toPlayer.normalized * Mathf.Min(_chaseSpeed * Time.deltaTime, distance - _creatureData.GetAttackMinDistance);
                return;
            }

            if (_attackTimer > 0f) return;
            _attackTimer = _creatureData.GetTimeBetweenAttacks;
            if (distance > _creatureData.GetAttackHitDistance + _creatureData.GetAttackRadius) return;

            GameManager.Instance.PlayerUpdateHealth(-_creatureData.GetAttackDamage);
            if (_creatureData.GetAttackHasPoison)
            {
                GameManager.Instance.PlayerUpdateBuff(PlayerBuffs.Poisoned, _creatureData.GetPoisonTimer);
            }
        }

        private void OnDisable()
        {
            if (_region == null) return;
            _region.ResetCreatureFromRegion(_creatureUniqueId);
            _region = null;
        }
        #endregion

        #region Setup
        public void SetupCreature(int uniqueId, CreatureEnemyData data, CreatureRegionHandler region, CreatureLevel level)
        {
            _creatureUniqueId = uniqueId;
            _creatureData = data;
            _region = region;
            _creatureLevel = level;
            _health = data.GetHealthMax;
            _isChasing = false;
            _attackTimer = 0f;
        }
        #endregion

        #region Combat
        /// <summary>
        /// The player's weapon hit it: once its health is gone it is defeated.
        /// </summary>
        public void TakeHit(float damage)
        {
            if (_creatureData == null || _health <= 0f) return;
            _health -= damage;
            if (_health <= 0f)
            {
                Defeated();
            }
        }

        private void Defeated()
        {
            Vector3 position = transform.position;
            foreach (ItemDataQuantity drop in _creatureData.GetItemsToDropOnDeath)
            {
                DropItem(drop.TheItem, Random.Range(1, drop.Quantity + 1), position);
            }

            ItemDataQuantity[] randomDrops = _creatureData.GetItemsRndToDropOnDeath;
            if (randomDrops.Length > 0)
            {
                ItemDataQuantity drop = randomDrops[Random.Range(0, randomDrops.Length)];
                DropItem(drop.TheItem, Random.Range(1, drop.Quantity + 1), position);
            }

            GameManager.Instance.PlayerAddXpPoints(_creatureData.GetXpOnDeath, SkillType.Combat);
            gameObject.SetActive(false);
        }

        private void DropItem(ItemData item, int quantity, Vector3 position)
        {
            if (item == null) return;
            // A bag of coins holds the creature's amount of coins
            if (item.GiveCoinsAndConsume)
            {
                quantity = Random.Range(_creatureData.GetMinCoinsToGive, _creatureData.GetMaxCoinsToGive + 1);
            }

            GameManager.Instance.CreateItemInScene(item, position, quantity, false, item.GetBaseResistance);
        }
        #endregion
    }
}
