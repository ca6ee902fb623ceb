/*
 * Declares one part of the partial GameManager: the event log that other parts write to by topic,
 * the icon kinds that ChatIconSet takes as ints, and the call that spreads a finished quest phase to
 * every client of the match.
 */
using UnityEngine;

namespace MyScripts.GameDesign.GameLogic
{
    public partial class GameManager
    {
        #region Logs
        public enum LogEvents
        {
            Quests
        }

        private void Do_Log(LogEvents logEvent, string message)
        {
            Debug.Log("GameManager [" + logEvent + "]: " + message);
        }
        #endregion

        #region Chat Icons
        public enum NpcAdvertisementIcons
        {
            NoIcon = 0,
            Talk = 1,
            Write = 2,
            Rebase = 3
        }
        #endregion

        #region Online Quests
        /// <summary>
        /// Finishes the quest phase on every client of the match, this one included.
        /// </summary>
        private void CallQuestPhaseUpdateOnAllClients(int questId, int phaseToFinish)
        {
            _multiplayerMatch.Send_Quest_FinishPhase(questId, phaseToFinish);
        }
        #endregion
    }
}
