/*
 * Shows one currency's amount in a HUD label, colours the label when the amount reaches the home's
 * limit for that currency, and flashes the icon when the amount changes. Start caches the currency
 * key, then either subscribes to the currency set's own change event or its event buffer, or waits
 * for player initialisation when the player is not ready. Both paths end in UpdateCurrency.
 * Handlers filter events down to this panel's currency before refreshing. OnDestroy detaches these
 * handlers from the current session's objects.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using DG.Tweening;

public class CurrencyPanel:MonoBehaviour
{
    public Text currencyText;
    /// <summary>
    /// Selects which currency this panel tracks; Start turns it into the string key that the event
    /// filters and the limit lookup compare against.
    /// </summary>
    public CurrencyType currencyType;
    public Image currencyIcon;
    public Image glowPrefab;

    private static Vector3 PunchScale = new Vector3(1.01f, 1.01f, 1.01f);
    private static float GlowDuration = 0.6f;
    private static long ONE_MILLION = 1000000L; //Milestone where we should format the currency in Millions
    /// <summary>
    /// True from the start of an icon flash until its punch tween completes; UpdateCurrency checks
    /// it, so changes that arrive mid-flash update the text without starting a second flash.
    /// </summary>
    private bool isAnimating;
    /// <summary>
    /// Cached key for currencyType, set in Start; handlers and UpdateCurrency read it, so it must
    /// be assigned before any subscription or refresh.
    /// </summary>
    private string currencySubtype;

    public void OnButtonPress ()
    {
        UIController uiController = UIController.GetUIController ();
        // Passes this panel's currency type to the item resource panel's header handler, so one
        // method serves panels of any currency.
        uiController.mainHudPanel.itemResourcePanel.OnHeaderButtonPressClick(currencyType);
    }

    public void Start ()
    {
        // Computed first because the handlers subscribed below and UpdateCurrency look things up
        // by this key.
        currencySubtype = EnumUtils.GetCurrencyKey(currencyType);

        //To detect currency updates
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            Player player = (session.GetPlayer() as Player);
            if(player != null && player.Controller != null)
            {
                //player is intialised, subscribe to change events
                if(player.CurrencySet.GetEventBuffer() == null)
                {
                    // The immediate handler expects the changed Currency as sender, while the
                    // buffered handler reads the subtype from its event args, so the handler
                    // chosen depends on whether a buffer exists at this moment.
                    player.CurrencySet.CurrencyChanged += new System.EventHandler(CurrencyChangedImmediate);
                }
                else
                {
                    player.CurrencySet.GetEventBuffer().CurrencyChanged += new System.EventHandler(CurrencyChangedBuffered);
                }
                //to detect supply depot upgrade changes
                session.GetPlayerEvents().StructureEvent += new System.EventHandler(OnStructureEvent);
            }
            else
            {
                //listen for player init event
                session.PlayerInitEvent += new System.EventHandler(OnPlayerInit);
            }
        }

        //set initial currency value
        UpdateCurrency(false);

        //set up icon animation
        isAnimating = false;
        // Gives this icon its own copy of the material, so the _Sat and _Val tweens in
        // CurrencyIconFlash change only this icon and not other graphics sharing the original.
        Material newMaterial = Instantiate(currencyIcon.material);
        currencyIcon.material = newMaterial;
    }

    public void OnDestroy ()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session == null)
        {
            return;
        }

        // Removing delegates built with new EventHandler works because delegate equality compares
        // target and method; removing one that was never added leaves the event unchanged.
        session.PlayerInitEvent -= new System.EventHandler(OnPlayerInit);
        if (session.GetPlayerEvents() != null)
        {
            session.GetPlayerEvents().StructureEvent -= new System.EventHandler(OnStructureEvent);
        }

        Player player = (session.GetPlayer() as Player);
        if (player != null && player.CurrencySet != null)
        {
            // Both the direct and the buffered handler are removed because either may have been
            // attached, depending on whether the buffer existed at subscription time.
            player.CurrencySet.CurrencyChanged -= new System.EventHandler(CurrencyChangedImmediate);
            if (player.CurrencySet.GetEventBuffer() != null)
            {
                player.CurrencySet.GetEventBuffer().CurrencyChanged -= new System.EventHandler(CurrencyChangedBuffered);
            }
        }
    }

    private void OnPlayerInit(object sender, System.EventArgs e)
    {
        // Once the player is ready, makes the same direct-or-buffered choice as Start, then shows
        // the first value without a flash.
        Player player = Player.GetCurrentPlayer();
        if(player != null && player.Controller != null)
        {
            //player is intialised, subscribe to change events
            if(player.CurrencySet.GetEventBuffer() == null)
            {
                player.CurrencySet.CurrencyChanged += new System.EventHandler(CurrencyChangedImmediate);
            }
            else
            {
                player.CurrencySet.GetEventBuffer().CurrencyChanged += new System.EventHandler(CurrencyChangedBuffered);
            }

            //set initial currency value
            UpdateCurrency(false);
        }
    }

    private void CurrencyChangedBuffered(object sender, System.EventArgs e)
    {
        CurrencyChangeBufferedEventArgs eventArgs = (e as CurrencyChangeBufferedEventArgs);
        // Buffered events carry the changed subtype in their args rather than in the sender, so
        // the filter compares against eventArgs.subtype.
        if(currencySubtype.Equals(eventArgs.subtype))
        {
            UpdateCurrency(true);
        }
    }

    private void CurrencyChangedImmediate(object sender, System.EventArgs e)
    {
        //when investing gold to hatch a LP segment
        if (sender == null)
        {
            UpdateCurrency (true);
            return;
        }

        // Senders that are not a Currency are ignored; the subtype is compared with the key of
        // currencyType, the same value cached in currencySubtype.
        MeltaTro.Data.Currency currency = sender as MeltaTro.Data.Currency;
        if (currency != null && currency.Subtype.Equals(EnumUtils.GetCurrencyKey (currencyType)))
        {
            UpdateCurrency (true);
        }
    }

    private void UpdateCurrency(bool doAnimation)
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return;
        }

        long currencyValue = GetCurrencyValue();

        long capValue = player.GetHome().GetCurrencyLimit(currencySubtype);

        // A cap of zero or less leaves the text colour as it was; otherwise, for example, 5000
        // against a 5000 cap turns the text secondary2Color and 4999 restores mainColor.
        if(capValue > 0)
        {
            if(currencyValue >= capValue)
            {
                currencyText.color = TextUtils.secondary2Color;
            }
            else
            {
                currencyText.color = TextUtils.mainColor;
            }
        }

        // Premium currency below one million uses LargeValueFormat, e.g. 999,999; at 1,000,000 and
        // above, and for any other currency, the shortened format is used.
        if (EnumUtils.GetCurrencyType(currencySubtype) == MeltaTro.Data.Currency.PremiumCurrency && currencyValue < ONE_MILLION)
        {
            currencyText.text = CostUtils.LargeValueFormat(currencyValue);
        }
        else
        {
            currencyText.text = TextUtils.DisplayShortenedValue(currencyValue);
        }

        //set up the icon animation
        if (doAnimation && !isAnimating)
        {
            isAnimating = true;
            CurrencyIconFlash();
        }
    }

    private void CurrencyIconFlash()
    {

        // Timeline: the 0.6 s punch runs together with _Sat going to 0.3 and _Val to 3.0 over 0.25
        // s; the appended return of both to 1.0 starts after the longest joined tween, at 0.6 s,
        // and ends at 0.85 s.
        Sequence sequence = DOTween.Sequence();
        // isAnimating clears when the punch finishes, so a new flash can begin while the material
        // is still returning to 1.0.
        sequence.Append(currencyIcon.transform.DOPunchScale(PunchScale, GlowDuration, 0, 0.5f).OnComplete(delegate
        {
            isAnimating = false;
        }));
        sequence.Join(currencyIcon.material.DOFloat(0.3f, "_Sat", 0.25f));
        sequence.Join(currencyIcon.material.DOFloat(3.0f, "_Val", 0.25f));
        sequence.Append(currencyIcon.material.DOFloat(1.0f, "_Sat", 0.25f));
        sequence.Join(currencyIcon.material.DOFloat(1.0f, "_Val", 0.25f));
        sequence.Play();

    }

    private long GetCurrencyValue()
    {
        Player player = Player.GetCurrentPlayer();
        if(player == null)
        {
            return 0L;
        }

        // Returns 0 when there is no current player or the player holds no currency under this
        // key, so a missing currency shows as zero.
        MeltaTro.Data.Currency currency = player.CurrencySet.Get (currencySubtype);
        if (currency == null)
        {
            return 0L;
        }

        return currency.Quantity;
    }

    private void OnStructureEvent(object sender, System.EventArgs e)
    {
        StructureEventArgs eventArgs = (e as StructureEventArgs);
        MeltaTro.Data.Structure structure = eventArgs.Structure;

        // Refreshes with doAnimation false because the amount itself did not change; other
        // structure event types and other structure types are ignored.
        if (eventArgs.EventType == StructureEventType.StructureConstructionCompleted &&
            structure.GetStructureType() == StructureType.SupplyDepot)
        {
            //update the max limit if its a supply depot and we have finished building it
            UpdateCurrency(false);
        }
    }

}
