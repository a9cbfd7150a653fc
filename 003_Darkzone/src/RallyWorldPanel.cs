/*
 * Shows a border on a structure's world panel when the current player's alliance has a rally the
 * player can join. A joinable rally is not in progress, not already joined by the player, not
 * full, and has no join march already sent to it. The panel re-checks whenever the alliance's
 * rally cache reports a change. It rebuilds its cache subscription when the player creates, leaves
 * or is kicked from an alliance. Subscriptions are made in OnEnable and removed in OnDisable.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class RallyWorldPanel : MonoBehaviour
{
    public GameObject border;

    private Structure thisStructure;
    private SlotInstance slot;
    public Image icon;
    public Image bgIcon;

    /// <summary>
    /// Held so the same instance can be unsubscribed later; InitRallyCache clears it before
    /// fetching a new one.
    /// </summary>
    private AllianceRallyCache rallyCache;
    
    public bool HasStructure()
    {
        return thisStructure != null;
    }

    public void SetStructure( Structure structure )
    {
        if ( structure == null )
        {
            LogUtils.LogError( "Structure should not be null." );
            return;
        }
        thisStructure = structure;
        SlotController slots = SlotController.GetSlotController();
        slot = slots.Get( structure );
        if ( slot == null )
        {
            LogUtils.LogError( "structure was not null, but structure slot was null." );
        }
    }

    public SlotInstance GetSlot()
    {
        return slot;
    }

    public Structure GetStructure()
    {
        return thisStructure;
    }
    public void Awake()
    {
        Material iconMat = Instantiate(icon.material);
        icon.material = iconMat;
        bgIcon.material = iconMat;
    }

    public void OnEnable()
    {
        Player player = Player.GetCurrentPlayer();
        if ( player.HasAlliance() )
        {
            rallyCache = player.Controller.GetRallyCache();
            // RequestRallies is called only once a rally cache has been returned.
            if ( rallyCache != null )
            {
                rallyCache.RequestRallies();
                rallyCache.OnRalliesChanged += OnRallyChangeEvent;
            }
        }

        GameSession session = GameSession.GetCurrentSession();
        if ( session != null )
        {
            session.GetPlayerEvents().AllianceEvent += OnAllianceEvent;
        }
        
        InitUI();
    }

    public void OnDisable()
    {
        if ( rallyCache != null )
        {
            rallyCache.OnRalliesChanged -= OnRallyChangeEvent;
        }
        GameSession session = GameSession.GetCurrentSession();
        if ( session != null )
        {
            session.GetPlayerEvents().AllianceEvent -= OnAllianceEvent;
        }
    }

    private void OnRallyChangeEvent( object sender, System.EventArgs e )
    {
        InitUI();
    }

    private void OnAllianceEvent( object sender, System.EventArgs e )
    {
        AllianceEventArgs theEvent = e as AllianceEventArgs;
        // Only creating, leaving or being kicked from an alliance changes which rally cache
        // applies; other alliance event types are ignored here.
        if ( theEvent.EventType == AllianceEventType.Create || theEvent.EventType == AllianceEventType.Leave || theEvent.EventType == AllianceEventType.Kicked )
        {
            InitRallyCache();
            InitUI();
        }
    }

    private void InitRallyCache()
    {
        // Unsubscribes from the old cache first, so it can no longer trigger InitUI after the
        // alliance changes.
        if ( rallyCache != null )
        {
            rallyCache.OnRalliesChanged -= OnRallyChangeEvent;
            rallyCache = null;
        }
        if ( Player.GetCurrentPlayer().HasAlliance() )
        {
            rallyCache = Player.GetCurrentPlayer().Controller.GetRallyCache();
            rallyCache.OnRalliesChanged += OnRallyChangeEvent;
            rallyCache.RequestRallies();
        }
    }

    private void InitUI()
    {
        if ( !HasStructure() )
        {
            return;
        }
        CheckDisplay();
    }

    private void CheckDisplay()
    {
        // The border starts hidden on every check and is shown only if a qualifying rally is found
        // below.
        border.SetActive(false);
        Player player = Player.GetCurrentPlayer();
        if ( !player.HasAlliance() )
        {
            border.SetActive( false );
            return;
        }
        // With no cache there is no rally list, so the border stays hidden.
        System.Collections.Generic.List<Rally> rallies = rallyCache != null ? rallyCache.GetRallies() : null;
        System.Collections.Generic.List<Rally> available = new System.Collections.Generic.List<Rally>();
        if ( rallies != null )
        {
            foreach ( Rally iteratingRally in rallies )
            {
                if ( IsAvailableRally( player.UniqueId, iteratingRally ) )
                {
                    available.Add( iteratingRally );
                }
            }
            foreach ( Rally rally in available )
            {
                // Join marches are matched by the coordinates of the city in the rally's situation
                // room.
                bool isMarching = RallyUtils.HasAlreadySentJoinMarch( rally.GetSituationRoom().City.X, rally.GetSituationRoom().City.Y );
                // The first available rally that is neither full nor already marched to shows the
                // border. For example, if three rallies are available, the first is full and the
                // second already has a join march, the third alone decides.
                if ( !rally.IsFull() && !isMarching )
                {
                    border.SetActive(true);
                    return;
                }
            }
        }
    }

    private bool IsAvailableRally( long playerUID, Rally theRally )
    {
        // Rallies already in progress are excluded, as are rallies where the player owns any unit
        // group.
        if ( theRally.IsInProgress() )
        {
            return false;
        }
        foreach ( UnitGroup group in theRally.GetUnitGroups() )
        {
            if ( group.Owner == playerUID )
            {
                return false;
            }
        }
        return true;
    }
}
