/*
 * Shows one march as a collapsible row in the deployment list and keeps it current. Init stores
 * the march and its parent panel, collapses the row, fills in the fixed details and colours, and
 * then picks how to keep the row updated. While the march is at Destination, a two-second poll
 * keeps the stage details hidden until the march moves on, then calls Init again. In every other
 * stage, StageUpdate lays out the row for that stage and starts a one-second HandleTimer loop that
 * refreshes the label and the progress bar. The loop lays the row out again when the stage
 * changes, and asks the parent panel to drop the row once the march is finished or gone. The
 * cached `stage` field links these steps, and OnEnable/OnDisable rebuild the row and cancel its
 * loops.
 */
using System;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientFramework.Time;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;


public class ComponentPanelDeployment : MonoBehaviour
{
    public Image topBar;
    public Image sidebar;
    public Image iconOutline;
    public Image icon;

    public Text originLabel;
    public Text destinationLabel;
    public Text objectiveLabel;
    public GameObject objectiveLoadContainer;
    public Text returningLoadValue;
    public Image returningLoadType;

    public Text timerLabel;
    public Text actionLabel;

    public Image resourceIcon;

    public Button expandButton;
    public Image expandIndicator;
    public Button goToButton;
    public Button boostButton;
    public Button infoButton;

    public Text troopsNumberLabel;
    public Text deploymentPowerLabel;
    public Text informationUnavailableLabel;
    public GameObject infoBox;
    public GameObject timerBox;
    public GameObject locationBox;

    public Slider outgoingProgressBar;
    public Slider returningProgressBar;
    public Slider workingProgressBar;

    public Sprite topBarIncoming;
    public Sprite topBarOutgoing;
    public Sprite topBarWorking;

    /// <summary>
    /// Stage palette shared by InitStageVisuals and the Set* methods; the evacuating colour and the
    /// working sidebar colour are also used as objective text colours.
    /// </summary>
    private static readonly Color outgoingColor = new Color(0.204f, 0.306f, 0.451f);
    private static readonly Color workingSidebarColor = new Color(1f, 0.702f, 0.357f);
    private static readonly Color workingIconColor = new Color(1f, 1f, 1f, 0.4f);
    private static readonly Color returningSidebarColor = new Color(0.596f, 0.651f, 0.753f);
    private static readonly Color returningIconColor = new Color(0.137f, 0.165f, 0.251f);
    private static readonly Color evacuatingColor = new Color(0.922f, 0.302f, 0.114f);

    private March march;
    /// <summary>
    /// Stage the row was last laid out for by StageUpdate; HandleTimer compares it with march.Stage
    /// every tick to spot a change, and UpdateTimerLabel branches on it rather than on the live
    /// stage.
    /// </summary>
    private MarchStage stage;

    private DeploymentPanel parentPanel;

    /// <summary>
    /// Written only by UpdateTimerLabel for a Secure march whose destination is a silo; HandleTimer
    /// divides it by 2500 for the working bar, so 1250 points gives 0.5. It keeps its last value
    /// when no silo is found.
    /// </summary>
    private int myAlliancePoints;

    /// <summary>
    /// Listeners are added once per component, so Init can run again (as
    /// CheckForDestinationInformation does) without stacking duplicate click handlers.
    /// </summary>
    public void Awake()
    {
        expandButton.onClick.AddListener(ExpandButtonOnClick);
        goToButton.onClick.AddListener(GoToButtonOnClick);
        boostButton.onClick.AddListener(BoostButtonOnClick);
        infoButton.onClick.AddListener(InfoButtonOnClick);
    }

    /// <summary>
    /// March must be non-null, since every step below reads it. Collapse first hides the detail
    /// items, then details and colours are filled, and only then is the poll or timer started.
    /// </summary>
    public void Init(March march, DeploymentPanel parentPanel)
    {
        this.march = march;
        this.parentPanel = parentPanel;

        Collapse();
        InitMarchDetails();
        InitStageUpdating();
    }

    private void InitStageUpdating()
    {
        // At Destination no stage details are shown. The poll starts with no delay and repeats
        // every 2 s, and the IsInvoking guard keeps a repeated Init from starting a second poll.
        if (march.Stage == MarchStage.Destination)
        {
            ToggleDestinationInformation(true);

            if (!IsInvoking("CheckForDestinationInformation"))
            {
                InvokeRepeating("CheckForDestinationInformation", 0, 2f);
            }
        }
        else
        {
            // StageUpdate's Set* method decides which boxes and bars show, so only the unavailable
            // label needs hiding here.
            StageUpdate();
            informationUnavailableLabel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Called from OnEnable; unlike Init it skips InitMarchDetails, so the icon and the troop and
    /// power labels keep the values from the last Init.
    /// </summary>
    private void ReInit()
    {
        Collapse();
        InitStageVisuals();
        InitStageUpdating();
    }

    private void InitMarchDetails()
    {
        icon.sprite = ResourceManager.GetMarchIntentSpriteResource(march.Intent);

        // Only rally icons get this fixed offset; other intents leave the icon's position as it
        // is.
        if (march.Intent == MarchIntent.Rally || march.Intent == MarchIntent.JoinRally)
        {
            RectTransform iconRect = icon.gameObject.GetComponent<RectTransform>();
            iconRect.localPosition = new Vector3(-5.59f, -6.80f, 0f);
            iconRect.anchoredPosition = new Vector2(-5.6f, -6.80f);
        }

        long unitCount = march.GetTotalUnitCount();
        troopsNumberLabel.text = TextUtils.DisplayShortenedValue( unitCount);
        deploymentPowerLabel.text = TextUtils.DisplayShortenedValue(march.GetTotalPower());
        
        InitStageVisuals();
    }

    /// <summary>
    /// Sets colours and top bar only. The missing-carrier check comes first, so a march without a
    /// carrier is painted evacuating in any stage. Unlike StageUpdate, this check does not exempt
    /// Rally and JoinRally. For stages and intents that match no branch, the previous colours stay.
    /// </summary>
    private void InitStageVisuals()
    {
        if (!march.HasCarrier())
        {
            SetSidebarOutlineColoursAndTopBar(evacuatingColor, evacuatingColor, topBarIncoming);
        }
        else if (march.Stage == MarchStage.Marching)
        {
            SetSidebarOutlineColoursAndTopBar(outgoingColor, outgoingColor, topBarOutgoing);
        }
        else if (march.Stage == MarchStage.Returning)
        {
            SetSidebarOutlineColoursAndTopBar(returningSidebarColor, returningIconColor, topBarIncoming);
        }
        else if (march.Intent == MarchIntent.Contest || march.Intent == MarchIntent.Gather || march.Intent == MarchIntent.Secure)
        {
            SetSidebarOutlineColoursAndTopBar(workingSidebarColor, workingIconColor, topBarWorking);
        }
    }

    private void SetSidebarOutlineColoursAndTopBar(Color sidebarColor, Color iconOutlineColor, Sprite topBarSprite)
    {
        sidebar.color = sidebarColor;
        iconOutline.color = iconOutlineColor;
        topBar.sprite = topBarSprite;
    }

    /// <summary>
    /// A true argument shows the unavailable label and hides bars, timer, location and objective.
    /// False shows them again, except for the load container, which appears only for a returning
    /// Gather march.
    /// </summary>
    private void ToggleDestinationInformation(bool hiding)
    {
        informationUnavailableLabel.gameObject.SetActive(hiding);
        
        EnableProgressBars(!hiding, !hiding, !hiding);

        timerBox.gameObject.SetActive(!hiding);
        locationBox.gameObject.SetActive(!hiding);
        objectiveLabel.gameObject.SetActive(!hiding);
        objectiveLoadContainer.SetActive(!hiding && march.Stage == MarchStage.Returning && march.Intent == MarchIntent.Gather);

    }

    /// <summary>
    /// Polls until the march has left the Destination stage. It
    /// then stops the poll before calling Init again, so InitStageUpdating does not schedule it a
    /// second time.
    /// </summary>
    private void CheckForDestinationInformation()
    {
        if (march.Stage != MarchStage.Destination)
        {
            // The hidden boxes are restored first so that the Set* method chosen by Init can
            // switch off the ones its stage does not use.
            ToggleDestinationInformation(false);

            if (IsInvoking("CheckForDestinationInformation"))
            {
                CancelInvoke("CheckForDestinationInformation");
            }
            Init(march, parentPanel);
        }
    }

    /// <summary>
    /// Records the stage and picks a layout. A carrier-less non-rally march is shown as evacuating
    /// whatever its stage. Marching and Returning get their own layouts, and every other stage
    /// falls through to SetWorking.
    /// </summary>
    private void StageUpdate()
    {
        stage = march.Stage;
        if (!march.HasCarrier() && march.Intent != MarchIntent.Rally && march.Intent != MarchIntent.JoinRally)
        {
            SetEvacuating();
        }
        else if (march.Stage == MarchStage.Marching)
        {
            SetGoing();
        }
        else if (march.Stage == MarchStage.Returning)
        {
            SetReturning();
        }
        else
        {
            SetWorking();
        }

        // HandleTimer cancels itself before calling back here, so this guard then starts a fresh
        // loop whose first tick comes without delay and the rest each second.
        if (!IsInvoking("HandleTimer"))
        {
            InvokeRepeating("HandleTimer", 0, 1f);
        }
    }

    /// <summary>
    /// Per-second tick. A stage change re-lays out the row. A null march, or a finished Returning
    /// stage, or a march missing from the current player's list removes the row. The tick still
    /// goes on to refresh the label and bar afterwards.
    /// </summary>
    private void HandleTimer()
    {
        if (march != null && stage != march.Stage)
        {
            if (IsInvoking("HandleTimer"))
            {
                CancelInvoke("HandleTimer");
            }
            StageUpdate();
        }
        else if (march == null || (stage == MarchStage.Returning && march.IsStageComplete()))
        {
            RemoveFromPanel();
        }

        Player player = Player.GetCurrentPlayer();

        if (player != null)
        {
            if (player.GetMarch(march.Id) == null)
            {
                RemoveFromPanel();
            }
        }

        // UpdateTimerLabel runs before the bars are set, so the Secure points it reads are current
        // for the bar below. The Contest percentage it prints is the working bar value from the
        // previous tick.
        UpdateTimerLabel();

        // Each Set* method enables at most one bar, so this else-if chain feeds whichever one is
        // showing; isActiveAndEnabled is also false for all of them while the row itself is
        // inactive.
        if (outgoingProgressBar.isActiveAndEnabled)
        {
            outgoingProgressBar.value = MarchProgress();
        }
        else if (returningProgressBar.isActiveAndEnabled)
        {
            returningProgressBar.value = MarchProgress();
        }
        else if (workingProgressBar.isActiveAndEnabled)
        {
            if (march.Intent == MarchIntent.Secure)
            {
                workingProgressBar.value = myAlliancePoints / (float)2500;
            }
            else
            {
                workingProgressBar.value = MarchProgress();
            }
        }
    }

    /// <summary>
    /// Example: start 1000, complete 1600, server time 1150 gives 150 / 600 = 0.25. The result is
    /// not clamped, and a zero-length stage yields infinity or NaN rather than throwing, because
    /// the division is done in float.
    /// </summary>
    private float MarchProgress()
    {
        // Get the total amount of time for this stage. 
        long timeElapsed = march.StageCompleteTime - march.StageStartTime;
        // Current time is current time minus the start time.
        long currentTime = TimerManager.GetServerTimeSeconds() - march.StageStartTime;
        // Progress is current time divided by total time.
        float progress = (float) currentTime / timeElapsed;
        return progress;
    }

    /// <summary>
    /// Text depends on the cached stage. Interacting shows load, percentage or control points
    /// depending on intent, and any other stage shows a countdown.
    /// </summary>
    private void UpdateTimerLabel()
    {
        if (stage == MarchStage.Interacting)
        {
            if (march.Intent == MarchIntent.Gather)
            {
                actionLabel.text = LanguageContext.GetScriptLanguageEntry("load_colon_text", null);
                actionLabel.gameObject.SetActive(true);

                // The shown total is march.CalculateLoad() capped by the quantity at the source.
                // The source is the destination location first, then march._location, then the
                // march's own first currency, which sets the icon. Example: load 10000 and a
                // location holding 6000 gives a total of 6000.
                Location destinationLocation = MarchValidationUtils.GetDestinationLocation(march);
                long totalCargo = march.CalculateLoad();
                if (destinationLocation != null)
                {
                    resourceIcon.gameObject.SetActive(true);

                    Currency destinationCurrency = destinationLocation.CurrencySet.First();
                    string destinationSprite = EnumUtils.GetCurrencySpriteName(destinationCurrency.Subtype);
                    Sprite actualDestinationSprite = ResourceManager.GetCurrencySpriteResource(destinationSprite);
                    resourceIcon.sprite = actualDestinationSprite;

                    if (destinationCurrency.Quantity < totalCargo)
                    {
                        totalCargo = destinationCurrency.Quantity;
                    }
                }
                else if (march._location != null)
                {
                    resourceIcon.gameObject.SetActive(true);

                    Currency marchCurrency = march._location.CurrencySet.First();
                    string destinationSprite = EnumUtils.GetCurrencySpriteName(marchCurrency.Subtype);
                    Sprite actualDestinationSprite = ResourceManager.GetCurrencySpriteResource(destinationSprite);
                    resourceIcon.sprite = actualDestinationSprite;

                    if (marchCurrency.Quantity < totalCargo)
                    {
                        totalCargo = marchCurrency.Quantity;
                    }
                }
                else
                {
                    // Last fallback: with no location at all, the march's first carried currency
                    // supplies the icon. An empty list hides the icon and applies no cap.
                    List<Currency> currencies = march.currencies;
                    
                    if (currencies.Count > 0)
                    {
                        Currency currency = currencies[0];
                        
                        resourceIcon.gameObject.SetActive(true);

                        string gatherSprite = EnumUtils.GetCurrencySpriteName(currency.Subtype);
                        Sprite actualGatherSprite = ResourceManager.GetCurrencySpriteResource(gatherSprite);
                        resourceIcon.sprite = actualGatherSprite;

                        if (march._location != null)
                        {
                            if (march._location.CurrencySet.First().Quantity < totalCargo)
                            {
                                totalCargo = march._location.CurrencySet.First().Quantity;
                            }
                        }
                    }
                    else
                    {
                    	resourceIcon.gameObject.SetActive(false);
                    }
                }
                
                // Gathered amount is total times progress, truncated: a total of 6000 at progress
                // 0.5 shows 3000/6000 before shortening.
                float cargoProgress = march.GetProgress();
                timerLabel.text = TextUtils.DisplayShortenedValue((long) (totalCargo * cargoProgress)) + "/" + TextUtils.DisplayShortenedValue(totalCargo);
            }
            else if (march.Intent == MarchIntent.Contest)
            {
                actionLabel.text = LanguageContext.GetScriptLanguageEntry("hero_captured_text", null);

                resourceIcon.gameObject.SetActive(false);

                // The percentage comes from the working bar's value rather than from the march
                // directly.
                timerLabel.text = CostUtils.DisplayDoublePercentageFloor1DP(workingProgressBar.value);
            }
            else if (march.Intent == MarchIntent.Secure)
            {
                // For a silo destination, this alliance's points are shown and stored for the bar.
                // Within two tiles of the mothership, the leading alliance's points show if that
                // alliance is the player's, and otherwise a contesting text shows. The timer is
                // hidden in every Secure case.
                Player player = Player.GetCurrentPlayer();
                WorldMapSecurableController secureController = WorldMapSecurableController.Get();

                WorldMapSilo silo = secureController.GetSiloAt(march.DestinationX, march.DestinationY);
                Location mothership = secureController.GetMothership();

                if (silo != null)
                {
                    myAlliancePoints = silo.GetAlliancePoints(player.allianceUID.GetUniqueId());
                    
                    actionLabel.gameObject.SetActive(true);
                    actionLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("current_control_points", null), myAlliancePoints);
                }
                else if (IsAroundMothership(mothership, march.DestinationX, march.DestinationY))
                {
                    AllianceControl leadingAlliance = mothership.GetLeadingAlliance();

                    if (leadingAlliance != null && player.NetworkAlliance.Tag.Equals(leadingAlliance.networkAllianceTag))
                    {
                        actionLabel.gameObject.SetActive(true);
                        actionLabel.text = string.Format(LanguageContext.GetScriptLanguageEntry("current_control_points", null), leadingAlliance.Points);
                    }
                    else
                    {
                        actionLabel.gameObject.SetActive(true);
                        actionLabel.text = LanguageContext.GetScriptLanguageEntry("contesting_text", null);
                    }
                }

                resourceIcon.gameObject.SetActive(false);
                timerLabel.gameObject.SetActive(false);
            }
        }
        else
        {
            resourceIcon.gameObject.SetActive(false);
            actionLabel.gameObject.SetActive(false);

            timerLabel.gameObject.SetActive(true);
            // Clamped at zero so an overdue stage reads as zero time instead of a negative
            // duration.
            long timeRemaining = Math.Max(0, march.StageCompleteTime - TimerManager.GetServerTimeSeconds());
            timerLabel.text = TimeUtils.GetTimeDurationText(timeRemaining);
        }
    }

    /// <summary>
    /// True when the point lies in the 5×5 block centred on the mothership. With the mothership at
    /// (100, 100), the point (102, 98) is inside and (103, 100) is outside. A null mothership gives
    /// false.
    /// </summary>
    private bool IsAroundMothership(Location mothership, int posX, int posY)
    {
        if (mothership == null)
        {
            return false;
        }
        return Math.Abs(mothership.X - posX) <= 2 && Math.Abs(mothership.Y - posY) <= 2;
    }

    /// <summary>
    /// Outgoing layout: only the outgoing bar shows, and boost is disabled for Rally. The carrier
    /// is looked up on the current player by the march's CarrierId.
    /// </summary>
    private void SetGoing()
    {
        timerBox.SetActive(true);
        SetSidebarOutlineColoursAndTopBar(outgoingColor, outgoingColor, topBarOutgoing);

        objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("travelling_text", null);
        objectiveLabel.color = Color.white;
        objectiveLoadContainer.SetActive(false);

        EnableProgressBars(false, true, false);
        
        Carrier carrier = Player.GetCurrentPlayer().GetCarrier(march.CarrierId.GetUniqueId());

        originLabel.text = GetOriginString(carrier);
        destinationLabel.text = SetDestinationLabel();

        if (march.Intent == MarchIntent.Rally)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, boostButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, boostButton);
        }
    }

    /// <summary>
    /// Rally intents get fixed labels and never read the carrier. Other intents need a non-null
    /// carrier, whose level is shown one-based, so GetLevel() 0 displays as 1.
    /// </summary>
    private string GetOriginString(Carrier carrier)
    {
        if (march.Intent == MarchIntent.JoinRally)
        {
            return LanguageContext.GetScriptLanguageEntry("rally_join_text", null);
        }
        else if (march.Intent == MarchIntent.Rally)
        {
            return LanguageContext.GetScriptLanguageEntry("rally_text", null);
        }
        else
        {
            return LanguageContext.GetScriptLanguageEntry("level_generic_text", null)
                      + " " + (carrier.GetLevel() + 1) + " " + LanguageContext.GetServerLanguageEntry(carrier.GetName());
        }
    }

    /// <summary>
    /// Returns the destination text. A destination name is used only for Rally (enemy colour) and
    /// JoinRally (friendly colour), while other intents fall through. Next come a location name,
    /// then player and city names, then a Secure silo name looked up by coordinates, and finally
    /// bare coordinates such as "12, 34".
    /// </summary>
    private string SetDestinationLabel()
    {
        if (!string.IsNullOrEmpty(march.DestinationName))
        {
            string destinationString = Player.GetDisplayName(march.DestinationName) + " " +
                   "(" + march.DestinationX + ", " + march.DestinationY + ")";

            if (march.Intent == MarchIntent.Rally)
            {
                return TextUtils.AddColorTags(destinationString, TextUtils.enemyHex);
            }
            if (march.Intent == MarchIntent.JoinRally)
            {
                return TextUtils.AddColorTags(destinationString, TextUtils.friendlyHex);
            }
        }

        Location location = MarchValidationUtils.GetDestinationLocation(march);
        RealmCity city = MarchValidationUtils.GetDestinationCity(march);
        
        if (location != null)
        {
            return LanguageContext.GetServerLanguageEntry(location.GetName()) + " " 
                + "(" + march.DestinationX + ", " + march.DestinationY + ")";
        }
        if (city != null)
        {
            return city.player.GetDisplayName() + " " + city.city.GetDisplayName() + " " + 
                "(" + march.DestinationX + ", " + march.DestinationY +")";
        }
        if (march.Intent == MarchIntent.Secure)
        {
            SiloType staticType = GameScene.Get().siloDescription.GetStaticSiloNameFromCoords(march.DestinationX, march.DestinationY);
            return GameScene.GetSiloDescription(staticType) + " " +
                   "(" + march.DestinationX + ", " + march.DestinationY + ")";
        }

        return march.DestinationX + ", " + march.DestinationY;
    }

    /// <summary>
    /// Returning layout: a Gather march carrying currency shows its first currency's amount and
    /// icon in the load container. Only the returning bar shows.
    /// </summary>
    private void SetReturning()
    {
        timerBox.SetActive(true);
        SetSidebarOutlineColoursAndTopBar(returningSidebarColor, returningIconColor, topBarIncoming);

        objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("returning_deployment_text", null);
        objectiveLabel.color = Color.white;

        if (march.Intent == MarchIntent.Gather && march.HasCurrency())
        {
            objectiveLoadContainer.SetActive(true);
            
            Currency currency = march.currencies[0];
            returningLoadValue.text = TextUtils.DisplayShortenedValue(currency.Quantity);
            string currencySprite = EnumUtils.GetCurrencySpriteName(currency.Subtype);
            Sprite actualCurrencySprite = ResourceManager.GetCurrencySpriteResource(currencySprite);
            returningLoadType.sprite = actualCurrencySprite;
        }
        else
        {
            objectiveLoadContainer.SetActive(false);
        }


        EnableProgressBars(false, false, true);

        Carrier carrier = Player.GetCurrentPlayer().GetCarrier(march.CarrierId.GetUniqueId());

        originLabel.text = GetOriginString(carrier);
        destinationLabel.text = SetDestinationLabel();

        if (march.Intent == MarchIntent.Rally)
        {
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, boostButton);
        }
        else
        {
            ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, boostButton);
        }
    }

    /// <summary>
    /// The early block covers intents other than Contest, Gather and Secure. The later
    /// EnableProgressBars call turns the working bar back on for every intent, so that block's
    /// lasting effects are the empty objective text and the hidden timer box.
    /// </summary>
    private void SetWorking()
    {
        if (march.Intent != MarchIntent.Contest && march.Intent != MarchIntent.Gather && march.Intent != MarchIntent.Secure)
        {
            EnableProgressBars(false, false, false);
            objectiveLabel.text = string.Empty;
            timerBox.SetActive(false);
            ButtonUtils.ChangeButtonType(ButtonType.Disabled, boostButton);
        }

        SetSidebarOutlineColoursAndTopBar(workingSidebarColor, workingIconColor, topBarWorking);
        
        if (march.Intent == MarchIntent.Contest)
        {
            objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("contesting_text", null);
        }
        else if (march.Intent == MarchIntent.Secure)
        {
            objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("securing_text", null);
        }
        else if (march.Intent == MarchIntent.Gather)
        {
            objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("gathering_resources_text", null);
        }
        
        objectiveLabel.color = workingSidebarColor;
        objectiveLoadContainer.SetActive(false);

        EnableProgressBars(true, false, false);
        
        Carrier carrier = Player.GetCurrentPlayer().GetCarrier(march.CarrierId.GetUniqueId());
        
        originLabel.text = GetOriginString(carrier);
        destinationLabel.text = SetDestinationLabel();
        ButtonUtils.ChangeButtonType(ButtonType.Disabled, boostButton);
    }

    /// <summary>
    /// Origin is the raw start coordinates because this layout is used when the march has no
    /// carrier. The returning bar shows and boost stays active.
    /// </summary>
    private void SetEvacuating()
    {
        timerBox.SetActive(true);
        SetSidebarOutlineColoursAndTopBar(evacuatingColor, evacuatingColor, topBarIncoming);

        objectiveLabel.text = LanguageContext.GetScriptLanguageEntry("evacuating_text", null);
        objectiveLabel.color = evacuatingColor;
        objectiveLoadContainer.SetActive(false);

        EnableProgressBars(false, false, true);

        originLabel.text = march.StartX + ", " + march.StartY;
        destinationLabel.text = SetDestinationLabel();

        ButtonUtils.ChangeButtonType(ButtonType.PrimaryActive, boostButton);
    }

    /// <summary>
    /// Argument order is working, outgoing, returning, unlike the outgoing-first order the slider
    /// fields are declared in.
    /// </summary>
    private void EnableProgressBars(bool enableWorking, bool enableOutgoing, bool enableReturning)
    {
        workingProgressBar.gameObject.SetActive(enableWorking);
        outgoingProgressBar.gameObject.SetActive(enableOutgoing);
        returningProgressBar.gameObject.SetActive(enableReturning);
    }

    /// <summary>
    /// 230 lies between the collapsed height 215 and the expanded height 320, so any taller row is
    /// treated as expanded.
    /// </summary>
    private void ExpandButtonOnClick()
    {
        RectTransform rec1 = (RectTransform)transform;
        if (rec1.sizeDelta.y > 230)
        {
            Collapse();
        }
        else
        {
            Expand();
        }
    }

    private void Collapse()
    {
        Resize(false, 215, 90);
    }

    private void Expand()
    {
        Resize(true, 320, 0);
    }

    /// <summary>
    /// Both sizeDelta and LayoutElement.minHeight are set so a parent layout group keeps the new
    /// height; the object must carry a LayoutElement. The arrow sits at 90° collapsed and 0°
    /// expanded.
    /// </summary>
    private void Resize(bool isExpand, float height, float zAngle)
    {
        // Activate or de-active the detail items depending on the expansion state.
        goToButton.gameObject.SetActive(isExpand);
        boostButton.gameObject.SetActive(isExpand);
        infoBox.SetActive(isExpand);

        // Set the rect transform's height to the value indicated by isExpand.
        RectTransform rect1 = (RectTransform)transform;
        rect1.sizeDelta = new Vector2(rect1.sizeDelta.x, height);
        gameObject.GetComponent<LayoutElement>().minHeight = height;

        // Rotate the arrow indicator to point accordingly to the expansion state.
        expandIndicator.gameObject.transform.eulerAngles = new Vector3(0, 0, zAngle);
    }

    /// <summary>
    /// The deployment panel closes before the map zooms. Moving marches are placed by interpolating
    /// along their leg, so start (10, 10), destination (20, 30) and progress 0.5 give (15, 20), and
    /// the int casts truncate. Destination stage only closes the panel.
    /// </summary>
    private void GoToButtonOnClick()
    {
        parentPanel.OnDeploymentButtonCloseClick();

        WorldSelectionController selection = WorldSelectionController.GetSelectionController();

        if (march.Stage == MarchStage.Interacting)
        {
            selection.controller.ZoomToLocation(march.DestinationX, march.DestinationY);
        }
        else if (march.Stage == MarchStage.Marching)
        {
            Vector2 location = CurrentMarchPosition(new Vector2(march.StartX, march.StartY), new Vector2(march.DestinationX, march.DestinationY), march.GetProgress());
            selection.controller.ZoomToLocation((int) location.x, (int) location.y);
        }
        else if (march.Stage == MarchStage.Returning)
        {
            Vector2 location = CurrentMarchPosition(new Vector2(march.DestinationX, march.DestinationY), new Vector2(march.StartX, march.StartY), march.GetProgress());
            selection.controller.ZoomToLocation((int) location.x, (int) location.y);
        }
    }

    private void BoostButtonOnClick()
    {
        // The boost panel gets this march and a null second argument, then is shown.
        parentPanel.marchBoostPanel.Init(march, null);
        ActivityManager.Show(parentPanel.marchBoostPanel, true);
    }

    /// <summary>
    /// Rally marches use the HUD rally panel, and only if it exists; all other marches open the
    /// parent's troop information popup.
    /// </summary>
    private void InfoButtonOnClick()
    {
        if (march.Intent == MarchIntent.Rally)
        {
            UIController controller = UIController.GetUIController();
            
            if(controller.mainHudPanel.rallyTroopInformationPanel != null)
            {
                controller.mainHudPanel.rallyTroopInformationPanel.Init(march, true);
                ActivityManager.Show(controller.mainHudPanel.rallyTroopInformationPanel, false);
            }
        }
        else
        {
            parentPanel.troopInformationPanel.Init(march);
            ActivityManager.Show(parentPanel.troopInformationPanel, PanelType.Popup, false);
        }
    }

    private void RemoveFromPanel()
    {
        parentPanel.RemoveItemFromList(gameObject);
    }

    /// <summary>
    /// Linear interpolation with no clamp, so a progress above 1 places the point past the end.
    /// </summary>
    Vector2 CurrentMarchPosition(Vector2 startPos, Vector2 end, float progress)
    {
        return startPos + progress * (end - startPos);
    }

    /// <summary>
    /// On first activation OnEnable runs before Init, so the null check skips it; later re-enables
    /// rebuild the row and restart its loops.
    /// </summary>
    public void OnEnable()
    {
        if (march != null)
        {
            ReInit();
        }
    }

    /// <summary>
    /// Stops both loops so a hidden row does not tick; ReInit in OnEnable starts them again.
    /// </summary>
    public void OnDisable()
    {
        if (IsInvoking("CheckForDestinationInformation"))
        {
            CancelInvoke("CheckForDestinationInformation");
        }
        if(IsInvoking("HandleTimer"))
        {
            CancelInvoke("HandleTimer");
        }
    }
}
