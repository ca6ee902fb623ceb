// The pets' ball: the item held and thrown from the hands, and the ball that flies, the game manager's first throwable.
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.PetsSystem;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>The ball, numbered on from the others: used in the hands, it throws the game manager's throwable 0.</summary>
        private static ItemData[] PetBallItems(int firstId) => new[] { Wire.Set(Item(firstId, "petBall", ItemType.Special, 5, true), "throwableId", 0) };

        private static GameObject s_ThrownPetBall;

        /// <summary>The thrown ball: its trigger reaches as far as a pet notices it, and tells the pet to go after it.</summary>
        public static GameObject ThrownPetBall()
        {
            if (s_ThrownPetBall) return s_ThrownPetBall;
            return s_ThrownPetBall = Host.Prefab(() =>
            {
                var ball = new GameObject("petBallThrown", typeof(Rigidbody), typeof(PropThrowablePetBall), typeof(PetBallCheck));
                var sight = ball.AddComponent<SphereCollider>();
                sight.isTrigger = true;
                sight.radius = 6f;
                return ball;
            });
        }
    }
}
