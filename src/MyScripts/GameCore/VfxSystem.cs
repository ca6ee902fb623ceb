/*
 * Shows pooled visual effects by integer id, which is the index into both the prefab and sound
 * arrays. Every CallVFx overload casts its enum or fills in defaults and ends in the int version.
 * That version checks the id, takes an inactive instance of the prefab from the per-id pool or
 * creates one, places and activates it, starts a coroutine that deactivates it after the lifetime,
 * and plays the matching sound. Being inactive is what marks an instance free for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MyScripts.GameCore
{
    /// <summary>
    /// Plays visual effects by id: the effect prefab at that index is taken from a pool (or
    /// created), placed, shown for its lifetime and then hidden for reuse; its sound plays with it.
    /// </summary>
    public class VfxSystem : MonoBehaviour
    {
        #region Static Inicialization
        /// <summary>
        /// Set in Awake, so the last VfxSystem to wake is the one other code reaches.
        /// </summary>
        public static VfxSystem Instance { get; private set; }
        #endregion

        /// <summary> Named effects; the value is the effect id. </summary>
        public enum VfxName
        {
            QuestNpcMove = 3
        }

        #region Setup
        [Header("======== VFX")]
        [Tooltip("Effect prefabs, the index is the effect id.")]
        [SerializeField] private GameObject[] _vfxPrefabs;
        [Tooltip("Sound for each effect, same order as the prefabs (can be empty).")]
        [SerializeField] private AudioClip[] _vfxSounds;
        [Tooltip("Source that plays the effect sounds.")]
        [SerializeField] private AudioSource _audioSource;
        [Tooltip("Seconds an effect stays visible before it returns to the pool.")]
        [SerializeField] private float _vfxLifetime = 2f;
        #endregion

        /// <summary>
        /// For each effect id, every instance created for it; active ones are in use and inactive
        /// ones are free.
        /// </summary>
        private readonly Dictionary<int, List<GameObject>> _pool = new Dictionary<int, List<GameObject>>();

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// The enum value is the array index: QuestNpcMove gives id 3, the prefab at
        /// _vfxPrefabs[3]. This overload always plays the sound.
        /// </summary>
        public void CallVFx(VfxName vfx, Vector3 position, Quaternion rotation) => CallVFx((int)vfx, position, rotation);

        public void CallVFx(VfxType vfx, Vector3 position, Quaternion rotation, bool playSound = true) => CallVFx((int)vfx, position, rotation, playSound);

        public void CallVFx(VfxID vfx, Vector3 position, Quaternion rotation, bool playSound = true) => CallVFx((int)vfx, position, rotation, playSound);

        public void CallVFx(int vfxId, Vector3 position) => CallVFx(vfxId, position, Quaternion.identity);

        public void CallVFx(int vfxId, Vector3 position, Quaternion rotation, bool playSound = true)
        {
            // An id out of range or an empty prefab slot only logs a warning; nothing is shown and
            // no sound plays.
            if (vfxId < 0 || vfxId >= _vfxPrefabs.Length || _vfxPrefabs[vfxId] == null)
            {
                Debug.LogWarning("VfxSystem: no effect with id " + vfxId);
                return;
            }

            GameObject vfx = TakeFromPool(vfxId);
            vfx.transform.SetPositionAndRotation(position, rotation);
            vfx.SetActive(true);
            StartCoroutine(ReturnToPool(vfx));

            // The sound array is checked against its own length because it can be shorter than the
            // prefab array or have empty slots; a missing sound is skipped without a warning.
            if (playSound && _audioSource != null && vfxId < _vfxSounds.Length && _vfxSounds[vfxId] != null)
            {
                _audioSource.PlayOneShot(_vfxSounds[vfxId]);
            }
        }

        private GameObject TakeFromPool(int vfxId)
        {
            if (!_pool.TryGetValue(vfxId, out List<GameObject> list))
            {
                list = new List<GameObject>();
                _pool[vfxId] = list;
            }

            // Drops instances destroyed elsewhere, which Unity reports as null, so Find never
            // touches a destroyed object.
            list.RemoveAll(x => x == null);
            GameObject free = list.Find(x => !x.activeSelf);
            if (free != null) return free;

            // With no free instance, a new one is parented under this object and kept, so the pool
            // grows to the most effects of this id shown at the same time.
            free = Instantiate(_vfxPrefabs[vfxId], transform);
            list.Add(free);
            return free;
        }

        private IEnumerator ReturnToPool(GameObject vfx)
        {
            // After this wait the instance is deactivated and TakeFromPool can hand it out again;
            // the null check covers an instance destroyed in the meantime.
            yield return new WaitForSeconds(_vfxLifetime);
            if (vfx != null) vfx.SetActive(false);
        }
    }
}
