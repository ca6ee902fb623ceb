using System.Collections.Generic;
using MyScripts.GameDesign.GameLogic;
using UnityEngine;

namespace MyScripts.GameDesign.BugReport
{
    /// <summary>
    /// Mends data that older versions could leave in a save: duplicated props (same owned id) and
    /// duplicated quests (same quest id). Runs once after a game is loaded.
    /// </summary>
    public class AutoCheckPastBugs : MonoBehaviour
    {
        public void SolvePastBugs()
        {
            var world = GameManager.Instance.GetSavedDataWorld;

            var propIds = new HashSet<int>();
            int propsRemoved = world.GetListOfPropsCreated.RemoveAll(p => !propIds.Add(p.GetOwnedId));

            var questIds = new HashSet<int>();
            int questsRemoved = world.GetQuestsList.RemoveAll(q => !questIds.Add(q.GetQuestId));

            if (propsRemoved + questsRemoved > 0)
            {
                Debug.Log($"AutoCheckPastBugs: removed {propsRemoved} duplicated props and {questsRemoved} duplicated quests.");
            }
        }
    }
}
