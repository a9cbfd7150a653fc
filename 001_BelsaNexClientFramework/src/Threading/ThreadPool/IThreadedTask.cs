namespace BelsaNex.ClientFramework.Threading.ThreadPool
{
    public delegate void TaskEvent(IThreadedTask task);

    /// <summary>
    /// Interface representing a task which can be processed in a separate thread.
    /// </summary>
    public interface IThreadedTask : IBaseThreadedTask
    {
        event TaskEvent TaskStarted;
        event TaskEvent TaskFinished;
    }
}
