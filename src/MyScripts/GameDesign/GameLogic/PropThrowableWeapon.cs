using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A weapon thrown by the player: flies along the throw direction and is removed after a while.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class PropThrowableWeapon : MonoBehaviour
    {
        [Header("======== THROW")]
        [Tooltip("Speed given along the throw direction.")]
        [SerializeField] private float _throwForce = 12f;
        [Tooltip("Seconds before the thrown object is removed.")]
        [SerializeField] private float _lifeTime = 5f;

        public void ThrowSetup(Vector3 direction)
        {
            GetComponent<Rigidbody>().velocity = direction.normalized * _throwForce;
            Destroy(gameObject, _lifeTime);
        }
    }
}
