using System;
using UnityEngine;

namespace MyScripts.GameDesign.Quests
{
    /// <summary>
    /// A prop that a quest phase creates for the player, and where.
    /// </summary>
    [Serializable]
    public class PhasePrefabsCreation
    {
        [Tooltip("Prop id to create (PropsManager prefabs list).")]
        [SerializeField] private int propIdToCreate;
        [Tooltip("Spawn point (QuestManager prefabs spawn points) where the prop is created.")]
        [SerializeField] private int posIdForSideQuest;

        #region GET

        public int GetPropIdToCreate => propIdToCreate;
        public int GetPosIdForSideQuest => posIdForSideQuest;

        #endregion
    }
}
