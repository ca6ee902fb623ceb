// The vacancy house's content: the house built in build mode that guests rent, and the guest shown beside it while one
// stays, dressed from its skin and shirt textures.
using System.Collections.Generic;
using MyScripts.GameCore;
using MyScripts.GameDesign.GameLogic;
using MyScripts.GameDesign.Tourists;
using UnityEngine;

namespace Example
{
    public static partial class Content
    {
        /// <summary>Prefab id of the vacancy house, after the staff house.</summary>
        public const int VacancyHouseProp = 12;

        private static GameObject s_VacancyGuest;

        private static GameObject[] VacancyProps() => new[] { Prop("vacancyHouse", VacancyHouseProp, InteractionType.VacancyHouse, typeof(PropComponentVacancyHouse), null) };

        private static IEnumerable<CreationData> VacancyCreations()
        {
            yield return Creation("vacancyHouse", VacancyHouseProp, CreationMainType.Shops, 60, 0);
        }

        /// <summary>The guest of a rented vacancy house: its look is picked from one skin and one shirt texture.</summary>
        public static GameObject VacancyGuest()
        {
            if (s_VacancyGuest) return s_VacancyGuest;
            return s_VacancyGuest = Host.Prefab(() =>
            {
                var guest = new GameObject("VacancyGuest", typeof(Animator));
                var tourist = guest.AddComponent<TouristInVacancyHouse>();
                Wire.Set(tourist, "randomSkins", new Texture[] { new Texture2D(1, 1) });
                Wire.Set(tourist, "randomShirts", new Texture[] { new Texture2D(1, 1) });
                Placeholders.Fill(tourist);
                return guest;
            });
        }
    }
}
