/*
 * Tracks each keybind type's user override on top of its default, saves overrides to PlayerPrefs,
 * and keeps each key combination bound to at most one type. The keybinds array holds overrides,
 * where null means the default applies. keybindMap maps a binding's encoded prefs int to the type
 * that owns it and is used to find conflicts. Load and SetDefault both go through Set, so the
 * array, the map and PlayerPrefs stay in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeybindStates
{
    private readonly Keybind[] keybinds;
    /// <summary>
    /// The key is the int from Keybind.GetPrefs(), so two bindings conflict only when their key
    /// code and modifiers both encode to the same value.
    /// </summary>
    private readonly Dictionary<int, KeybindType> keybindMap;

    public KeybindStates()
    {
        keybinds = new Keybind[(int)KeybindType.ENUM_LENGTH];
        keybindMap = new Dictionary<int, KeybindType>();

        for (KeybindType t = 0; t < KeybindType.ENUM_LENGTH; t++)
        {
            var keybind = KeybindDefault.Get(t).GetKeyBind();
            // Unbound defaults are left out of the map so they cannot register as conflicts.
            if (keybind.GetKeyCode() != KeyCode.None)
            {
                keybindMap[keybind.GetPrefs()] = t;
            }
        }
    }

    public void Load()
    {
        for (KeybindType t = 0; t < KeybindType.ENUM_LENGTH; t++)
        {
            var key = KeybindDefault.GetPrefsKey(t);
            if (PlayerPrefs.HasKey(key))
            {
                // A saved value for a deprecated type is deleted, not loaded.
                if (KeybindDefault.Get(t).isDeprecated())
                {
                    PlayerPrefs.DeleteKey(key);
                    continue;
                }

                var prefs = PlayerPrefs.GetInt(key);
                // Decoding goes through Set, so a loaded value that matches the default, or that
                // clashes with another type, is handled the same way as a change from the UI.
                Set(t, new Keybind(Keybind.GetKeyCodeFromPrefs(prefs), Keybind.GetModifiersFromPrefs(prefs)));
            }
        }
    }

    public void Set(KeybindType type, Keybind keybind)
    {
        if (KeybindDefault.Get(type).isDeprecated())
        {
            return;
        }

        if (keybind != null)
        {
            Keybind keybindDefault = KeybindDefault.Get(type).GetKeyBind();
            // Choosing the default binding again is treated as clearing the override, so no
            // matching value is left in PlayerPrefs.
            if (keybind.GetPrefs() == keybindDefault.GetPrefs())
            {
                keybind = null;
            }
        }

        if (keybind != null)
        {
            Keybind current = keybinds[(int)type];
            if (current != null && keybind.GetPrefs() == current.GetPrefs())
            {
                return;
            }
        }
        else if (keybinds[(int)type] == null)
        {
            return;
        }

        var toSetKeybind = (keybind != null) ? keybind : KeybindDefault.Get(type).GetKeyBind();

        // If another type already owns the binding, that type is stored as Keybind.NONE (an
        // override meaning unbound) and saved that way. Its map entry is overwritten by the final
        // step of this method.
        if (HasExisting(toSetKeybind))
        {
            var existing = GetExisting(toSetKeybind);
            PlayerPrefs.SetInt(KeybindDefault.GetPrefsKey(existing), Keybind.NONE.GetPrefs());
            keybinds[(int)existing] = Keybind.NONE;
        }

        var previous = Get(type);
        if (previous.GetKeyCode() != KeyCode.None)
        {
            // Remove the old binding's map entry before the new one is written, so the old
            // combination is free for other types.
            keybindMap.Remove(previous.GetPrefs());
        }

        if (keybind != null)
        {
            PlayerPrefs.SetInt(KeybindDefault.GetPrefsKey(type), keybind.GetPrefs());
            keybinds[(int)type] = keybind;
        }
        else
        {
            PlayerPrefs.DeleteKey(KeybindDefault.GetPrefsKey(type));
            keybinds[(int)type] = null;
            // With the override cleared, the default becomes the binding that is registered in the
            // map below.
            keybind = Get(type);
        }

        if (keybind.GetKeyCode() != KeyCode.None)
        {
            keybindMap[keybind.GetPrefs()] = type;
        }
    }

    public void SetDefault(KeybindType type)
    {
        Set(type, null);
    }

    public void Reset()
    {
        // Reverts only the types from SwitchView onward. Any enum values placed before it keep
        // their overrides.
        for (KeybindType t = KeybindType.SwitchView; t < KeybindType.ENUM_LENGTH; t++)
        {
            SetDefault(t);
        }
    }

    public bool IsDefault(KeybindType type)
    {
        // True when an override is stored for the type, including Keybind.NONE set by a conflict.
        // False when the type uses its default.
        return keybinds[(int)type] != null;
    }

    public Keybind Get(KeybindType type)
    {
        Keybind keybind = keybinds[(int)type];
        return (keybind != null) ? keybind : KeybindDefault.Get(type).GetKeyBind();
    }

    public bool IsKeyPressed(KeybindType type)
    {
        return Get(type).IsKeyPressed();
    }

    public bool IsKeyDown(KeybindType type)
    {
        return Get(type).IsKeyDown();
    }

    public bool HasExisting(Keybind keybind)
    {
        return keybindMap.ContainsKey(keybind.GetPrefs());
    }

    /// <summary>
    /// If no entry exists, this returns default(KeybindType), the enum's zero value, so callers
    /// check HasExisting first, as Set does.
    /// </summary>
    public KeybindType GetExisting(Keybind keybind)
    {
        KeybindType type;
        keybindMap.TryGetValue(keybind.GetPrefs(), out type);
        return type;
    }
}
