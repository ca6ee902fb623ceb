namespace Zalbeto.GraphFlow.DataContainers
{
    /// <summary>
    /// The value of TaskStackData.state once the stack of tasks is done.
    /// </summary>
    public enum TaskState
    {
        Complete = 2
    }
}
