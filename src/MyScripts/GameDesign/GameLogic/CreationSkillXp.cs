using System;
using MyScripts.GameCore;
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    /// <summary>
    /// Skill XP the player gains when building a creation.
    /// </summary>
    [Serializable]
    public class CreationSkillXp
    {
        [Tooltip("Skill that gets the XP (NoSkill = none).")]
        public SkillType Skill = SkillType.NoSkill;

        [Tooltip("XP gained.")]
        public int XpToGain;
    }
}
