/*
 * Drives the world panel above a production structure in the current player's home city.
 * SetStructure binds the structure, its production queue and its scene slot. Each enable
 * subscribes to unit production events and refreshes the display. While the queue has a running
 * timer, the panel shows the current unit's localized name with a countdown and slider, refreshed
 * once a second by a repeating invoke. Otherwise it shows an idle icon chosen by structure type.
 * Disabling unsubscribes and stops the repeating refresh.
 */
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProductionStructureWorldPanel : MonoBehaviour
{
    public Text structureStatus;
    public Text timerText;
    public Slider progressSlider;
    public GameObject border;
    public GameObject timerPanel;
    public Image icon;
    public Image bgIcon;
    public Image productionIcon;
    public Animator animator;
    public Sprite infantrySprite;
    public Sprite vehiclesSprite;
    public Sprite defensesSprite;
    public Sprite healSprite;

    /// <summary>
    /// Set only through SetStructure; until then InitUI and the production event handler return
    /// early.
    /// </summary>
    private Structure structure;
    private SlotInstance slot;
    /// <summary>
    /// Home-city queue matched by the structure's ProductionQueue key; every display refresh reads
    /// it.
    /// </summary>
    private ProductionQueue queue;

    public bool HasStructure()
    {
        return structure != null;
    }

    public void SetStructure( Structure structure )
    {
        if ( structure == null )
        {
            LogUtils.LogError( "Structure should not be null." );
            return;
        }
        this.structure = structure;
        Player player = Player.GetCurrentPlayer();
        City city = player.GetHome();
        // The queue is looked up once here, so the panel keeps this instance until SetStructure is
        // called again.
        queue = city.GetProductionQueue( structure.ProductionQueue );
        SlotController slots = SlotController.GetSlotController();
        slot = slots.Get( structure );
        // A missing slot is only logged; the structure and queue stay bound.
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
        return structure;
    }

    public void Awake()
    {
        // Copies the icon material and gives the copy to both images, so changes to it affect only
        // this panel rather than every user of the shared material.
        Material iconMat = Instantiate(icon.material);
        icon.material = iconMat;
        bgIcon.material = iconMat;
    }

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if ( playerEvents != null )
        {
            // Subscribing here and unsubscribing in OnDisable keeps the handler registered only
            // while the panel is active.
            playerEvents.UnitProductionEvent += OnProductionEvent;
        }
        InitUI();
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if ( playerEvents != null )
        {
            playerEvents.UnitProductionEvent -= OnProductionEvent;
        }
        // The repeating refresh is tracked by method name, so this string must match
        // UpdateProductionProgress exactly.
        if ( IsInvoking( "UpdateProductionProgress" ) )
        {
            CancelInvoke( "UpdateProductionProgress" );
        }
    }

    /// <summary>
    /// Building that doesn't need to show anything currently
    /// </summary>
    public bool ShouldHideCanvas()
    {
        Player player = Player.GetCurrentPlayer();
        // Only a medical bay can be hidden, and only when the home city has no injured units and
        // its queue is empty; every other structure keeps its canvas.
        if ( player != null && structure != null && structure.StructureType == StructureType.MedicalBay )
        {
            City city = player.GetHome();
            if ( city != null && !city.HasInjuredUnits() && queue.IsEmpty() )
            {
                return true;
            }
        }
        return false;
    }

    private void InitUI()
    {
        if ( !HasStructure() )
        {
            return;
        }
        SetProductionUpdate();
    }

    private void SetProductionUpdate()
    {
        // The queue counts as idle when it is empty, has no timer, or its timer has no time left;
        // the per-second refresh is then stopped.
        if ( queue.IsEmpty() || queue.GetTimer() == null || queue.GetTimer().GetTimeRemaining() <= 0 )
        {
            HandleNoCurrentProductionDisplay();
            if ( IsInvoking( "UpdateProductionProgress" ) )
            {
                CancelInvoke( "UpdateProductionProgress" );
            }
        }
        else
        {
            HandleProductionDisplay();
            // Refreshes once now because the repeat first fires after one second; the IsInvoking
            // check keeps a second repeating call from stacking.
            UpdateProductionProgress();
            if ( !IsInvoking( "UpdateProductionProgress" ) )
            {
                InvokeRepeating( "UpdateProductionProgress", 1f, 1f);
            }
        }
    }

    public void HandleNoCurrentProductionDisplay()
    {
        if ( gameObject == null )
        {
            return;
        }
        // Structure types other than these four keep whatever sprites the icons already had.
        if ( structure.StructureType == StructureType.Barracks )
        {
            icon.sprite = infantrySprite;
            productionIcon.sprite = infantrySprite;
        }
        else if ( structure.StructureType == StructureType.Factory )
        {
            icon.sprite = vehiclesSprite;
            productionIcon.sprite = vehiclesSprite;
        }
        else if ( structure.StructureType == StructureType.Wall )
        {
            icon.sprite = defensesSprite;
            productionIcon.sprite = defensesSprite;
        }
        else if ( structure.StructureType == StructureType.MedicalBay )
        {
            icon.sprite = healSprite;
            productionIcon.sprite = healSprite;
        }
        
        // Idle state: border shown, status text, timer panel, timer text and slider hidden.
        border.SetActive( true );
        structureStatus.enabled = false;
        timerPanel.SetActive( false );
        timerText.gameObject.SetActive( false );
        progressSlider.gameObject.SetActive( false );
    }

    public void HandleProductionDisplay()
    {
        if ( queue == null || queue.IsEmpty() )
        {
            LogUtils.LogWarning( "Error - Queue is invalid" );
            return;
        }
        // The status text is the server-side localized name of the unit at the head of the queue.
        structureStatus.text = LanguageContext.GetServerLanguageEntry( queue.GetCurrentUnit().Name );
        structureStatus.enabled = true;
        timerPanel.SetActive( true );
        timerText.gameObject.SetActive( true );
        progressSlider.gameObject.SetActive( true );
        border.SetActive( false );
    }

    private void OnProductionEvent( object sender, EventArgs e )
    {
        if ( this.IsDestroyed() || !HasStructure() )
        {
            return;
        }
        ProductionQueueEventArgs queueEvent = e as ProductionQueueEventArgs;
        ProductionEventType eventType = queueEvent.eventType;
        // Only ended, added and resumed events re-evaluate the display; other production event
        // types are ignored.
        if ( eventType == ProductionEventType.Ended || eventType == ProductionEventType.Added || eventType == ProductionEventType.Resumed )
        {
            SetProductionUpdate();
        }
    }

    private void UpdateProductionProgress()
    {
        if ( !HasStructure() )
        {
            return;
        }
        if ( queue == null )
        {
            return;
        }
        long timeRemaining = queue.GetTimer().GetTimeRemaining();
        timerText.text = TimeUtils.GetTimeDurationText( timeRemaining );
        timerText.gameObject.SetActive( true );

        long duration = queue.GetTimer().GetDuration();
        // The slider value comes from UnityUtils.UpdateProgressSlider, given the timer's total
        // duration and its time remaining.
        float value = UnityUtils.UpdateProgressSlider( duration, timeRemaining );
        progressSlider.value = value;
        progressSlider.gameObject.SetActive( true );

        // At zero the panel switches to the idle display, but the repeating invoke keeps running
        // until SetProductionUpdate or OnDisable cancels it.
        if ( timeRemaining <= 0 )
        {
            HandleNoCurrentProductionDisplay();
        }
    }
}
