namespace Zalbeto.GraphFlow.DataContainers
{
    /// <summary>
    /// The values of GraphFlowData.state: 1 active, 2 completed.
    /// </summary>
    public static class GraphNodeState
    {
        public const int Active = 1;
        public const int Completed = 2;
    }
}
