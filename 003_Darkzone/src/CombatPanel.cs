/*
 * Plays a timed, animated replay of a battle whose result is already known, then passes the same
 * CombatDisplayData on to the results panel. SetDisplayData must be called before Show. Activating
 * the object runs OnEnable, which reads that data, builds the first tier of unit cards for each
 * side and starts CombatRoutine. The routine alternates LossesRoutine and CheckAnnihilatedRoutine:
 * losses are scaled from each unit's initial and final values, and when a side's shown tier is
 * wiped out its next tier, or finally its hero, slides in. Tier counters, the defender's
 * defenses-then-units state and the lowest surviving tiers are shared fields that these steps read
 * and advance, and OnDisable destroys the spawned cards and resets the counters for the next
 * showing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

using MeltaTro.Scene;

using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

using MeltaTro.Data;


/// <summary>
/// Window that drives the combat replay on a world-space canvas; it overrides BlockInput to return
/// true.
/// </summary>
public class CombatPanel : WindowPanel
{
    /// <summary>
    /// Rich-text opening tags for the alliance tag, which PopulatePlayerName closes with
    /// &lt;/color&gt;. Which tag a side gets depends on whether the local player is the attacker.
    /// </summary>
    static string ENEMY_COLOR = "<color=#FF2717>";
    static string FRIENDLY_COLOR = "<color=#50D8FF>";

    /// <summary>
    /// Highest tier index. Tier counters are clamped to it, the lowest-surviving searches start
    /// from it, and a side that falls back to its hero has its tier set to it, so hero losses are
    /// computed at tier MaxTier.
    /// </summary>
    public static int MaxTier = 5;

    /// <summary>
    /// Death animation: a card fades to DeathColor (its slider background to black) over
    /// DeathFadeTime, then blinks DeathFlashes times, each blink being a fade out and a fade in of
    /// DeathFlashInterval each. With these values the whole effect lasts 0.5 + 3 × 0.3 = 1.4
    /// seconds.
    /// </summary>
    static Color DeathColor = new Color(0.6f, 0.2f, 0.2f);
    static Color DeathColorBlack = new Color(0f, 0f, 0f);
    static int DeathFlashes = 3;
    static float DeathFadeTime = 0.5f;
    static float DeathFlashInterval = 0.15f;

    /// <summary>
    /// Duration of every slide in or out of the side, tier and hero panels; several coroutines wait
    /// for this value, or half of it, before continuing.
    /// </summary>
    static float PanelMoveTime = 1f;

    static float SliderMoveTime = 0.5f;

    /// <summary>
    /// Hero status stamp: it waits StampDelayTime, then shrinks from StampZoomScale to 1 over
    /// StampZoomScaleTime while fading from clear to white over StampColorFadeTime, with the fade
    /// starting together with the shrink.
    /// </summary>
    static float StampColorFadeTime = 1.5f;
    static float StampZoomScaleTime = 0.5f;
    static float StampDelayTime = 0.5f;

    static Vector3 StampZoomScale = new Vector3(20f, 20f, 20f);

    /// <summary>
    /// Orthographic size used while the replay is shown; Show saves the camera's previous size in
    /// currentCameraSize and Hide puts it back.
    /// </summary>
    static float CameraSizeCombat = 300f;

    /// <summary>
    /// The field values are keys looked up with LanguageContext.GetScriptLanguageEntry when the
    /// side labels are built.
    /// </summary>
    [Translate("ATTACKER")] private static readonly string attackerDisplayText = "attacker_display_text";
    [Translate("DEFENDER")] private static readonly string defenderDisplayText = "defender_display_text";

    public Canvas gameCanvas3D;

    public GameObject attackerPanel;
    public GameObject defenderPanel;

    public Image attackerImage;
    public Image attackerSubImage;
    public Text attackerText;

    public Image defenderImage;
    public Image defenderSubImage;
    public Text defenderText;


    public GameObject attackerTierPanel;
    public GameObject defenderTierPanel;
    public Transform attackerScrollArea;
    public Transform defenderScrollArea;
    /// <summary>
    /// Template card: SpawnCombatUIPrefabs instantiates one copy per displayed unit, and Awake
    /// reads the template's health and count bar positions as the resting spots for every copy.
    /// </summary>
    public CombatUnit combatUnit;

    public CombatHero attackerCombatHero;
    public CombatHero defenderCombatHero;
    public GameObject heroStatusDead;
    public GameObject heroStatusCaptured;

    public CombatDotPanel combatDotPanel;

    public Button skipButton;

    /// <summary>
    /// Set in OnEnable before the names are populated; it selects friendly or enemy colours, styles
    /// and hue-shift material for both sides.
    /// </summary>
    private bool isCurrentPlayerAttacker;

    private CombatUnit.CombatUnitStyle attackerStyle;
    private CombatUnit.CombatUnitStyle defenderStyle;

    /// <summary>
    /// Cards currently on screen for each side's shown tier. They are destroyed and the list is
    /// cleared when that tier is wiped out and again in OnDisable.
    /// </summary>
    private List<CombatUnit> attackerCombatUnits = new List<CombatUnit>();
    private List<CombatUnit> defenderCombatUnits = new List<CombatUnit>();

    /// <summary>
    /// Tier whose cards the attacker is currently showing. It starts at 1 and ResetTier restores it
    /// to 1, while the defender counter starts at 0.
    /// </summary>
    private int currentAttackerTier = 1;

    /// <summary>
    /// displayData is the input given through SetDisplayData; combatDisplayData is the per-tier
    /// view built from it in PopulateLocalData and set to null in OnDisable.
    /// </summary>
    private CombatDisplayData displayData;
    private CombatResultDisplay combatDisplayData;

    private MarchHero attackerHero;
    private MarchHero defenderHero;

    /// <summary>
    /// Stamp objects created by HeroStatusStamp, kept so the clear methods can destroy them
    /// together with the cards.
    /// </summary>
    private GameObject attackerHeroStamp;
    private GameObject defenderHeroStamp;

    /// <summary>
    /// Controls the round loop in CombatRoutine; it is set by the initial check there and by
    /// CheckAnnihilatedRoutine.
    /// </summary>
    private bool isEndOfCombat;

    /// <summary>
    /// Resting positions captured in Awake. The matching offsets park panels off-screen in
    /// InitPanel and TierPanelsOffRoutine, and the slide-in tweens bring them back to these spots.
    /// </summary>
    private Vector2 attackerPanelDefaultPos;
    private Vector2 defenderPanelDefaultPos;
    private float panelOffsetX;

    private Vector2 attackerTierPanelDefaultPos;
    private Vector2 defenderTierPanelDefaultPos;
    private float tierPanelOffsetX;
    private float tierPanelOffsetY;

    private Vector2 attackerHeroPanelDefaultPos;
    private Vector2 defenderHeroPanelDefaultPos;
    private float heroPanelOffsetX;

    private Vector2 combatUnitHealthDefaultPos;
    private Vector2 combatUnitCountDefaultPos;
    private float combatUnitOffsetX;

    /// <summary>
    /// Totals from the combat result. They are passed to the dot panel and used to decide whether a
    /// side with no hero has nothing to fight with at all.
    /// </summary>
    private long attackerTotalUnitCount;
    private long defenderTotalUnitCount;

    private float currentCameraSize;

    /// <summary>
    /// Switches from the normal UI to the combat view: hides the scene's UI canvas, points the
    /// world-space canvas at the main camera, zooms the camera to CameraSizeCombat after saving its
    /// size, and turns off the vignette if the camera has one. Activating this object runs
    /// OnEnable, which starts the replay, so displayData must already be set. If the scene or its
    /// UI canvas is missing, the method logs and returns before changing anything.
    /// </summary>
    public void Show()
    {
        AbstractScene scene = (AbstractScene)GameManager.GetSceneManagerHelper().GetScene();
        if (scene == null)
        {
            LogUtils.LogError("Scene is not set.");
            return;    
        }

        Canvas uiCanvas = scene.GetUiCanvas();
        if (uiCanvas == null)
        {
            LogUtils.LogWarning("Canvas is not set.");
            return;    
        }

        uiCanvas.gameObject.SetActive(false);

        gameCanvas3D.worldCamera = Camera.main;

        currentCameraSize = Camera.main.orthographicSize;
        Camera.main.orthographicSize = CameraSizeCombat;

        VignetteZENMEZO vignette = gameCanvas3D.worldCamera.GetComponent<VignetteZENMEZO>();
        if (vignette != null)
        {
            vignette.enabled = false;
        }

        gameCanvas3D.gameObject.SetActive(true);
        gameObject.SetActive(true);

        MusicManager.Instance.SetMusic(MusicManager.MusicType.Combat);
    }

    /// <summary>
    /// Undoes Show: restores the saved camera size, the UI canvas and the vignette, then
    /// deactivates the combat canvas and this object. Deactivation runs OnDisable and, as Unity
    /// does for inactive objects, stops this component's running coroutines. The method returns
    /// early the same way Show does when the scene or UI canvas is missing.
    /// </summary>
    private void Hide()
    {
        AbstractScene scene = (AbstractScene)GameManager.GetSceneManagerHelper().GetScene();
        if (scene == null)
        {
            LogUtils.LogError("Scene is not set.");
            return;
        }

        Canvas uiCanvas = scene.GetUiCanvas();
        if (uiCanvas == null)
        {
            LogUtils.LogWarning("Canvas is not set.");
            return;
        }

        // currentCameraSize is only written in Show, so this restore depends on Show having run
        // first.
        Camera.main.orthographicSize = currentCameraSize;

        uiCanvas.gameObject.SetActive(true);

        VignetteZENMEZO vignette = gameCanvas3D.worldCamera.GetComponent<VignetteZENMEZO>();
        if (vignette != null)
        {
            vignette.enabled = true;
        }

        gameCanvas3D.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Caches once, from the layout in the scene, every value the animations need: the default
    /// positions of the side, tier and hero panels, the distances used to park them off-screen, and
    /// the resting positions of the template card's bars.
    /// </summary>
    void Awake()
    {
        attackerPanelDefaultPos = attackerPanel.GetComponent<RectTransform>().anchoredPosition;
        defenderPanelDefaultPos = defenderPanel.GetComponent<RectTransform>().anchoredPosition;

        // The side panels are parked twice the attacker's default x away. With a default x of 150
        // the offset is 300, so InitPanel places the attacker panel at -150 and the defender at
        // its own x + 300.
        panelOffsetX = attackerPanelDefaultPos.x * 2f;

        attackerTierPanelDefaultPos = attackerTierPanel.GetComponent<RectTransform>().anchoredPosition;
        defenderTierPanelDefaultPos = defenderTierPanel.GetComponent<RectTransform>().anchoredPosition;

        // Tier panels move sideways by twice the attacker's x plus the panel width (x 50 and width
        // 400 give 500). When a tier is wiped out they drop by the full canvas height.
        tierPanelOffsetX = attackerTierPanelDefaultPos.x * 2f + attackerTierPanel.GetComponent<RectTransform>().rect.width;
        tierPanelOffsetY = gameCanvas3D.GetComponent<RectTransform>().rect.height;

        float screenArea = gameCanvas3D.GetComponent<RectTransform>().sizeDelta.x;
        // Space left on one side of the dot panel after removing the outer margins. For example,
        // canvas 1920, dot panel 1000 and margin x 60 give (1920 − 1000 − 120) × 0.5 = 400, and a
        // 500-wide tier panel is then scaled to 0.8.
        float combatPanelSideArea = (screenArea - combatDotPanel.GetComponent<RectTransform>().rect.width - (attackerTierPanelDefaultPos.x * 2f)) * 0.5f;
        float panelScale = combatPanelSideArea / attackerTierPanel.GetComponent<RectTransform>().rect.width;
        // Scaling is applied only when it shrinks the panels; a value of 1 or more, or 0 or below,
        // leaves the authored scale unchanged.
        if (panelScale > 0f && panelScale < 1f)
        {
            attackerTierPanel.GetComponent<RectTransform>().localScale = new Vector3(panelScale, panelScale, 1f);
            defenderTierPanel.GetComponent<RectTransform>().localScale = new Vector3(panelScale, panelScale, 1f);
        }


        attackerHeroPanelDefaultPos = attackerCombatHero.GetComponent<RectTransform>().anchoredPosition;
        defenderHeroPanelDefaultPos = defenderCombatHero.GetComponent<RectTransform>().anchoredPosition;

        heroPanelOffsetX = attackerHeroPanelDefaultPos.x * 2f;

        combatUnitHealthDefaultPos = combatUnit.unitHealth.GetComponent<RectTransform>().anchoredPosition;
        combatUnitCountDefaultPos = combatUnit.unitCount.GetComponent<RectTransform>().anchoredPosition;
        // The health and count bars on each new card start one tier-panel width further out and
        // slide to their resting spot in PanelsOnRoutine.
        combatUnitOffsetX = attackerTierPanel.GetComponent<RectTransform>().rect.width;
    }

    /// <summary>
    /// Runs whenever Show activates the panel, and the order of steps matters.
    /// isCurrentPlayerAttacker must be known before names and styles are set. InitPanel resets the
    /// defender state that card population reads. PopulateLocalData must build combatDisplayData
    /// before the first tier of each side is spawned. The two results record whether each side
    /// opened with cards or must open with its hero.
    /// </summary>
    void OnEnable()
    {
        isCurrentPlayerAttacker = MeltaTro.Data.Player.GetCurrentPlayer().UniqueId == displayData.ownerUid;

        PopulatePlayerName(displayData.ownerName, displayData.allianceTag, true);
        PopulatePlayerName(displayData.targetOwnerName, displayData.targetAllianceTag, false);
        InitPanel();
        PopulateLocalData();
        attackerHasInitialUnits = PopulateAttackerCombatUnits();
        defenderHasInitialUnits = PopulateDefenderCombatUnits();


        StartCoroutine(CombatRoutine());
    }

    /// <summary>
    /// Puts every panel at its off-screen start and sets the hero cards back to white, since an
    /// earlier death animation may have tinted them. Unit cards need no reset because they are
    /// created again each time.
    /// </summary>
    private void InitPanel()
    {
        isEndOfCombat = false;
        // Unset makes the first defender population start with defenses.
        currentDefenderState = DefenderState.Unset;

        attackerPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(attackerPanelDefaultPos.x - panelOffsetX, attackerPanelDefaultPos.y);
        defenderPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(defenderPanelDefaultPos.x + panelOffsetX, defenderPanelDefaultPos.y);

        attackerTierPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2((attackerTierPanelDefaultPos.x - tierPanelOffsetX), attackerTierPanelDefaultPos.y);
        defenderTierPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(defenderTierPanelDefaultPos.x + tierPanelOffsetX, defenderTierPanelDefaultPos.y);

        attackerCombatHero.GetComponent<RectTransform>().anchoredPosition = new Vector2(attackerHeroPanelDefaultPos.x - heroPanelOffsetX, attackerHeroPanelDefaultPos.y);
        defenderCombatHero.GetComponent<RectTransform>().anchoredPosition = new Vector2(defenderHeroPanelDefaultPos.x + heroPanelOffsetX, defenderHeroPanelDefaultPos.y);

        attackerCombatHero.backgroundImage.color = Color.white;
        attackerCombatHero.heroImage.color = Color.white;
        attackerCombatHero.hudLevelImage.color = Color.white;
        attackerCombatHero.heroLevel.color = Color.white;
        attackerCombatHero.sliderBackgroundImage.color = Color.white;
        attackerCombatHero.heroName.color = Color.white;
        attackerCombatHero.heroNameBackgroundImage.color = Color.white;

        defenderCombatHero.backgroundImage.color = Color.white;
        defenderCombatHero.heroImage.color = Color.white;
        defenderCombatHero.hudLevelImage.color = Color.white;
        defenderCombatHero.heroLevel.color = Color.white;
        defenderCombatHero.sliderBackgroundImage.color = Color.white;
        defenderCombatHero.heroName.color = Color.white;
        defenderCombatHero.heroNameBackgroundImage.color = Color.white;

        combatDotPanel.Hide();
    }

    public override bool BlockInput()
    {
        return true;
    }

    /// <summary>
    /// Must be called before Show, because OnEnable dereferences displayData at once.
    /// </summary>
    public void SetDisplayData(CombatDisplayData displayData)
    {
        this.displayData = displayData;
    }

    /// <summary>
    /// Sets one side's icon, material, card style and label. The label is the localized side name,
    /// then the player name in white, then, when allianceTag is not null, the tag in brackets
    /// coloured friendly or enemy from the local player's point of view. The attacker always uses
    /// the outpost background and gets the hue shift only when it is not the local player.
    /// </summary>
    private void PopulatePlayerName(string PlayerName, string allianceTag, bool isAttacker)
    {
        MarchResources march = ResourceManager.GetMarchResources();
        if (isAttacker)
        {
            attackerStyle = (isCurrentPlayerAttacker) ? CombatUnit.CombatUnitStyle.Player : CombatUnit.CombatUnitStyle.EnemyPlayer;

            attackerImage.sprite = march.iconOutpostBackground;
            attackerImage.material = (isCurrentPlayerAttacker) ? null : march.defenderHueShift;
            string color = (isCurrentPlayerAttacker) ? FRIENDLY_COLOR : ENEMY_COLOR;

            attackerText.text = LanguageContext.GetScriptLanguageEntry(attackerDisplayText) + "\n<color=#FFFFFF>" + PlayerName + "</color>";
            if(allianceTag != null)
            {
                attackerText.text += color + " [" + allianceTag + "]</color>";
            }
        }
        else
        {
            // The defender's look is chosen by the first non-null of citySubtype and
            // locationSubtype; with neither, it is drawn as an enemy dropship. City types other
            // than home and outpost, and location types not listed below, leave the defender
            // images and defenderStyle as they were.
            if (displayData.citySubtype != null)
            {
                defenderStyle = (isCurrentPlayerAttacker) ? CombatUnit.CombatUnitStyle.EnemyPlayer : CombatUnit.CombatUnitStyle.Player;

                switch (EnumUtils.GetCityType(displayData.citySubtype))
                {
                    case CityType.home:
                        defenderImage.sprite = march.iconCityBackground;
                        defenderImage.material = (isCurrentPlayerAttacker) ? march.defenderHueShift : null;

                        defenderSubImage.sprite = march.iconCity;
                        break;
                    case CityType.outpost:
                        defenderImage.sprite = march.iconOutpostBackground;
                        defenderImage.material = (isCurrentPlayerAttacker) ? march.defenderHueShift : null;
                        // Outposts whose core subtype is exactly "outpost_harvest" get the harvest
                        // icon; any other value gets the strategic icon.
                        defenderSubImage.sprite = (displayData.cityCoreSubtype.Equals("outpost_harvest")) ? march.iconOutpostHarvest : march.iconOutpostStrategic;
                        break;
                    default:
                        break;
                }
            }
            else if (displayData.locationSubtype != null)
            {
                WorldLocationBaseType worldLocationBaseType = EnumUtils.GetWorldLocationBaseType(displayData.locationSubtype);
                if (worldLocationBaseType == WorldLocationBaseType.Aliens)
                {
                    defenderStyle = CombatUnit.CombatUnitStyle.Alien;

                    defenderImage.sprite = march.iconAlienBackground;
                    defenderImage.material = null;

                    defenderSubImage.sprite = march.iconAlien;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.BlackOpsSector)
                {
                    defenderStyle = CombatUnit.CombatUnitStyle.BlackOps;

                    defenderImage.sprite = march.iconBlackOpsBackground;
                    defenderImage.material = null;

                    defenderSubImage.sprite = march.iconBlackOps;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.CrashedDropship)
                {
                    defenderStyle = CombatUnit.CombatUnitStyle.CrashedDropship;

                    defenderImage.sprite = march.iconCrashedDropshipBackground;
                    defenderImage.material = null;
                    defenderSubImage.sprite = march.iconCrashedDropship;
                }
                else if (worldLocationBaseType == WorldLocationBaseType.CovertTestingStation)
                {
                    // Covert testing stations reuse the black-ops style and background and differ
                    // only in the sub-icon.
                    defenderStyle = CombatUnit.CombatUnitStyle.BlackOps;

                    defenderImage.sprite = march.iconBlackOpsBackground;
                    defenderImage.material = null;
                    
                    defenderSubImage.sprite = march.iconCovertTestingStationCropped;
                }
            }
            else
            {
                // With neither a city nor a location subtype, the defender is drawn as an enemy
                // player with the dropship icon, whichever side the local player is on.
                defenderStyle = CombatUnit.CombatUnitStyle.EnemyPlayer;

                defenderImage.sprite = march.iconOutpostBackground;
                defenderImage.material = march.defenderHueShift;
                defenderSubImage.sprite = march.iconDropship;
            }

            // The colour choice is reversed from the attacker's: if the local player attacks, the
            // defender's tag is enemy-coloured.
            string color = (isCurrentPlayerAttacker) ? ENEMY_COLOR : FRIENDLY_COLOR;
            defenderText.text = LanguageContext.GetScriptLanguageEntry(defenderDisplayText) + "\n <color=#FFFFFF>" + PlayerName + "</color>";
            if (allianceTag != null)
            {
                defenderText.text += color + " [" + allianceTag + "]</color>";
            }
        }
    }

    /// <summary>
    /// Loads the fields the rounds use from the combat result: the per-tier display data, total
    /// unit counts, lowest surviving tiers, the heroes and their final health. It then initialises
    /// the dot panel with these values.
    /// </summary>
    private void PopulateLocalData()
    {
        combatDisplayData = displayData.GetCombatDisplay();

        // Both minima start at MaxTier, so DetermineLowestSurviving can only lower them; a side
        // with no survivor keeps MaxTier.
        lowestSurvivingAttackerTier = lowestSurvivingDefenderTier = MaxTier;

        attackerTotalUnitCount = displayData.combatResult.attacker.GetTotalUnits();
        defenderTotalUnitCount = displayData.combatResult.defender.GetTotalUnits();

        DetermineLowestSurviving(combatDisplayData.attacker, true);
        DetermineLowestSurviving(combatDisplayData.defender, false);

        attackerHero = displayData.combatResult.attacker.GetHero();
        attackerCombatHero.SetFinalHealth(displayData.combatResult.attacker.heroHealth);

        defenderHero = displayData.combatResult.defender.GetHero();
        defenderCombatHero.SetFinalHealth(displayData.combatResult.defender.heroHealth);

        combatDotPanel.Init(isCurrentPlayerAttacker, attackerTotalUnitCount, defenderTotalUnitCount, attackerHero != null, defenderHero != null, displayData);
    }

    /// <summary>
    /// Tier the defender is showing. It starts at 0 and moves on only after that tier's non-defense
    /// units have been shown (see PopulateUnitPanel).
    /// </summary>
    private int currentDefenderTier = 0;

    private int lowestSurvivingAttackerTier;
    private int lowestSurvivingDefenderTier;
    /// <summary>
    /// True when the defender's lowest surviving tier has at least one surviving defense unit. It
    /// blocks the attacker's reduced losses in SetTierLoss and SetHeroLoss.
    /// </summary>
    private bool lowestSurvivingDefenderTierIsDefence;

    /// <summary>
    /// Which half of the defender's current tier comes next. Unset is the start state. Units is set
    /// after a tier's defenses were handled, so the next population shows that tier's other units.
    /// Defenses is set after those units were shown, so the next wipe-out moves to the next tier
    /// and shows its defenses.
    /// </summary>
    enum DefenderState
    {
        Unset,
        Units,
        Defenses
    };
    private DefenderState currentDefenderState;

    /// <summary>
    /// Scans every unit of every tier and lowers the side's lowest-surviving-tier field for each
    /// survivor in a lower tier. For the defender it also records whether that lowest tier holds a
    /// surviving defense unit. For example, survivors at tier 3 (regular), then tier 2 (regular),
    /// then tier 2 (defense) end with tier 2 and the flag true, because the last branch sets the
    /// flag for a survivor at the same tier.
    /// </summary>
    private void DetermineLowestSurviving(CombatDisplayArmy army, bool attacker)
    {
        for (int i = 0; i < army.tiers.Count; i++)
        {
            CombatDisplayUnitTier tier = army.tiers[i];
            for (int j = 0; j < tier.units.Count; j++)
            {
                CombatDisplayUnit unit = tier.units[j];

                if (unit.IsSurvivor())
                {
                    int temp = tier.GetTier();
                    if (attacker && temp < lowestSurvivingAttackerTier)
                    {
                        lowestSurvivingAttackerTier = temp;
                    }
                    else if (!attacker && temp < lowestSurvivingDefenderTier)
                    {
                        lowestSurvivingDefenderTier = temp;
                        lowestSurvivingDefenderTierIsDefence = unit.unit.IsDefenseUnit();
                    }
                    else if (!attacker && temp == lowestSurvivingDefenderTier && !lowestSurvivingDefenderTierIsDefence && unit.unit.IsDefenseUnit())
                    {
                        lowestSurvivingDefenderTierIsDefence = true;
                    }
                }
            }
        }
    }

    private long CalculateUnitCounterPerTier(MarchArmy army, List <Unit> aliveTierList, List <Unit> deadTierList)
    {
        long unitCount = 0;

        List<MarchTroopCombatData> tiers = army.troopData;
        for (int i = 0; i < tiers.Count; i++)
        {
            MarchTroopCombatData tier = tiers[i];

            for (int j = 0; j < tier.units.Count; j++)
            {
                Unit unit = tier.units[j];
                aliveTierList.Add(unit);
            }

            for (int j = 0; j < tier.units.Count; j++)
            {
                Unit unit = tier.units[j];
                deadTierList.Add(unit);
            }
        }

        return unitCount;
    }

    /// <summary>
    /// Merges every unit from all dictionary entries into localUnitsListByTierAndType and returns
    /// the total quantity added. An entry whose tier and unit subtype match a list item has its
    /// quantity added to that item in place; an unmatched entry is added as a new Unit built with
    /// Unit.Create.
    /// </summary>
    private long CalculateUnitCountsPerTier(Dictionary<long, List<Unit>> unitDictionaryList, List<Unit> localUnitsListByTierAndType)
    {
        long unitCount = 0;

        bool exists = false;

        foreach (KeyValuePair<long, List<Unit>> entry in unitDictionaryList)
        {
            for (int i = 0; i < entry.Value.Count; i++)
            {
                exists = false;
                for (int k = 0; k < localUnitsListByTierAndType.Count; k++)
                {
                    if (localUnitsListByTierAndType[k].Tier == entry.Value[i].Tier && localUnitsListByTierAndType[k].UnitType.Subtype.Equals(entry.Value[i].UnitType.Subtype))
                    {
                        localUnitsListByTierAndType[k].Quantity += entry.Value[i].Quantity;
                        unitCount += entry.Value[i].Quantity;
                        exists = true;
                        break;
                    }
                }

                if (!exists)
                {
                    Unit unit = Unit.Create(entry.Value[i].Subtype, 0, entry.Value[i].Quantity);
                    localUnitsListByTierAndType.Add(unit);
                    unitCount += unit.Quantity;
                }
            }
        }

        return unitCount;
    }

    /// <summary>
    /// Set in OnEnable. False means that side's first tier search found nothing, so CombatRoutine
    /// opens with its hero instead, if it has one.
    /// </summary>
    private bool attackerHasInitialUnits = false;
    private bool defenderHasInitialUnits = false;

    /// <summary>
    /// Makes up to MaxTier − currentAttackerTier attempts to spawn a tier of attacker cards and
    /// returns true at the first tier that had any. The loop variable only counts attempts, because
    /// PopulateUnitPanel itself moves currentAttackerTier past a missing or empty tier. Starting at
    /// 1 with MaxTier 5, this tries tiers 1 to 4; starting at MaxTier, it makes no attempt and
    /// returns false.
    /// </summary>
    private bool PopulateAttackerCombatUnits()
    {
        int count;
        for (count = currentAttackerTier; count < MaxTier; count++)
        {
            if (PopulateUnitPanel(attackerScrollArea, true))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Runs the same search for the defender, counting attempts from currentDefenderTier. An
    /// attempt that shows a tier's defenses returns true at once, before that tier's other units
    /// are shown.
    /// </summary>
    private bool PopulateDefenderCombatUnits()
    {
        int count;
        for (count = currentDefenderTier; count < MaxTier; count++)
        {
            if (PopulateUnitPanel(defenderScrollArea, false))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Spawns the cards for one tier of one side and returns whether any were spawned. A missing or
    /// empty tier moves that side's tier counter on by one. A tier that produced cards leaves the
    /// counter where it is, and CheckAnnihilatedRoutine advances it after those cards are wiped
    /// out.
    /// </summary>
    private bool PopulateUnitPanel(Transform transform, bool isAttacker)
    {
        if (isAttacker)
        {
            CombatDisplayArmy army = combatDisplayData.GetArmy(isAttacker);
            CombatDisplayUnitTier tier = army.GetTier(currentAttackerTier);


            if (tier == null)
            {
                currentAttackerTier++;
                return false;
            }

            for (int i = 0; i < tier.units.Count; i++)
            {
                CombatDisplayUnit unit = tier.units[i];
                SpawnCombatUIPrefabs(transform, isAttacker, unit);
            }

            bool hasUnits = tier.units.Count > 0;
            if (!hasUnits)
            {
                currentAttackerTier++;
            }

            return hasUnits;
        }
        else
        {
            CombatDisplayArmy army = combatDisplayData.GetArmy(isAttacker);
            CombatDisplayUnitTier tier = army.GetTier(currentDefenderTier);

            if (tier == null)
            {
                currentDefenderTier++;
                return false;
            }

            // Defender tiers are shown in two waves, defenses first. Example: tier 0 holds one
            // defense and two other units. The first call shows the defense and sets Units. After
            // it is wiped out, the tier is kept and the next call skips this block, shows the two
            // units and sets Defenses. Only the wipe-out after that moves to tier 1. A tier
            // without defenses falls through to its units in the same call.
            if (currentDefenderState == DefenderState.Unset || currentDefenderState == DefenderState.Defenses)
            {
                bool hasDefenses = false;

                for (int i = 0; i < tier.units.Count; i++)
                {
                    CombatDisplayUnit unit = tier.units[i];
                    if (unit.unit.IsDefenseUnit())
                    {
                        SpawnCombatUIPrefabs(transform, isAttacker, unit);
                        hasDefenses = true;
                    }
                }

                currentDefenderState = DefenderState.Units;
                
                if (hasDefenses)
                {
                    return true;
                }
            }

            bool hasUnits = false;

            for (int i = 0; i < tier.units.Count; i++)
            {
                CombatDisplayUnit unit = tier.units[i];
                if (!unit.unit.IsDefenseUnit())
                {
                    SpawnCombatUIPrefabs(transform, isAttacker, unit);
                    hasUnits = true;
                }
            }

            // Marks the tier as finished, so the next wipe-out advances currentDefenderTier.
            currentDefenderState = DefenderState.Defenses;

            // A tier whose second wave is empty moves on here. Because the state is already
            // Defenses, the next attempt starts the following tier with its defenses.
            if (!hasUnits)
            {
                currentDefenderTier++;
            }
            
            return hasUnits;
        }
    }

    /// <summary>
    /// Instantiates the template card under the given scroll area, fills it from the display unit,
    /// styles it by side and adds it to that side's list. LossesRoutine, CheckAnnihilatedRoutine
    /// and the clear methods all work from these lists.
    /// </summary>
    private void SpawnCombatUIPrefabs(Transform transform, bool IsAttacker, CombatDisplayUnit displayUnit)
    {
        GameObject DisplayUnit = UnityUtils.InstantiateFromPrefab(this.combatUnit.gameObject, transform);
        CombatUnit combatUnit = DisplayUnit.GetComponent<CombatUnit>();
        combatUnit.SetCombatUnitData(displayUnit);
        combatUnit.InitVisuals((IsAttacker) ? attackerStyle : defenderStyle);

        if (IsAttacker)
        {
            attackerCombatUnits.Add(combatUnit);
        }
        else
        {
            defenderCombatUnits.Add(combatUnit);
        }
    }

    /// <summary>
    /// Runs when Hide deactivates the panel and restores the state OnEnable expects: no spawned
    /// cards or stamps, no per-tier data, tiers back to 1 and 0, and both hero cards inactive.
    /// </summary>
    void OnDisable()
    {
        ClearAttackerPrefabs();
        ClearDefenderPrefabs();
        ClearInternalLists();
        ResetTier();
        ResetPanels();
    }

    private void ClearAttackerPrefabs()
    {
        for (int i = 0; i < attackerCombatUnits.Count; i++)
        {
            Destroy(attackerCombatUnits[i].gameObject);
        }
        attackerCombatUnits.Clear();

        Destroy(attackerHeroStamp);
    }

    private void ClearDefenderPrefabs()
    {
        for (int i = 0; i < defenderCombatUnits.Count; i++)
        {
            Destroy(defenderCombatUnits[i].gameObject);
        }
        defenderCombatUnits.Clear();

        Destroy(defenderHeroStamp);
    }

    private void ClearInternalLists()
    {
        combatDisplayData = null;
    }

    private void ResetTier()
    {
        currentAttackerTier = 1;
        currentDefenderTier = 0;
    }

    private void ResetPanels()
    {
        attackerCombatHero.gameObject.SetActive(false);
        defenderCombatHero.gameObject.SetActive(false);
    }

    /// <summary>
    /// Ends the replay and opens the results panel with the same display data. It is also the last
    /// step of CombatRoutine. Because Hide deactivates this object, pressing skip during the replay
    /// also stops the running routines.
    /// </summary>
    public void OnSkipButtonPress()
    {
        Hide();
        CombatResultsPanel combatResultsPanel = UIController.GetUIController().mainHudPanel.combatResultsPanel.GetComponent<CombatResultsPanel>();
        combatResultsPanel.SetDisplayData(displayData);
        ActivityManager.Show(combatResultsPanel, false);
    }

    /// <summary>
    /// Starts a new CombatRoutine from the panel slide-in; StartCoroutine does not stop a routine
    /// that is already running.
    /// </summary>
    public void OnAdvanceCombatSequenceButtonPress()
    {
        StartCoroutine(CombatRoutine());
    }

    /// <summary>
    /// The full timeline of the replay. The side panels slide in, the dot panel runs its opening
    /// for the time it returns, and the first tier cards or heroes slide in. Rounds of losses and
    /// wipe-out checks then repeat until isEndOfCombat is set. Afterwards the routine shows city
    /// damage if there is any, stops the gunfire, waits three seconds and moves on to the results
    /// panel.
    /// </summary>
    private IEnumerator CombatRoutine()
    {
        attackerPanel.GetComponent<RectTransform>().DOAnchorPos(attackerPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
        defenderPanel.GetComponent<RectTransform>().DOAnchorPos(defenderPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);

        yield return new WaitForSeconds(PanelMoveTime * 0.5f);

        float advanceTime = combatDotPanel.Show(displayData.locationSubtype);

        yield return new WaitForSeconds(advanceTime);

        // A side opens with its hero only when it had no unit cards and has a hero; a side with
        // neither shows nothing.
        bool doAttackerHero = (attackerHasInitialUnits == false && (attackerHero != null));
        bool doDefenderHero = (defenderHasInitialUnits == false && (defenderHero != null));
        yield return StartCoroutine(PanelsOnRoutine(attackerHasInitialUnits, defenderHasInitialUnits, doAttackerHero, doDefenderHero));

        // && binds tighter than ||, so this reads: the attacker has no units and no hero, or the
        // defender has no units and no hero while it is a city with cityAttack 0. For example, an
        // attacker with 0 units and no hero skips the rounds entirely.
        isEndOfCombat = (attackerTotalUnitCount == 0) && (attackerHero == null) || (defenderTotalUnitCount == 0) && (defenderHero == null)
            && displayData.citySubtype != null && displayData.cityAttack == 0;

        while (!isEndOfCombat)
        {
            yield return StartCoroutine(LossesRoutine());
            yield return StartCoroutine(CheckAnnihilatedRoutine());
        }

        // cityDamage is checked against null before the comparison. The dot panel is told whether
        // the city has no life left and which attacker tier reached it.
        if (displayData.citySubtype != null && displayData.cityDamage != null && displayData.cityDamage > 0)
        {
            combatDotPanel.SetCityDamage((displayData.cityLifeRemaining == 0), currentAttackerTier);
            yield return new WaitForSeconds(1f);
        }

        combatDotPanel.StopGunfireRoutine();

        yield return new WaitForSeconds(3f);

        OnSkipButtonPress();
    }

    /// <summary>
    /// One round of damage. Each side applies losses to its hero if the hero card is showing, and
    /// otherwise to every card of its current tier. The damage sound plays once if any hero or card
    /// lost something, and the round then lasts one second.
    /// </summary>
    private IEnumerator LossesRoutine()
    {
        bool onAttackerHero = attackerHero != null && attackerCombatHero.gameObject.activeSelf;
        bool onDefenderHero = defenderHero != null && defenderCombatHero.gameObject.activeSelf;
        bool doesDamage = false;

        if (onAttackerHero)
        {
            // The loss method is the first operand in each condition, so it always runs; the flag
            // only records whether damage happened.
            if (SetHeroLoss(attackerCombatHero, true) && !doesDamage)
            {
                doesDamage = true;
            }
        }
        else
        {
            foreach (CombatUnit unit in attackerCombatUnits)
            {
                if (SetTierLoss(unit, true) && !doesDamage)
                {
                    doesDamage = true;
                }
            }
        }

        if (onDefenderHero)
        {
            if (SetHeroLoss(defenderCombatHero, false) && !doesDamage)
            {
                doesDamage = true;
            }
        }
        else
        {
            foreach (CombatUnit unit in defenderCombatUnits)
            {
                if (SetTierLoss(unit, false) && !doesDamage)
                {
                    doesDamage = true;
                }
            }
        }

        if (doesDamage)
        {
            SoundManager.instance.PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_combat_panel_damage"));
        }

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Shows one card's losses for this round and returns whether it lost anything. Own and enemy
    /// tiers are taken from the card's side. The full loss is the initial value minus the final
    /// value from the result. A reduced share is used instead when the card's side is at least as
    /// high a tier as the enemy's and the survivor conditions below allow it.
    /// </summary>
    private bool SetTierLoss(CombatUnit unit, bool IsAttacker)
    {
        bool unitPerformedDamage = false;
        
        float attackerPlayerTier = (IsAttacker) ? currentAttackerTier : currentDefenderTier;
        float defenderPlayerTier = (IsAttacker) ? currentDefenderTier : currentAttackerTier;

        float lowestFriendlySurvivingTier = (IsAttacker) ? lowestSurvivingAttackerTier : lowestSurvivingDefenderTier;

        float lowestEnemySurvivingTier = (IsAttacker) ? lowestSurvivingDefenderTier : lowestSurvivingAttackerTier;


        // Reduced loss applies only when own tier ≥ enemy tier. If own tier is below this side's
        // lowest surviving tier, only the attacker can get it, and only while the defender is not
        // on a defense wave and its lowest surviving tier has no defense. If the card has
        // survivors, it gets the reduction when the enemy tier is below the enemy's lowest
        // surviving tier, and otherwise only under the same attacker condition. Every other case
        // takes the full loss.
        bool isReasonableLoss = false;
        if (attackerPlayerTier >= defenderPlayerTier)
        {
            if(attackerPlayerTier < lowestFriendlySurvivingTier)
            {
                if (IsAttacker && currentDefenderState != DefenderState.Defenses && !lowestSurvivingDefenderTierIsDefence)
                {
                    isReasonableLoss = true;
                }
            }
            else if(unit.GetFinalValue() > 0)
            {
                if (defenderPlayerTier >= lowestEnemySurvivingTier)
                {
                    if (IsAttacker && currentDefenderState != DefenderState.Defenses && !lowestSurvivingDefenderTierIsDefence)
                    {
                        isReasonableLoss = true;
                    }
                }
                else
                {
                    isReasonableLoss = true;
                }
            }
        }

        if (isReasonableLoss)
        {
            // The reduced loss is scaled by enemy tier / own tier, with equal tiers using one
            // half. Own tier 3 against enemy tier 2, with initial 900 and final 300, gives 0.667 ×
            // 600 = 400; equal tiers give 300. The cast to long drops the fraction.
            float tierRatio = defenderPlayerTier / attackerPlayerTier;
            if (tierRatio == 1f)
            {
                tierRatio = 0.5f;
            }

            long losses = (long)(tierRatio * (unit.GetInitialValue() - unit.GetFinalValue()));

            unit.SetLosses(losses);

            combatDotPanel.SetLosses(IsAttacker, losses, defenderPlayerTier);

            unitPerformedDamage = losses > 0;
        }
        else
        {
            long losses = unit.GetInitialValue() - unit.GetFinalValue();

            unit.SetLosses(losses);

            combatDotPanel.SetLosses(IsAttacker, losses, defenderPlayerTier);

            unitPerformedDamage = losses > 0;
        }

        // The slider target is the card's current value as a fraction of its initial value.
        float value = (float)unit.GetCurrentValue() / unit.GetInitialValue();
        unit.unitHealth.DOValue(value, SliderMoveTime, false).SetEase(Ease.InOutQuad);

        // IsShownDead stops the death animation from restarting on later rounds once a card has
        // reached zero.
        if (unit.GetCurrentValue() == 0 && !unit.IsShownDead())
        {
            unit.SetShowDead(true);

            // The colours fade to the death tint together and the count text fades out. Each flash
            // then inserts a fade-out at the running time and a fade-in one interval later, and
            // Join gives all three images the same start time.
            var tweenSequence = DOTween.Sequence()
                .Append(unit.backgroundImage.DOColor(DeathColor, DeathFadeTime))
                .Join(unit.unitImage.DOColor(DeathColor, DeathFadeTime))
                .Join(unit.sliderBackgroundImage.DOColor(DeathColorBlack, DeathFadeTime))
                .Join(unit.unitCount.DOFade(0, DeathFadeTime));

            float currentFlashTime = DeathFadeTime;
            for (int i = 0; i < DeathFlashes; i++)
            {
                tweenSequence.Insert(currentFlashTime, unit.backgroundImage.DOFade(0, DeathFlashInterval))
                    .Join(unit.unitImage.DOFade(0, DeathFlashInterval))
                    .Join(unit.sliderBackgroundImage.DOFade(0, DeathFlashInterval));
                currentFlashTime += DeathFlashInterval;

                tweenSequence.Insert(currentFlashTime, unit.backgroundImage.DOFade(1, DeathFlashInterval))
                    .Join(unit.unitImage.DOFade(1, DeathFlashInterval))
                    .Join(unit.sliderBackgroundImage.DOFade(1, DeathFlashInterval));
                currentFlashTime += DeathFlashInterval;
            }

            tweenSequence.Play();
        }

        return unitPerformedDamage;
    }

    /// <summary>
    /// Works like SetTierLoss, but for a hero card; when CheckAnnihilatedRoutine brings a hero in,
    /// that side's tier is set to MaxTier. Reduced damage needs own tier strictly above the
    /// enemy's. If the enemy is at its own lowest surviving tier, only the attacker qualifies,
    /// under the same defense conditions; otherwise the reduction applies. The ratio is enemy tier
    /// / own tier with no one-half case: enemy tier 2 against a hero at tier 5, with 1000 health
    /// lost, gives 400.
    /// </summary>
    private bool SetHeroLoss(CombatHero combatHero, bool IsAttacker)
    {
        bool heroPerformedDamage = false;

        float attackerPlayerTier = (IsAttacker) ? currentAttackerTier : currentDefenderTier;
        float defenderPlayerTier = (IsAttacker) ? currentDefenderTier : currentAttackerTier;

        float lowestEnemySurvivingTier = (IsAttacker) ? lowestSurvivingDefenderTier : lowestSurvivingAttackerTier;

        bool isReasonableLoss = false;

        if (attackerPlayerTier > defenderPlayerTier)
        {
            if (defenderPlayerTier == lowestEnemySurvivingTier)
            {
                if (IsAttacker && currentDefenderState != DefenderState.Defenses && !lowestSurvivingDefenderTierIsDefence)
                {
                    isReasonableLoss = true;
                }
            }
            else
            {
                isReasonableLoss = true;
            }
        }

        if (isReasonableLoss)
        {
            float ratio = defenderPlayerTier / attackerPlayerTier;
            long losses = (long)(ratio * (combatHero.GetInitialHealth() - combatHero.GetFinalHealth()));
            combatHero.AddDamage(losses);

            heroPerformedDamage = losses > 0;
        }
        else
        {
            long losses = combatHero.GetInitialHealth() - combatHero.GetFinalHealth();
            combatHero.AddDamage(losses);

            heroPerformedDamage = losses > 0;
        }

        float value = (float)combatHero.GetCurrentHealth() / combatHero.GetInitialHealth();
        combatHero.heroHealth.DOValue(value, SliderMoveTime, false).SetEase(Ease.InOutQuad);

        // At zero health every part of the hero card gets the death tint and its portrait blinks.
        // The dot panel is told whether the hero died.
        if (combatHero.GetCurrentHealth() == 0)
        {
            var tweenSequence = DOTween.Sequence()
            .Append(combatHero.backgroundImage.DOColor(DeathColor, DeathFadeTime))
            .Join(combatHero.heroImage.DOColor(DeathColor, DeathFadeTime))
            .Join(combatHero.hudLevelImage.DOColor(DeathColor, DeathFadeTime))
            .Join(combatHero.heroLevel.DOColor(DeathColor, DeathFadeTime))
            .Join(combatHero.sliderBackgroundImage.DOColor(DeathColorBlack, DeathFadeTime))
            .Join(combatHero.heroName.DOColor(DeathColor, DeathFadeTime))
            .Join(combatHero.heroNameBackgroundImage.DOColor(DeathColor, DeathFadeTime));

            float currentFlashTime = DeathFadeTime;
            for (int i = 0; i < DeathFlashes; i++)
            {
                tweenSequence.Insert(currentFlashTime, combatHero.heroImage.DOFade(0, DeathFlashInterval));
                currentFlashTime += DeathFlashInterval;

                tweenSequence.Insert(currentFlashTime, combatHero.heroImage.DOFade(1, DeathFlashInterval));
                currentFlashTime += DeathFlashInterval;
            }

            tweenSequence.Play();

            combatDotPanel.SetHeroDamage(IsAttacker, true, defenderPlayerTier);
        }
        else
        {
            combatDotPanel.SetHeroDamage(IsAttacker, false, defenderPlayerTier);
        }

        return heroPerformedDamage;
    }


    /// <summary>
    /// Decides what happens after each round. A showing hero at zero health ends the combat at once
    /// with a dead stamp, or with a captured stamp when the march intent is AttackPlayerCapture;
    /// the attacker is checked first. A side without a showing hero counts as wiped out when none
    /// of its cards has a value above zero, which includes having no cards at all.
    /// </summary>
    private IEnumerator CheckAnnihilatedRoutine()
    {
        bool hasAttackerHero = attackerHero != null;
        bool hasDefenderHero = defenderHero != null;
        bool onAttackerHero = hasAttackerHero && attackerCombatHero.gameObject.activeSelf;
        bool onDefenderHero = hasDefenderHero && defenderCombatHero.gameObject.activeSelf;

        bool attackerAnnihilted = !onAttackerHero;
        bool defenderAnnihilted = !onDefenderHero;

        if (!onAttackerHero)
        {
            for (int i = 0; i < attackerCombatUnits.Count; i++)
            {
                if (attackerCombatUnits[i].GetCurrentValue() > 0)
                {
                    attackerAnnihilted = false;
                    break;
                }
            }
        }
        else if(attackerCombatHero.GetCurrentHealth() == 0)
        {
            isEndOfCombat = true;
            HeroStatusStamp(true, displayData.intent != MarchIntent.AttackPlayerCapture);

            yield break;
        }

        if (!onDefenderHero)
        {
            for (int i = 0; i < defenderCombatUnits.Count; i++)
            {
                if (defenderCombatUnits[i].GetCurrentValue() > 0)
                {
                    defenderAnnihilted = false;
                    break;
                }
            }
        }
        else if(defenderCombatHero.GetCurrentHealth() == 0)
        {
            isEndOfCombat = true;
            HeroStatusStamp(false, displayData.intent != MarchIntent.AttackPlayerCapture);

            yield break;
        }

        // If neither side was wiped out this round, the combat ends here and the recorded outcome
        // decides who withdraws. On VictoryPower the defender's panel leaves, on DefeatPower the
        // attacker's panel leaves, and on a draw nothing moves.
        bool attackerSurvived = (onAttackerHero) ? (onAttackerHero && attackerCombatHero.GetCurrentHealth() > 0) : (!attackerAnnihilted);
        bool defenderSurvived = (onDefenderHero) ? (onDefenderHero && defenderCombatHero.GetCurrentHealth() > 0) : (!defenderAnnihilted);

        if (attackerSurvived && defenderSurvived)
        {
            isEndOfCombat = true;

            switch (displayData.outcome)
            {
                case CombatOutcome.DrawPower:
                    LogUtils.LogWarning("End of Combat - Power Draw");
                    break;
                case CombatOutcome.VictoryPower:
                    yield return StartCoroutine(PanelRetreatRoutine(false, onDefenderHero));
                    break;
                case CombatOutcome.DefeatPower:
                    yield return StartCoroutine(PanelRetreatRoutine(true, onAttackerHero));
                    break;
                default:
                    LogUtils.LogError("Combat Outcome Invalid!!: should be " + displayData.outcome + ". Please show Morgan this!");
                    break;
            }

            yield break;
        }

        // Wiped-out tier panels drop away before the next tier is spawned into them.
        yield return StartCoroutine(TierPanelsOffRoutine(attackerAnnihilted, defenderAnnihilted));

        bool showAttackerHero = false;
        bool showDefenderHero = false;

        if (attackerAnnihilted)
        {
            ClearAttackerPrefabs();

            // Moves to the next tier, capped at MaxTier: 4 becomes 5, and 5 stays 5.
            currentAttackerTier = (++currentAttackerTier < MaxTier) ? currentAttackerTier : MaxTier;

            if(PopulateAttackerCombatUnits() == false)
            {
                // With no further tier, the attacker falls back to its hero at tier MaxTier, or
                // the combat ends if it has no hero.
                if(attackerHero != null)
                {
                    showAttackerHero = true;
                    currentAttackerTier = MaxTier;
                }
                else
                {
                    isEndOfCombat = true;
                }
            }
        }

        if (defenderAnnihilted)
        {
            ClearDefenderPrefabs();

            // The defender keeps its tier after its defense wave is wiped out, so that tier's
            // units come next. It moves on only once those units have been shown.
            if (currentDefenderState == DefenderState.Defenses)
            {
                currentDefenderTier = (++currentDefenderTier < MaxTier) ? currentDefenderTier : MaxTier;
            }

            if (PopulateDefenderCombatUnits() == false)
            {
                if (defenderHero != null)
                {
                    showDefenderHero = true;
                    currentDefenderTier = MaxTier;
                }
                else
                {
                    isEndOfCombat = true;
                }
            }
        }

        if(isEndOfCombat == false)
        {
            // Tier panels slide back in only for sides that were wiped out and were not on their
            // hero; heroes slide in when they have just been brought on.
            bool doAttacker = (onAttackerHero) ? false : attackerAnnihilted;
            bool doDefender = (onDefenderHero) ? false : defenderAnnihilted;
            yield return StartCoroutine(PanelsOnRoutine(doAttacker, doDefender, showAttackerHero, showDefenderHero));
        }
    }

    /// <summary>
    /// Fills the hero card from the march hero (image, level, name, and health through
    /// SetInitialHealth) and activates it.
    /// </summary>
    private void ShowHero(CombatHero theCombatHero, MarchHero hero)
    {
        theCombatHero.SetMarchHero(hero);
        theCombatHero.SetHeroImage();
        theCombatHero.DisplayHeroLevel();
        theCombatHero.DisplayHeroName();
        theCombatHero.SetInitialHealth();
        theCombatHero.gameObject.SetActive(true);
    }

    /// <summary>
    /// Slides the requested tier panels and hero cards into view. Each new card's bars are first
    /// pushed one tier-panel width outwards (left for the attacker, right for the defender), and
    /// half a move time later they follow the panel in. A run that moves tier panels therefore
    /// takes 1.5 × PanelMoveTime. The sound plays even when nothing moves.
    /// </summary>
    private IEnumerator PanelsOnRoutine(bool doAttacker, bool doDefender, bool doAttackerHero, bool doDefenderHero)
    {
        if(doAttacker)
        {
            for (int i = 0; i < attackerCombatUnits.Count; i++)
            {
                attackerCombatUnits[i].unitHealth.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatUnitHealthDefaultPos.x - combatUnitOffsetX, combatUnitHealthDefaultPos.y);
                attackerCombatUnits[i].unitCount.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatUnitCountDefaultPos.x - combatUnitOffsetX, combatUnitCountDefaultPos.y);
            }

            attackerTierPanel.GetComponent<RectTransform>().DOAnchorPos(attackerTierPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
        }
        if(doDefender)
        {
            for (int i = 0; i < defenderCombatUnits.Count; i++)
            {
                defenderCombatUnits[i].unitHealth.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatUnitHealthDefaultPos.x + combatUnitOffsetX, combatUnitHealthDefaultPos.y);
                defenderCombatUnits[i].unitCount.GetComponent<RectTransform>().anchoredPosition = new Vector2(combatUnitCountDefaultPos.x + combatUnitOffsetX, combatUnitCountDefaultPos.y);
            }

            defenderTierPanel.GetComponent<RectTransform>().DOAnchorPos(defenderTierPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
        }

        if(doAttackerHero)
        {
            ShowHero(attackerCombatHero, attackerHero);
            attackerCombatHero.gameObject.SetActive(true);
            attackerCombatHero.GetComponent<RectTransform>().DOAnchorPos(attackerHeroPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
        }
        if(doDefenderHero)
        {
            ShowHero(defenderCombatHero, defenderHero);
            defenderCombatHero.gameObject.SetActive(true);
            defenderCombatHero.GetComponent<RectTransform>().DOAnchorPos(defenderHeroPanelDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
        }

        SoundManager.instance.PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_combat_panel_on"));
        
        if(doAttacker || doDefender)
        {
            yield return new WaitForSeconds(PanelMoveTime * 0.5f);
        }

        if (doAttacker)
        {
            for (int i = 0; i < attackerCombatUnits.Count; i++)
            {
                attackerCombatUnits[i].unitHealth.GetComponent<RectTransform>().DOAnchorPos(combatUnitHealthDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
                attackerCombatUnits[i].unitCount.GetComponent<RectTransform>().DOAnchorPos(combatUnitCountDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
            }
        }
        if (doDefender)
        {
            for (int i = 0; i < defenderCombatUnits.Count; i++)
            {
                defenderCombatUnits[i].unitHealth.GetComponent<RectTransform>().DOAnchorPos(combatUnitHealthDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
                defenderCombatUnits[i].unitCount.GetComponent<RectTransform>().DOAnchorPos(combatUnitCountDefaultPos, PanelMoveTime).SetEase(Ease.OutQuint);
            }
        }

        yield return new WaitForSeconds(PanelMoveTime);
    }

    /// <summary>
    /// Drops each requested tier panel by the canvas height, then snaps it in a zero-length step to
    /// its off-screen side position, so the next PanelsOnRoutine slides it in from the side. The
    /// wait covers the drop.
    /// </summary>
    private IEnumerator TierPanelsOffRoutine(bool doAttacker, bool doDefender)
    {
        if(doAttacker)
        {
            var attackerTierOffSequence = DOTween.Sequence()
                .Append(attackerTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(attackerTierPanelDefaultPos.x, attackerTierPanelDefaultPos.y - tierPanelOffsetY), PanelMoveTime).SetEase(Ease.InQuint))
                .Append(attackerTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(attackerTierPanelDefaultPos.x - tierPanelOffsetX, attackerTierPanelDefaultPos.y), 0f));

            attackerTierOffSequence.Play();
        }
        if(doDefender)
        {
            var defenderTierOffSequence = DOTween.Sequence()
                .Append(defenderTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(defenderTierPanelDefaultPos.x, defenderTierPanelDefaultPos.y - tierPanelOffsetY), PanelMoveTime).SetEase(Ease.InQuint))
                .Append(defenderTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(defenderTierPanelDefaultPos.x + tierPanelOffsetX, defenderTierPanelDefaultPos.y), 0f));

            defenderTierOffSequence.Play();
        }
        SoundManager.instance.PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_combat_panel_off"));
        yield return new WaitForSeconds(PanelMoveTime);
    }

    /// <summary>
    /// After half a second, slides the losing side's hero card or tier panel off to its side,
    /// withdraws that side's dots and plays the panel-off sound. The one-second wait lets this
    /// finish before CombatRoutine continues.
    /// </summary>
    private IEnumerator PanelRetreatRoutine(bool isAttacker, bool onHero)
    {
        yield return new WaitForSeconds(0.5f);

        if(isAttacker && onHero)
        {
            attackerCombatHero.GetComponent<RectTransform>().DOAnchorPos(new Vector2(attackerHeroPanelDefaultPos.x - heroPanelOffsetX, attackerHeroPanelDefaultPos.y), PanelMoveTime).SetEase(Ease.InQuint);
        }
        else if (!isAttacker && onHero)
        {
            defenderCombatHero.GetComponent<RectTransform>().DOAnchorPos(new Vector2(defenderHeroPanelDefaultPos.x + heroPanelOffsetX, defenderHeroPanelDefaultPos.y), PanelMoveTime).SetEase(Ease.InQuint);
        }
        else if (isAttacker && !onHero)
        {
            attackerTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(attackerTierPanelDefaultPos.x - tierPanelOffsetX, attackerTierPanelDefaultPos.y), PanelMoveTime).SetEase(Ease.InQuint);
        }
        else if (!isAttacker && !onHero)
        {
            defenderTierPanel.GetComponent<RectTransform>().DOAnchorPos(new Vector2(defenderTierPanelDefaultPos.x + tierPanelOffsetX, defenderTierPanelDefaultPos.y), PanelMoveTime).SetEase(Ease.InQuint);
        }

        combatDotPanel.RetreatDots(isAttacker);

        SoundManager.instance.PlaySingleUISFX(ResourceManager.GetSoundFXResource("ui_combat_panel_off"));

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Places a dead or captured stamp on a hero card and keeps it in that side's stamp field so
    /// the clear methods destroy it. The stamp starts invisible at StampZoomScale; after
    /// StampDelayTime it shrinks to normal size while fading to white, and when the shrink ends,
    /// StampImpact runs.
    /// </summary>
    private void HeroStatusStamp(bool isAttacker, bool isDead)
    {
        CombatHero heroPanel = (isAttacker) ? attackerCombatHero : defenderCombatHero;

        GameObject stampPrefab = (isDead) ? heroStatusDead : heroStatusCaptured;
        GameObject stampInstantiated = UnityUtils.InstantiateFromPrefab(stampPrefab, heroPanel.transform);

        if(isAttacker)
        {
            attackerHeroStamp = stampInstantiated;
        }
        else
        {
            defenderHeroStamp = stampInstantiated;
        }

        Image stamp = stampInstantiated.GetComponent<Image>();

        stamp.color = Color.clear;
        stamp.transform.localScale = StampZoomScale;

        var stampSequence = DOTween.Sequence();
        stampSequence.AppendInterval(StampDelayTime)
            .Append(
                    stamp.transform.DOScale(1f, StampZoomScaleTime).SetEase(Ease.OutQuad)
                    .OnComplete(
                                () =>
                                {
                                    StampImpact(stamp, heroPanel.GetComponent<RectTransform>());
                                }
                    )
                    )
            .Join(stamp.DOColor(Color.white, StampColorFadeTime).SetEase(Ease.OutQuad));

        stampSequence.Play();
    }

    /// <summary>
    /// Shakes the hero card's anchored position for half a second with strength 40, vibrato 20 and
    /// randomness 50, fading out, while the slam sound plays.
    /// </summary>
    private void StampImpact(Image stamp, RectTransform parentTransform)
    {
        float shakeStrength = 40f;
        float shakeTime = 0.5f;
        parentTransform.DOShakeAnchorPos(shakeTime, shakeStrength, 20, 50f, false, true);

        SoundManager.instance.PlaySlam1SFX();
    }
}
