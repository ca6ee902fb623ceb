namespace Zalbeto.GraphFlow.DataContainers
{
    /// <summary>
    /// The values of GraphFlowData.state (a quest) and TaskStackData.state (a stack of tasks).
    /// </summary>
    public static class GraphFlowState
    {
        public const int READY = 0;
        public const int ACTIVE = 1;
        public const int DONE = 2;
        public const int STACK_ACTIVE = 1;
    }
}
