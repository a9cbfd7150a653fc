namespace BelsaNex.ClientUnity.Net.Session
{
    /// <summary>
    /// One answered command and the milliseconds its answer took.
    /// </summary>
    public class NetworkResponseRecord
    {
        public readonly long responseTime;
        public readonly string responseCommand;

        public NetworkResponseRecord(long responseTime, string responseCommand)
        {
            this.responseTime = responseTime;
            this.responseCommand = responseCommand;
        }
    }
}
