/*
 * Declares one part of the partial PlayerHud: the quest list rebuilt after a quest changes.
 */
using MyScripts.GameDesign.GameLogic;

namespace MyScripts.GameDesign.Ui
{
	public partial class PlayerHud
	{
		// Rebuilds the quest list with the current completed/active filter, after a quest changes
		public void Quest_RebuildQuestList()
		{
			GameManager.Instance.Quest_ToggleCompletedQuests(uiQuestShowCompletedToggle);
			QuestReadPinedIcons();
		}
	}
}
