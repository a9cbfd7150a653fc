/*
 * Shows the collect button only while the player's controller reports that resources can be
 * collected. The check reruns on enable, after player init, on currency changes, on resource
 * production and when a SupplyDepot finishes building. Production and depot events can only show
 * the button, while the enable, init and currency checks can also hide it. Pressing the button
 * hides it and runs a CollectResourcesTask.
 */
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class CollectButtonPanel : MonoBehaviour {

    public Button button;

    /// <summary>
    /// Server second of the last currency-driven check; further changes within the same second are
    /// skipped. E.g. two changes at second 100 give one check, and a change at 101 checks again.
    /// </summary>
    private long lastUpdateTime;

    public void Start()
    {
        GameSession session = GameSession.GetCurrentSession();

        Player player = (Player) session.GetPlayer();

        // wait for player init if we don't have one
        if(player == null || player.Controller == null)
        {
            session.PlayerInitEvent += OnPlayerInit;
        }
    }

    /// <summary>
    /// Unsubscribes itself first, so the init handler runs once per Start.
    /// </summary>
    void OnPlayerInit(System.Object sender, System.EventArgs e)
    {
        GameSession session = GameSession.GetCurrentSession();
        session.PlayerInitEvent -= OnPlayerInit;

        button.gameObject.SetActive(CanCollect());
    }

    /// <summary>
    /// The currency and structure handlers are attached only if a player exists at enable time.
    /// OnDisable detaches them under the same condition, and removing a handler that was never
    /// added is a no-op for C# events.
    /// </summary>
    public void OnEnable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if(session != null)
        {
            session.ResourceProducer.ResourceProductionEvent += OnResourceProductionEvent;

            Player player = Player.GetCurrentPlayer();
            if(player != null)
            {
                player.CurrencySet.CurrencyChanged += OnCurrencyChanged;
                session.GetPlayerEvents().StructureEvent += OnStructureEvent;
            }
        }
        button.gameObject.SetActive(CanCollect());
    }

    public void OnDisable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if(session != null)
        {
            session.ResourceProducer.ResourceProductionEvent -= OnResourceProductionEvent;

            Player player = Player.GetCurrentPlayer();
            if (player != null)
            {
                player.CurrencySet.CurrencyChanged -= OnCurrencyChanged;
                session.GetPlayerEvents().StructureEvent -= OnStructureEvent;
            }
        }
    }

    private void OnCurrencyChanged(object sender, System.EventArgs e)
    {
        long now = TimerManager.GetServerTimeSeconds();
        if (lastUpdateTime == now)
        {
            return;
        }
        lastUpdateTime = now;
        if (button != null && button.gameObject != null)
        {
            button.gameObject.SetActive(CanCollect());
        }
    }

    private void OnResourceProductionEvent(System.Object sender, System.EventArgs e)
    {
        if(CanCollect())
        {
            OnButtonEnable();
        }
    }

    private void OnStructureEvent(System.Object sender, System.EventArgs e)
    {
        StructureEventArgs args = (StructureEventArgs)e;
        Structure structure = args.Structure;
        if (args.EventType == StructureEventType.StructureConstructionCompleted
            && structure.StructureType == StructureType.SupplyDepot
            && CanCollect())
        {
            OnButtonEnable();
        }
    }

    /// <summary>
    /// Without a player or controller this returns false, so the button stays hidden.
    /// </summary>
    private bool CanCollect()
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null || player.Controller == null)
        {
            return false;
        }
        return player.Controller.CanCollectResources(true);
    }

    /// <summary>
    /// After the task runs, a tutorial click event carrying the button is fired.
    /// </summary>
    public void OnButtonPress()
    {
        button.gameObject.SetActive(false);
        CollectResourcesTask task = new CollectResourcesTask();
        task.Execute();
        PlayerEvents.FireTutorialEvent(new TutorialEventClickArgs(button));
        button.gameObject.SetActive(false);
    }

    public void OnButtonEnable()
    {
        button.gameObject.SetActive(true);
    }
	
    public Button GetButton() {
        return button;
    }
}
