using BelsaNex.ClientFramework.Log;
using BelsaNex.ClientFramework.Net;
using BelsaNex.ClientFramework.Net.Common;
using BelsaNex.ClientFramework.Net.Event;
using BelsaNex.ClientUnity.Core;
using System;


namespace BelsaNex.ClientUnity.Net
{
    /// <summary>
    /// Inbetween class that helps to handle common network state problems. You should not directly
    /// assign this class as handler of network events, instead use these methods:
    /// <ul>
    /// <li> <see cref="OnKick"/> </li>
    /// <li> <see cref="OnShutdown"/> </li>
    /// <li> <see cref="OnDesync"/> </li>
    /// </ul>
    /// </summary>
    /// <seealso cref="DefaultNetworkStateHandler"/>
    public abstract class AbstractNetworkStateHandler
    {
        protected IGameManager gameManager;

        
        /// <summary>
        /// Subscribes from the constructor and never unsubscribes, so each instance keeps handling
        /// events for as long as the network handler is alive.
        /// </summary>
        public AbstractNetworkStateHandler(IGameManager gameManager)
        {
            this.gameManager = gameManager;

            var network = gameManager.GetNetworkHandler();
            network.DesyncEvent += OnDesyncEvent;
            network.ServerKickEvent += OnKickEvent;
            network.ServerShutdownEvent += OnShutdownEvent;
        }

        /// <summary>
        /// The connection is torn down before the subclass hook runs, so OnKick and OnShutdown
        /// always see the client already de-authenticated with TCP disabled.
        /// </summary>
        private void OnKickEvent(object sender, EventArgs e)
        {
            ForceDisconnect();
            OnKick();
        }

        private void OnShutdownEvent(object sender, EventArgs e)
        {
            ForceDisconnect();
            OnShutdown();
        }

        private void OnDesyncEvent(object sender, EventArgs e)
        {
            // The cast throws for any other argument type; only a null argument reaches the error
            // log.
            var args = (DesyncEventArgs)e;
            if (args == null)
            {
                FrameworkLogger.Error("Event arguments was null!");
                return;
            }
            
            if (args.forceInstantReload)
            {
                // If the reload returns false, the normal desync handling still runs.
                if (ForceInstantReload())
                    return;
            }

            OnDesync(args.error, args.secondsRemaining);
        }

        protected virtual void ForceDisconnect()
        {
            var network = gameManager.GetNetworkHandler();
            network.GetConnectionStateHandler().DeAuthenticate();
            network.GetConnectionStateHandler().DisableTcp();
        }

        /**
         * Called when the server requests an instant reload along with a desync. This method should
         * return true if the client performs an instant resynch, i.e. without displaying the desync
         * error and waiting the time period requested.
         */
        protected abstract bool ForceInstantReload();


        /// <summary>
        /// Called after the client has been disconnected because the server kicked it.
        /// </summary>
        protected abstract void OnKick();
        

        protected abstract void OnShutdown();


        /// <summary>
        /// Called when the server reports a desync, unless an instant reload was requested and
        /// performed via <code>ForceInstantReload()</code>.
        /// </summary>
        protected abstract void OnDesync(Error error, int secondsRemaining = 0);
    }
}
