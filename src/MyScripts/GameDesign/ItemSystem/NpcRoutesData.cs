using System;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One normal daily route of a NPC.
    /// </summary>
    [Serializable]
    public class NpcRoutesData
    {
        [Tooltip("Name of the route (the path object in the scene).")]
        [SerializeField] private string routeName;
    }
}
