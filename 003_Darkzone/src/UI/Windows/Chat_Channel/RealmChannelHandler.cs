/*
 * Joins the realm chat channel for one realm, tracked by State. The state moves from Uninitialised
 * to AwaitingRealm while realm data loads, to Polling while past messages are fetched, and to
 * Complete when that fetch returns. CreateRealmChannel starts the process and refuses to run from
 * any state but Uninitialised. The channel comes from the "realm" ChannelMold and takes its
 * UniqueId from the loaded Realm before subscribing. OnDestroy detaches from the realm cache event
 * and unsubscribes the channel.
 */
using System;
using BelsaNex.ClientUnity.Core;
using UnityEngine;
using MeltaTro.Data;
using BelsaNex;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Data.Task;

namespace UI.Windows.Chat_Channel
{
    public class RealmChannelHandler
    {
        public enum State
        {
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
            if (state != State.Uninitialised)
            {
                LogUtils.LogError("Channel is already initialised");
                return;
            }

            RealmCache realmCache = GetCache();
            if (realmCache == null) return;            

            channel = (Channel)MoldManager.Get().GetMold<ChannelMold>("realm");

            if (realmCache.Realm == null)
            {
                realmCache.RealmUpdateEvent += OnRealmReceived;
                // Only one realm request is started; if one is already running, the handler just
                // waits for its update event. A null request returns with state still
                // Uninitialised.
                if (!realmCache.IsRequestingRealm())
                {
                    BaseTask request = realmCache.RequestRealm();
                    if (request != null)
                        state = State.AwaitingRealm;
                    else return;
                }
                else
                {
                    state = State.AwaitingRealm;
                }
                return;
            }
            ReadyRealmChannel(realmCache.Realm);
        }

        void OnRealmReceived(object sender, EventArgs e)
        {
            RealmCache realmCache = GetCache();
            if (realmCache == null) return;   
            // Unsubscribes after the first update so the channel is readied once; if the realm is
            // still null at that point, ReadyRealmChannel throws.
            realmCache.RealmUpdateEvent -= OnRealmReceived;
            ReadyRealmChannel(realmCache.Realm);
        }

        RealmCache GetCache() {
            RealmController realmController = GameSession.GetCurrentSession().GetRealmController();
            RealmCache realmCache = realmController.GetRealmCache(realmUid);
            return realmCache;
        }

        void ReadyRealmChannel(Realm realm)
        {
            if (realm == null) throw new NullReferenceException("realm is null!");
            // Polling starts before the channel gets its id and subscribes, so state already reads
            // Polling when the channel goes live.
            PollRealmChat();

            channel.UniqueId = realm.Channel;
            channel.Subscribe();
        }

        void PollRealmChat()
        {
            state = State.Polling;

            BaseTask task = new ChatPollTask(0, 25, realmUid); 
            task.RequestReceivedEvent += OnPollComplete;
            // If Execute reports failure, a warning is logged and state is left as Polling.
            if (!task.Execute())
            {
                LogUtils.LogWarning("Failed to poll past realm [" + realmUid + "] events");
            }
            else return;
        }

        void OnPollComplete(object sender, EventArgs e)
        {
            state = State.Complete;
        }

        public void OnDestroy()
        {
            // Detaches the cache handler only in AwaitingRealm; once the realm has arrived, the
            // handler has already removed itself.
            if(state == State.AwaitingRealm) {
                RealmCache realmCache = GetCache();
                if (realmCache != null) realmCache.RealmUpdateEvent -= OnRealmReceived;
            }
            
            if (channel != null) channel.Unsubscribe();
        }
    }
}
