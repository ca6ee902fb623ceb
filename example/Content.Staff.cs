// The staff's content: the work contract a tourist signs, the staff house they live in, built in build mode, and the
// staff members' prefabs (one per gender) that walk by their agent.
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.ItemSystem;
using MyScripts.GameDesign.StaffSystem;
using UnityEngine;
using UnityEngine.AI;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Prefab id of the staff house, after the other props.</summary>
        public const int StaffHouseProp = 11;

        private static GameObject[] s_StaffPrefabs;

        /// <summary>The work contract, numbered on from the others: given to a tourist, it hires them.</summary>
        private static ItemData[] StaffItems(int firstId) => new[] { Wire.Set(Item(firstId, "workContract", ItemType.Special, 10, false), "isWorkContract", true) };

        private static GameObject[] StaffProps() => new[] { Prop("staffHouse", StaffHouseProp, InteractionType.StaffHouse, typeof(PropComponentStaffHouse), null) };

        private static IEnumerable<CreationData> StaffCreations()
        {
            yield return Creation("staffHouse", StaffHouseProp, CreationMainType.Staff, 50, 0);
        }

        /// <summary>The staff members, the index is the gender.</summary>
        public static GameObject[] StaffPrefabs()
        {
            if (s_StaffPrefabs != null && s_StaffPrefabs[0]) return s_StaffPrefabs;
            return s_StaffPrefabs = new[] { StaffPrefab("StaffMale"), StaffPrefab("StaffFemale") };
        }

        private static GameObject StaffPrefab(string name) => Host.Prefab(() =>
        {
            var staff = new GameObject(name, typeof(NavMeshAgent), typeof(Animator));
            Placeholders.Fill(staff.AddComponent<StaffController>());
            return staff;
        });
    }
}
