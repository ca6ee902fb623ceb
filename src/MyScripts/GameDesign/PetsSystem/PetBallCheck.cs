using UnityEngine;
using MyScripts.GameCore;

namespace MyScripts.GameDesign.PetsSystem
{
    /// <summary> Will check if the ball collides with the pet to let it know the ball is playing by its NPC. </summary>
    public class PetBallCheck : JokerBehaviour
    {
        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Animal"))
            {
                Debug.Log("Ball touched pet");
                PetController _petController = other.GetComponent<PetController>();
                // Stop this if is the same pet holding the ball.
                if (_petController.PetHasBall) return;
                
                _petController.SetGoingAfterBall(this.transform, true);
            }
        }
    }
}
