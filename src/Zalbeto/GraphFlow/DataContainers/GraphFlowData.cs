/*
 * Plain serializable data holders for a node graph of quests and dialogue, with no behaviour of
 * their own. GraphFlowData holds one quest's state, counters and flags, its task stacks, its
 * one-time node records and its rewards. Each node payload class carries one kind of node's
 * settings, and NodeLinkData joins two nodes through a named port. Every class that derives from
 * NodeCheck inherits its isDone flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Zalbeto.GraphFlow.DataContainers
{
    /// <summary>
    /// A comment block placed on the graph; ChildNodes keeps the nodes it groups as plain strings,
    /// and it starts with none.
    /// </summary>
    [Serializable]
    public class CommentBlockData
    {
        public Vector2 Position;
        public List<string> ChildNodes = new List<string>();
        public string Title = "Comment Block";
    }

    [Serializable]
    public class GraphFlowData
    {
        /// <summary>
        /// Only the active value is named here, and it equals the 1 in the state tooltip.
        /// </summary>
        public static class TypeState { public const int Active = 1; }

        public string id;

        /// <summary>
        /// The field is a plain int, so nothing stops values outside 0 to 2 from being stored.
        /// </summary>
        [Tooltip("0 = not active, 1 = active, 2 = completed")]
        public int state;

        public bool afterWedding;
        public int interactions;
        public bool isPinned = true;
        public bool dailyInteraction = true;
        /// <summary>
        /// Hidden from the Inspector, but still serialized because the field is public.
        /// </summary>
        [HideInInspector] public QuestRewardData questReward = new QuestRewardData();

        public List<TaskStackData> taskStackDataList = new List<TaskStackData>();     // Lista de stacks de tareas 
        public List<OneTimeNodeData> oneTimeNodeDataList = new List<OneTimeNodeData>();    // Hay nodos que solo se procesaran una vez
    }

    [Serializable]
    public class QuestRewardData
    {
        /// <summary>
        /// Starts empty, so a new quest gives no reward until entries are added.
        /// </summary>
        public List<RewardData> rewardList = new List<RewardData>();
    }

    [Serializable]
    public class RewardData
    {
        public string key = "";
        public string label = "";
        /// <summary>
        /// Each reward entry defaults to a quantity of one.
        /// </summary>
        public int amount = 1;
    }

    [Serializable]

    public class OneTimeNodeData
    {
        public string id = "";
        public string content = "";
    }

    /// <summary>
    /// Generic node record; type and content are free strings, and nothing here checks that they
    /// agree with each other.
    /// </summary>
    [Serializable]
    public class NodeData
    {
        public string id;
        public string type;
        public Vector2 position;
        public string content;
    }

    /// <summary>
    /// Shared base for check nodes; its single isDone flag is serialized along with each derived
    /// class's own fields.
    /// </summary>
    [Serializable]
    public class NodeCheck
    {
        public bool isDone;
    }


    /// <summary>
    /// Fields common to both dialogue node kinds; faceset and emotion are ints, so their meaning is
    /// set wherever they are read.
    /// </summary>
    [Serializable]
    public class NodeDialogueBaseData
    {
        public int faceset;
        public int emotion;
        public string message;
    }


    [Serializable]
    public class NodeDialogueData : NodeDialogueBaseData
    {
        public string optionALabel;
    }

    [Serializable]
    public class NodeDialogueChoiceData : NodeDialogueBaseData
    {
        public string optionALabel;
        public string optionBLabel;
        public string optionCLabel;
        /// <summary>
        /// Stores the chosen option as an int next to the three option labels.
        /// </summary>
        public int choice;
    }

    [Serializable]
    public class NodeCallEventData
    {
        public string key = "";
        public string value = "";
    }

    [Serializable]
    public class NodeEventListenerData
    {
        public string key = "";
        public bool questActive = true;
    }

    /// <summary>
    /// Carries no fields, so an instance holds no settings of its own.
    /// </summary>
    [Serializable]
    public class NodeRequerimentData
    {
    }

    [Serializable]
    public class NodeOneTimeData : NodeCheck
    {
    }

    [Serializable]
    public class NodeSequenceData
    {
        /// <summary>
        /// New sequence nodes start with an amount of five.
        /// </summary>
        public int amount = 5;
    }

    [Serializable]
    public class NodeDayTimeData
    {
    }

    [Serializable]
    public class NodeCheckItemData : NodeCheck
    {
        public int amount;
        public string itemName = "";
    }

    [Serializable]
    public class NodeRewardData
    {
        public int amount;
        public string itemName = "";
    }

    [Serializable]
    public class NodeRandomizeData
    {
    }

    [Serializable]
    public class NodeSetQuestData
    {
        public int state;
        public string id = "";
        public string label = "";
    }

    [Serializable]
    public class NodeSetStackTaskData
    {
        public int index;
        public int state;
        public string id = "";
    }

    [Serializable]
    public class NodeCheckQuestData : NodeCheck
    {
        public int state;
        public string id = "";
        public string label = "";
    }

    [Serializable]
    public class NodeCheckStackTaskData : NodeCheck
    {
        public int index;
        public int state;
        public string id = "";
    }

    [Serializable]
    public class NodeCheckTaskData : NodeCheck
    {
        public string id = "";
        public string label = "";
    }

    [Serializable]
    public class NodeTaskCompleteData
    {
        public string id = "";
        public string label = "";
    }

    [Serializable]
    public class NodeAddInteractionData
    {
        public int amount;
    }
    
    [Serializable]
    public class NodeCheckDailyInteractionData : NodeCheck
    {
    }
    
    [Serializable]
    public class NodeCheckAfterWeddingData : NodeCheck
    {
    }
    
    [Serializable]
    public class NodeCheckInteractionCountData : NodeCheck
    {
        public int count;
    }

    [Serializable]
    public class NodeCheckMarriedData : NodeCheck
    {
        public int npc;
    }

    [Serializable]
    public class NodeCheckBirthdayData : NodeCheck
    {
    }

    [Serializable]
    public class NodeCheckSpecialDayData : NodeCheck
    {
        public int specialDay;
    }

    [Serializable]
    public class NodeCheckEquippedData : NodeCheck
    {
        public int equipped;
    }

#region Generador de lineas

    /// <summary>
    /// A directed link that leaves BaseNodeGUID through the port named PortName and arrives at
    /// TargetNodeGUID.
    /// </summary>
    [Serializable]
    public class NodeLinkData
    {
        public string BaseNodeGUID;
        public string PortName;
        public string TargetNodeGUID;
    }

    [Serializable]
    public class TaskStackData
    {
        /// <summary>
        /// Same active value as the quest-level TypeState, kept separately for task stacks.
        /// </summary>
        public static class TypeState { public const int Active = 1; }

        public string id;

        [Tooltip("0 = not active, 1 = active, 2 = completed")]
        public int state;

        public bool isOptional;
        /// <summary>
        /// Tasks in this stack; each TaskData has its own isDone and isOptional, separate from the
        /// stack's state and isOptional.
        /// </summary>
        public List<TaskData> taskList = new List<TaskData>();
    }

    [Serializable]
    public class TaskData
    {
        public string id;
        public bool isDone;
        public bool isOptional;
        public string message;
    }

#endregion
}
