/*
 * Ties a NetworkHistory to a start time and an optional end time, both in UTC ticks. Close
 * detaches the history and stamps the end.
 */
using BelsaNex.ClientUnity.Data.Interfaces;
using System;
using BelsaNex.ClientFramework.Net;

/// <summary>
/// Record the networkHistory for a given session
/// </summary>
public class NetworkSession : IController<NetworkHandler>{

    private NetworkHistory networkHistory;
    private long sessionCreated;
    private long sessionEnded;

    public NetworkSession(){
        networkHistory = new NetworkHistory();
        this.sessionCreated = DateTime.UtcNow.Ticks;
    }

    public void Attach(NetworkHandler networkHandler)
    {
        networkHistory.Attach(networkHandler);   
    }

    public void Detach()
    {
        networkHistory.Detach();
    }

    public void Close()
    {
        Detach();
        sessionEnded = DateTime.UtcNow.Ticks;
    }

    /// <summary>
    /// Until Close sets the end, its value is zero and the duration runs up to now. A tick is 100
    /// ns, so 10,000,000 ticks equal one second.
    /// </summary>
    public long GetDuration()
    {
        if (sessionEnded > 0)
        {
            return sessionEnded - sessionCreated;
        }

        return DateTime.UtcNow.Ticks - sessionCreated;
    }

    public NetworkHistory GetNetworkHistory(){
        return networkHistory;
    }
}
