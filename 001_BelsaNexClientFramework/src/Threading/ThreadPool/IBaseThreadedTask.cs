namespace BelsaNex.ClientFramework.Threading.ThreadPool
{
    /// <summary>
    /// A unit of work that can be run and cancelled.
    /// </summary>
    public interface IBaseThreadedTask
    {
        /// <summary>
        /// Task's main logic.
        /// </summary>
        void Run();

        /// <summary>
        /// Cancels task.
        /// </summary>
        void Cancel();
    }
}
