using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A ball thrown for the pets: flies along the throw direction; its PetBallCheck tells a pet it touches to go after it.
    /// </summary>
    [RequireComponent(typeof(Rigidbody))]
    public class PropThrowablePetBall : MonoBehaviour
    {
        [Header("======== THROW")]
        [Tooltip("Speed given along the throw direction.")]
        [SerializeField] private float _throwForce = 8f;

        public void ThrowSetup(Vector3 direction)
        {
            GetComponent<Rigidbody>().velocity = direction.normalized * _throwForce;
        }
    }
}
