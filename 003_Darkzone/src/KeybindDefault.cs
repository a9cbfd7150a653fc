/*
 * Defines the default key for each KeybindType, together with the localization key of its label.
 * Every default is registered in a static table indexed by the type's integer value. Each static
 * field is built through Create, which both returns the instance and stores it in that table, so
 * Get and GetKeybindDefaultString work by type once the class has been initialized. Deprecated
 * types map to Keybind.NONE with an empty label key. GetPrefsKey builds the PlayerPrefs key name
 * for a type.
 */
using BelsaNex.ClientUnity.Localization;
using UnityEngine;

public class KeybindDefault
{
    /// <summary>
    /// Static initializers run in textual order, so this table must stay above the fields below;
    /// otherwise every Create would write into a null array. Its size of 36 equals the number of
    /// defaults declared here. A type whose integer value is 36 or more throws
    /// IndexOutOfRangeException in Create and Get.
    /// </summary>
    private static readonly KeybindDefault[] keybinds = new KeybindDefault[36];

    /// <summary>
    /// Shift+W; the modifier is passed through Create's params array.
    /// </summary>
    public static readonly KeybindDefault SwitchView = Create(KeybindType.SwitchView, "keybind_visit_world", UnityEngine.KeyCode.W, KeybindModifier.Shift);

    public static readonly KeybindDefault OpenAlliance = Create(KeybindType.OpenAlliance, "keybind_open_alliance_panel", UnityEngine.KeyCode.A);
    public static readonly KeybindDefault OpenNotifications = Create(KeybindType.OpenNotifications, "keybind_open_notifications_panel", UnityEngine.KeyCode.N);
    public static readonly KeybindDefault OpenItems = Create(KeybindType.OpenItems, "keybind_show_items_panel", UnityEngine.KeyCode.I);
    public static readonly KeybindDefault OpenEvents = Create(KeybindType.OpenEvents, "keybind_open_events_panel", UnityEngine.KeyCode.E);
    public static readonly KeybindDefault OpenShop = Create(KeybindType.OpenShop, "keybind_open_shop_panel", UnityEngine.KeyCode.S);
    public static readonly KeybindDefault OpenHero = Create(KeybindType.OpenHero, "keybind_open_hero_panel", UnityEngine.KeyCode.H);
    public static readonly KeybindDefault OpenVIP = Create(KeybindType.OpenVIP, "keybind_open_vip_panel", UnityEngine.KeyCode.V);
    public static readonly KeybindDefault OpenLeaderboards = Create(KeybindType.OpenLeaderboards, "keybind_open_leaderboards_panel", UnityEngine.KeyCode.P);
    public static readonly KeybindDefault OpenEngineering = Create(KeybindType.OpenEngineering, "keybind_open_engineering_panel", UnityEngine.KeyCode.O);
    public static readonly KeybindDefault OpenMissions = Create(KeybindType.OpenMissions, "keybind_open_missions_panel", UnityEngine.KeyCode.M);
    public static readonly KeybindDefault OpenBuffs = Create(KeybindType.OpenBuffs, "keybind_open_buffs_panel", UnityEngine.KeyCode.B);
    public static readonly KeybindDefault OpenFactory = Create(KeybindType.OpenFactory, "keybind_open_factory_panel", UnityEngine.KeyCode.F);
    public static readonly KeybindDefault OpenTroops = Create(KeybindType.OpenTroops, "keybind_open_troops_panel", UnityEngine.KeyCode.T);
    public static readonly KeybindDefault OpenDrone = Create(KeybindType.OpenDrone, "keybind_open_drone_panel", UnityEngine.KeyCode.D);
    public static readonly KeybindDefault OpenResearch = Create(KeybindType.OpenResearch, "keybind_open_research_panel", UnityEngine.KeyCode.R);
    public static readonly KeybindDefault OpenDefense = Create(KeybindType.OpenDefense, "keybind_open_defenses_panel", UnityEngine.KeyCode.Z);
    /// <summary>
    /// CollectAll has no default key.
    /// </summary>
    public static readonly KeybindDefault CollectAll = Create(KeybindType.CollectAll, "keybind_open_collect_all", UnityEngine.KeyCode.None);
    public static readonly KeybindDefault OpenMedicalBay = Create(KeybindType.OpenMedicalBay, "keybind_open_medical_panel", UnityEngine.KeyCode.L);
    public static readonly KeybindDefault OpenSecurityStation = Create(KeybindType.OpenSecurityStation, "keybind_open_security_panel", UnityEngine.KeyCode.G);
    public static readonly KeybindDefault OpenContainment = Create(KeybindType.OpenContainment, "keybind_open_containment_panel", UnityEngine.KeyCode.U);
    public static readonly KeybindDefault OpenCasino = Create(KeybindType.OpenCasino, "keybind_open_den_panel", UnityEngine.KeyCode.J);
    public static readonly KeybindDefault OpenHangarBay = Create(KeybindType.OpenHangarBay, "keybind_open_hangar_panel", UnityEngine.KeyCode.K);
    public static readonly KeybindDefault OpenBookmarks = Create(KeybindType.OpenBookmarks, "keybind_open_bookmarks_panel", UnityEngine.KeyCode.Y);
    public static readonly KeybindDefault OpenDeployments = Create(KeybindType.OpenDeployments, "keybind_open_deployments_panel", UnityEngine.KeyCode.Q);
    public static readonly KeybindDefault OpenSilos = Create(KeybindType.OpenSilos, "keybind_open_silos_panel", UnityEngine.KeyCode.X);

    public static readonly KeybindDefault CenterFacility = Create(KeybindType.CenterFacility, "keybind_center_facility", UnityEngine.KeyCode.Space);
    public static readonly KeybindDefault CenterAlpha = Create(KeybindType.CenterAlpha, "keybind_center_outpost_alpha", UnityEngine.KeyCode.Alpha1);
    public static readonly KeybindDefault CenterBravo = Create(KeybindType.CenterBravo, "keybind_center_outpost_bravo", UnityEngine.KeyCode.Alpha2);
    public static readonly KeybindDefault CenterCharlie = Create(KeybindType.CenterCharlie, "keybind_center_outpost_charlie", UnityEngine.KeyCode.Alpha3);

    /// <summary>
    /// The movement and navigation entries use localization keys without the keybind_ prefix.
    /// </summary>
    public static readonly KeybindDefault MoveUp = Create(KeybindType.MoveUp, "move_up", UnityEngine.KeyCode.UpArrow);
    public static readonly KeybindDefault MoveDown = Create(KeybindType.MoveDown, "move_down", UnityEngine.KeyCode.DownArrow);
    public static readonly KeybindDefault MoveLeft = Create(KeybindType.MoveLeft, "move_left", UnityEngine.KeyCode.LeftArrow);
    public static readonly KeybindDefault MoveRight = Create(KeybindType.MoveRight, "move_right", UnityEngine.KeyCode.RightArrow);

    public static readonly KeybindDefault ForwardNavigation = Create(KeybindType.ForwardNavigation, "forward_navigation", UnityEngine.KeyCode.Tab);
    /// <summary>
    /// Uses the same key as ForwardNavigation; only the Shift flag tells them apart. This works
    /// because Keybind compares modifier flags exactly.
    /// </summary>
    public static readonly KeybindDefault BackwardNavigation = Create(KeybindType.BackwardNavigation, "backward_navigation", UnityEngine.KeyCode.Tab, KeybindModifier.Shift);

    private readonly KeybindType type;
    private readonly Keybind keyBind;
    private readonly bool deprecated;
    private readonly string translation;

    private KeybindDefault(KeybindType type, Keybind keyBind, bool deprecated, string translation)
    {
        this.type = type;
        // A deprecated entry always holds Keybind.NONE, whatever keyBind was passed, so GetKeyBind
        // never returns the null passed by CreateDeprecated.
        this.keyBind = deprecated ? Keybind.NONE : keyBind;
        this.deprecated = deprecated;
        this.translation = translation;
    }

    public KeybindType GetKeybindType()
    {
        return type;
    }

    public Keybind GetKeyBind()
    {
        return keyBind;
    }

    public bool isDeprecated()
    {
        return deprecated;
    }

    /// <summary>
    /// For example, KeybindType.OpenShop gives "Keybind_OpenShop", so renaming an enum member
    /// changes its prefs key.
    /// </summary>
    public static string GetPrefsKey(KeybindType type)
    {
        return "Keybind_" + type.ToString();
    }

    /// <summary>
    /// The argument order here is (type, keyCode, translation), unlike the other overload; it
    /// forwards with no modifiers.
    /// </summary>
    public static KeybindDefault Create(KeybindType type, KeyCode keyCode, string translation)
    {
        return Create(type, translation, keyCode, KeybindModifier.empty);
    }

    public static KeybindDefault Create(KeybindType type, string translation, KeyCode keyCode, params KeybindModifier[] modifiers)
    {
        KeybindDefault keybind = new KeybindDefault(type, new Keybind(keyCode, modifiers), false, translation);
        // Registering the same type twice replaces the earlier entry in the table.
        keybinds[(int)type] = keybind;
        return keybind;
    }

    public static KeybindDefault CreateDeprecated(KeybindType type)
    {
        KeybindDefault keybind = new KeybindDefault(type, null, true, string.Empty);
        keybinds[(int)type] = keybind;
        return keybind;
    }

    /// <summary>
    /// Returns null for a type that was never registered.
    /// </summary>
    public static KeybindDefault Get(KeybindType type)
    {
        return keybinds[(int)type];
    }

    public static string GetKeybindDefaultString(KeybindType type)
    {
        // Looks up the label key stored for the type; a deprecated entry supplies an empty key. An
        // unregistered type has a null entry, so the field access throws NullReferenceException.
        return LanguageContext.GetScriptLanguageEntry(keybinds[(int)type].translation, null);
    }
}
