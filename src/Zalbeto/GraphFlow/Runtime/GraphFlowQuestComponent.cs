/*
 * Copies an assigned graph flow's task stacks into a local list and, in play mode, raises the
 * static quest, stack-task and task-complete events on GraphFlowContainer. RefreshTaskList
 * rebuilds the copy from graphFlow.data, and SetTaskComplete reads only that copy. A refresh must
 * therefore run before Play for any task events to fire. Play first announces the quest as active,
 * then reports the finished tasks.
 */
using System.Collections.Generic;
using Zalbeto.GraphFlow.DataContainers;
using UnityEngine;

namespace Zalbeto.GraphFlow.Runtime
{
    public class GraphFlowQuestComponent : MonoBehaviour
    {
        public GraphFlowContainer graphFlow;
        [HideInInspector] public bool activeQuest;
        [HideInInspector] public List<TaskStackData> stackTaskDataList = new List<TaskStackData>();

        public void RefreshTaskList()
        {
            // The list is cleared before the null check, so a missing graph flow leaves it empty
            // rather than holding entries from an earlier refresh.
            stackTaskDataList.Clear();

            if (!graphFlow) return;

            foreach (var stackTask in graphFlow.data.taskStackDataList)
            {
                // Fresh TaskData entries are built field by field instead of reusing the
                // container's own task objects.
                List<TaskData> taskDataList = new List<TaskData>();

                foreach (var stack in stackTask.taskList)
                {
                    taskDataList.Add(new TaskData()
                    {
                        id = stack.id,
                        isDone = stack.isDone,
                        isOptional = stack.isOptional,
                        message = stack.message
                    });
                }

                stackTaskDataList.Add(new TaskStackData()
                {
                    id = stackTask.id,
                    state = stackTask.state,
                    isOptional = stackTask.isOptional,
                    taskList = taskDataList
                });
            }
        }


        public void SetQuest()
        {
            if (!Application.isPlaying) return;
            // Only a component flagged activeQuest announces its quest. The state sent is always
            // ACTIVE, and the label is the graph flow asset's name.
            if (!activeQuest) return;

            NodeSetQuestData data = new NodeSetQuestData();
            data.id = graphFlow.data.id;
            data.state = GraphFlowState.ACTIVE;
            data.label = graphFlow.name;

            GraphFlowContainer.SetQuest?.Invoke(data);
        }

        public void SetStackTask(string stackTaskId, int state)
        {
            if (!Application.isPlaying) return;

            NodeSetStackTaskData stackData = new NodeSetStackTaskData();
            stackData.id = stackTaskId;
            stackData.state = state;

            GraphFlowContainer.SetStackTask?.Invoke(stackData);
        }

        /// <summary>
        /// Walks every stack in the copied list rather than the container's live data, so it
        /// reflects the last RefreshTaskList call.
        /// </summary>
        public void SetTaskComplete()
        {
            if (!Application.isPlaying) return;

            foreach (var stack in stackTaskDataList)
            {
                foreach (var data in stack.taskList)
                {
                    // One TaskComplete event is raised for each task marked done, across all
                    // stacks. Unfinished tasks raise nothing.
                    if (data.isDone)
                    {
                        NodeCheckTaskData taskData = new NodeCheckTaskData();
                        taskData.id = data.id;
                        taskData.isDone = data.isDone;

                        GraphFlowContainer.TaskComplete?.Invoke(taskData);
                    }
                }
            }
        }

        public void Play()
        {
            SetQuest();
            SetTaskComplete();
        }
    }
}
