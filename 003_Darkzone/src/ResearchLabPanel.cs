/*
 * Drives the world panel above the research lab. SetResearchLab binds the lab structure and its
 * scene slot. Each enable subscribes to research events and shows whatever research ResearchUtils
 * reports as current. While research runs, the panel shows its localized name with a countdown and
 * progress slider, refreshed once a second by a repeating invoke; with none it shows only the
 * border. Completion events clear the display, start or resume events switch to the event's
 * research, and disabling unsubscribes and stops the refresh.
 */
using BelsaNex.ClientUnity.Data.Utils;
using MeltaTro.Data;
using System;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public class ResearchLabPanel : MonoBehaviour
{
    public Text researchLabStatus;
    public Text reseachLevelText;
    public Text timerText;
    public Slider progressSlider;
    public GameObject border;
    public GameObject timerPanel;
    public Image icon;
    public Image bgIcon;

    public Animator animator;

    private Structure researchLab;
    private SlotInstance slot;

    /// <summary>
    /// The last research shown; SetCurrentResearch(null) does not clear it, so the stopped refresh
    /// is what keeps it from being drawn again.
    /// </summary>
    private Research currentResearch;

    public void SetResearchLab( Structure researchLab )
    {
        if ( researchLab == null )
        {
            LogUtils.LogError( "Research lab should not be null." );
            return;
        }
        this.researchLab = researchLab;
        SlotController slots = SlotController.GetSlotController();
        slot = slots.Get( researchLab );
        if ( slot == null )
        {
            LogUtils.LogError( "Research lab was not null, but research slot was null." );
        }
    }

    public bool HasResearchLab()
    {
        return researchLab != null;
    }

    public Structure GetResearchLab()
    {
        return researchLab;
    }

    public SlotInstance GetSlot()
    {
        return slot;
    }

    public void Awake()
    {
        // Copies the icon material and gives the copy to both images, so changes to it stay local
        // to this panel.
        Material iconMat = Instantiate( icon.material );
        icon.material = iconMat;
        bgIcon.material = iconMat;
    }

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if ( playerEvents != null )
        {
            playerEvents.ResearchEvent += OnResearchEvent;
        }
        InitUI();
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if ( playerEvents != null )
        {
            playerEvents.ResearchEvent -= OnResearchEvent;
        }
        // The refresh is tracked by name, so this string must match UpdateResearchProgress
        // exactly.
        if ( IsInvoking( "UpdateResearchProgress" ) )
        {
            CancelInvoke( "UpdateResearchProgress" );
        }
    }

    private void InitUI()
    {
        if ( !HasResearchLab() )
        {
            return;
        }
        // Reading the current research here lets a panel enabled mid-research show progress
        // without waiting for an event.
        Research research = ResearchUtils.GetCurrentResearch();
        SetCurrentResearch( research );
    }

    private void SetCurrentResearch( Research research  )
    {
        // With no research, the panel shows the idle border and stops the per-second refresh.
        if ( research == null )
        {
            HandleNoCurrentResearchDisplay();
            if ( IsInvoking( "UpdateResearchProgress" ) )
            {
                CancelInvoke( "UpdateResearchProgress" );
            }
        }
        else
        {
            currentResearch = research;
            HandleResearchDisplay();
            // Refreshes once now because the repeat first fires after one second; the IsInvoking
            // check keeps only one repeating call.
            UpdateResearchProgress();
            if ( !IsInvoking( "UpdateResearchProgress" ) )
            {
                InvokeRepeating( "UpdateResearchProgress", 1f, 1f );
            }
        }
    }

    public void HandleNoCurrentResearchDisplay()
    {
        // Returns early if the component is reported destroyed, since research events can still
        // arrive.
        if ( this.IsDestroyed() )
        {
            return;
        }

        researchLabStatus.enabled = false;
        border.SetActive( true );
        timerPanel.SetActive( false );
        timerText.gameObject.SetActive( false );
        progressSlider.gameObject.SetActive( false );
    }

    public void HandleResearchDisplay()
    {
        if ( currentResearch == null )
        {
            LogUtils.LogWarning( "Research shouldn't be null in display method" );
            return;
        }
        researchLabStatus.enabled = true;
        researchLabStatus.text = LanguageContext.GetServerLanguageEntry( currentResearch.Name );
        timerPanel.SetActive( true );
        timerText.gameObject.SetActive( true );
        progressSlider.gameObject.SetActive( true );
        border.SetActive( false );
    }

    private void OnResearchEvent( object sender, EventArgs e )
    {
        if ( this.IsDestroyed() )
        {
            return;
        }
        ResearchEventArgs researchEvent = e as ResearchEventArgs;
        Research research = researchEvent.Research;
        ResearchEventType eventType = researchEvent.EventType;
        // Normal and instant completion both clear the panel, while start and resume show the
        // event's research; other research event types leave the display as it is.
        if ( eventType == ResearchEventType.ResearchCompleted || eventType == ResearchEventType.ResearchInstantCompleted )
        {
            SetCurrentResearch( null );
        }
        else if ( eventType == ResearchEventType.ResearchStarted || eventType == ResearchEventType.ResearchResumed )
        {
            SetCurrentResearch( research );
        }
    }

    private void UpdateResearchProgress()
    {
        if ( !HasResearchLab() )
        {
            return;
        }
        if ( currentResearch == null )
        {
            return;
        }
        // Remaining time and duration come from the research itself, and
        // UnityUtils.UpdateProgressSlider turns them into the slider value. Reaching zero changes
        // nothing here; only a completion event clears the display.
        long timeRemaining = currentResearch.GetUpgradeTimeRemaining();
        timerText.text = TimeUtils.GetTimeDurationText(timeRemaining);
        timerText.gameObject.SetActive( true );

        long duration = currentResearch.GetUpgradeDuration();
        float value = UnityUtils.UpdateProgressSlider( duration, timeRemaining );
        progressSlider.value = value;
        progressSlider.gameObject.SetActive( true );
    }
}
