/*
 * Marks a scene object with a SceneGroundType value, which other code reads through the
 * GetGroundType property.
 */
using MyScripts.Environment;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    public class GroundType : JokerBehaviour
    {
        [Tooltip("Type of the ground to be checked by the character system.")]
        public SceneGroundType groundType;

        public SceneGroundType GetGroundType => groundType;
    }
}
