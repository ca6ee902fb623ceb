/*
 * Declares an empty class in the core namespace with no members.
 */
using UnityEngine;

namespace MyScripts.GameCore
{
    public class GameConstants
    {
    }
}
