/*
 * Serializable per-NPC settings edited in NS_NpcHandler's list: the NPC id to match, the
 * controller found for it at runtime, and ordered arrays of move and lock entries that decide
 * where it goes and whether it is shown.
 */
using MyScripts.GameCore;
using MyScripts.GameDesign.Characters;
using MyScripts.Utilities;
using UnityEngine;

namespace MyScripts.NewStorySystem
{
    [System.Serializable]
    public class NS_NpcDataHelper
    {
        [Tooltip("Just for the editor to show the name as string.")]
        [ReadOnly] public string AliasForEditor;
        [Tooltip("ID of the character, only ONE allowed into the overall list.")]
        public CharacterIds NpcId;
        [Tooltip("It will auto set later.")]
        public NpcController NpcController;
        [Tooltip("Move NPC to another location - Add quests in order of importance and execution.")]
        public NS_NpcDataStruct[] MoveNpcData;
        [Tooltip("Lock NPC (disable it) - Add quests in order of importance and execution.")]
        public NS_NpcLockStruct[] LockNpcData;
    }
}
