using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// A skill level the player needs to build a creation.
    /// </summary>
    [Serializable]
    public class CreationDataSkills
    {
        [Tooltip("Skill needed.")]
        public SkillType Skill;

        [Tooltip("Level needed in that skill.")]
        public int LevelReq;
    }
}
