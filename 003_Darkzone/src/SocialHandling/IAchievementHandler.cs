/*
 * Contract for an achievement service. It has Awake and Init setup calls and three handlers shaped
 * as standard EventHandler targets for counter, objective and structure events.
 */
using System;
using MeltaTro.Data;
using UnityEngine;
using UI.Windows.ShardReactor;

namespace SocialHandling
{
    public interface IAchievementHandler
    {
        void Awake();
        void Init();
        void OnCounterEvent(object sender, EventArgs e);
        void OnObjectiveEvent(object sender, EventArgs e);
        void OnStructureEvent(object sender, EventArgs e);
    }
}
