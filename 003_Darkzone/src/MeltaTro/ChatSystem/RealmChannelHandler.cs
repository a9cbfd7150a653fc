/*
 * Sets up one realm's chat channel: it builds the channel from the "realm" mold, waits if needed
 * for the realm cache to fetch the realm, then polls past realm events, gives the channel the
 * realm's channel id and subscribes it. State records progress, moving to AwaitingRealm while a
 * realm request is pending, Polling once the poll task starts and Complete when the task reports
 * back. OnDestroy detaches a pending cache listener and unsubscribes the channel.
 */
using System;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;
using MeltaTro.Data;

namespace MeltaTro.ChatSystem
{
    public class RealmChannelHandler
    {
        public enum State
        {
            /// <summary>
            /// The default value, so every new handler starts here.
            /// </summary>
            Uninitialised,
            AwaitingRealm,
            Polling,
            Complete
        }

        public long realmUid;
        public Channel channel;
        public State state;

        public RealmChannelHandler(long realmUid)
        {
            this.realmUid = realmUid;
        }

        public void CreateRealmChannel()
        {
            // Runs at most once per handler; ChatManager only calls it while the state is
            // Uninitialised.
            if (this.state != State.Uninitialised)
            {
                LogUtils.LogError("Channel is already initialised");
                return;
            }

			var cache = this.GetCache();
			if (cache == null)
				return;

			var mold = MoldManager.Get().GetMold<ChannelMold>("realm");
            this.channel = (Channel)mold;

			// If RequestRealm returns null, the state stays Uninitialised while OnRealmReceived
			// remains attached.
			if (cache.Realm == null)
			{
				cache.RealmUpdateEvent += OnRealmReceived;

				if (!cache.IsRequestingRealm())
				{
					var getRealm = cache.RequestRealm();
					if (getRealm != null)
					{
						this.state = State.AwaitingRealm;
					}
				}
				else
				{
					this.state = State.AwaitingRealm;
				}
			}
            else
            {
                ReadyRealmChannel(cache.Realm);
            }
        }

		private void OnRealmReceived(object sender, EventArgs e)
		{
			var cache = (RealmCache)sender;
			// Detached on the first update, so one realm update readies the channel once.
			cache.RealmUpdateEvent -= OnRealmReceived;

			if (cache == null)
				return;

			this.ReadyRealmChannel(cache.Realm);
		}

        private RealmCache GetCache()
        {
            var controller = GameSession.GetCurrentSession().GetRealmController();
            var cache = controller.GetRealmCache(this.realmUid);
            return cache;
        }

        private void ReadyRealmChannel(Realm realm)
        {
            if (realm == null)
            {
                LogUtils.LogError("Realm is null in ReadyRealmChannel()");
                return;
            }

            // The poll starts before the channel gets its id and is subscribed.
            this.PollRealmChat();

            this.channel.UniqueId = realm.Channel;
            this.channel.Subscribe();
        }

        private void PollRealmChat()
        {
            this.state = State.Polling;
            // The realm uid is passed to the poll task, unlike the alliance poll in ChatManager.
            var task = new ChatPollTask(UniqueId.invalid, 25, this.realmUid);
            task.RequestReceivedEvent += OnPollComplete;

            if (!task.Execute())
            {
                LogUtils.LogWarning("Failed to poll past realm [" + this.realmUid + "] events");
            }
        }

		private void OnPollComplete(object sender, EventArgs e)
		{
			// Set whenever the task raises RequestReceivedEvent; a failed Execute leaves the state
			// at Polling.
			this.state = State.Complete;	
		}

        public void OnDestroy()
        {
			// The cache listener is removed only in the AwaitingRealm state.
			if (this.state == State.AwaitingRealm)
			{
				var cache = this.GetCache();
				if (cache != null)
				{
					cache.RealmUpdateEvent -= OnRealmReceived;
				}
			}

            if (this.channel != null)
            {
                this.channel.Unsubscribe();
            }
        }
    }
}
