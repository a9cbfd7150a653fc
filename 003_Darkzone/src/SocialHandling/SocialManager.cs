/*
 * Keeps one persistent social object that forwards player gameplay events to a Google Play
 * achievement handler and shows a rate-us panel at certain headquarters milestones. Awake enforces
 * the single instance, creates the handler and subscribes to player initialisation on the current
 * session and on every session started later. Each player initialisation runs the one-time handler
 * Init and subscribes to structure, objective and counter events, which are passed on to the
 * handler.
 */
using BelsaNex.ClientFramework.Utils;
using BelsaNex.ClientUnity.Core;
using MeltaTro.Data;
using System;
using UnityEngine;

namespace SocialHandling
{
    public class SocialManager : MonoBehaviour
    {
        public static SocialManager instance = null;
        private IAchievementHandler achievementHandler;
        public RateUsPanel rateUsPanel;

        private bool initialised = false;
        
        private void Awake()
        {
            // The first instance becomes the shared one and survives scene loads; a later copy
            // destroys its own object and returns before subscribing to anything.
            if (instance == null)
                instance = this;
            else if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
            DontDestroyOnLoad(gameObject);
            achievementHandler = new GooglePlayAchievementHandler();
            if (achievementHandler != null)
                achievementHandler.Awake();

            GameSession session = GameSession.GetCurrentSession();
            if (session != null)
                session.PlayerInitEvent += OnPlayerInitEvent;

            // Reaches sessions created after this object woke, since the subscription above only
            // covers the session current at Awake.
            GameClient.GetManager().OnSessionInitEvent += OnSessionInitEvent;
        }

        private void OnSessionInitEvent(IGameSession session)
        {
            if (session != null)
                session.PlayerInitEvent += OnPlayerInitEvent;
        }
        
        private void OnPlayerInitEvent(object sender, EventArgs e)
        {
            Init();
            PlayerEvents pes = PlayerEvents.Get();
            pes.StructureEvent += OnStructureEvent;
            pes.ObjectiveEvent += OnObjectiveEvent;
            pes.CounterEvent += OnCounterEvent;
        }

        private void Init()
        {
            // Guard so the achievement handler is initialised once even when player initialisation
            // fires again.
            if (initialised) return;
            initialised = true;
            if (achievementHandler != null)
                achievementHandler.Init();
        }

        private void OnCounterEvent(object sender, EventArgs e)
        {
            if (achievementHandler != null)
                achievementHandler.OnCounterEvent(sender, e);
        }

        private void OnObjectiveEvent(object sender, EventArgs e)
        {
            if (achievementHandler != null)
                achievementHandler.OnObjectiveEvent(sender, e);
        }
        
        void OnStructureEvent(object sender, EventArgs e)
        {
            if (achievementHandler != null)
                achievementHandler.OnStructureEvent(sender, e);

            StructureEventArgs structureArgs = e as StructureEventArgs;
            StructureEventType eventType = structureArgs.EventType;

            // Only headquarters events can show the prompt: construction started while Level is 7,
            // 11 or 17, or an instant completion reported with Level 8, 12 or 18. For example, a
            // construction-started event at Level 7 shows the panel, while the same event at Level
            // 8 does not.
            if (structureArgs.Structure.Subtype == EnumUtils.GetStructureSubtype(StructureType.Headquarters))
            {
                if ((eventType == StructureEventType.StructureConstructionStarted && structureArgs.Structure.Level == 7) ||
                    (eventType == StructureEventType.StructureInstantCompleted && structureArgs.Structure.Level == 8))
                {
                    ShowReviewPrompt();
                }
                if ((eventType == StructureEventType.StructureConstructionStarted && structureArgs.Structure.Level == 11) ||
                    (eventType == StructureEventType.StructureInstantCompleted && structureArgs.Structure.Level == 12))
                {
                    ShowReviewPrompt();
                }
                if ((eventType == StructureEventType.StructureConstructionStarted && structureArgs.Structure.Level == 17) ||
                    (eventType == StructureEventType.StructureInstantCompleted && structureArgs.Structure.Level == 18))
                {
                    ShowReviewPrompt();
                }
            }
        }
        
        public void ShowReviewPrompt()
        {
            // Does nothing when no panel has been assigned to the field.
            if (rateUsPanel != null)
            {
                rateUsPanel.Show();
            }
        }
    }
}
