/*
 * Event arguments that pair a LoadingState with its LoadingStateData, both fixed at construction
 * and exposed as read-only fields.
 */
using System;

namespace BelsaNex.ClientUnity.Loading
{
    public class LoadingStateEvent : EventArgs
    {
        public readonly LoadingState loadingState;
        public readonly LoadingStateData state;

        public LoadingStateEvent(LoadingState loadingState, LoadingStateData state)
        {
            this.loadingState = loadingState;
            this.state = state;
        }
    }
}
