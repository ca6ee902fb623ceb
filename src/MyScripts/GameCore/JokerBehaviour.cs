using UnityEngine;

namespace MyScripts.GameCore
{
    public class JokerBehaviour : MonoBehaviour { }
}
