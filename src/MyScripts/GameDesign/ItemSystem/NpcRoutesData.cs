using System;
using UnityEngine;

namespace MyScripts.GameDesign.ItemSystem
{
    /// <summary>
    /// One normal daily route of a NPC: from its hour on, the NPC walks to the place of that name and stays there.
    /// </summary>
    [Serializable]
    public class NpcRoutesData
    {
        [Tooltip("Name of the GameObject the NPC walks to (a working route's or the bed's name makes it work or sleep there).")]
        [SerializeField] private string routeName;
        [Tooltip("Hour of the day this route starts.")]
        [SerializeField] private float hourToStart;

        #region GET

        public string GetRouteName => routeName;
        public float GetHourToStart => hourToStart;

        #endregion
    }
}
