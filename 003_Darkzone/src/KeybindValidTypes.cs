/*
 * Lists the key codes that cannot be used as a keybind's main key: None, Escape, the lock keys,
 * every modifier and system key, Print, SysReq, Break, Menu, and the Mouse0 and Mouse1 buttons.
 * IsValid returns true for any other code.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeybindValidTypes
{
    private static readonly HashSet<KeyCode> invalidMap;

    static KeybindValidTypes()
    {
        invalidMap = new HashSet<KeyCode>();
        Add(KeyCode.None);
        Add(KeyCode.Escape);
        Add(KeyCode.CapsLock);
        Add(KeyCode.ScrollLock);
        // The modifier keys are refused as main keys; KeybindModifier handles them as modifier
        // flags instead.
        Add(KeyCode.RightShift);
        Add(KeyCode.LeftShift);
        Add(KeyCode.RightControl);
        Add(KeyCode.LeftControl);
        Add(KeyCode.RightAlt);
        Add(KeyCode.LeftAlt);
        Add(KeyCode.RightCommand);
        Add(KeyCode.RightApple);
        Add(KeyCode.LeftCommand);
        Add(KeyCode.LeftApple);
        Add(KeyCode.LeftWindows);
        Add(KeyCode.RightWindows);
        Add(KeyCode.AltGr);
        Add(KeyCode.Print);
        Add(KeyCode.SysReq);
        Add(KeyCode.Break);
        Add(KeyCode.Menu);
        Add(KeyCode.Mouse0);
        Add(KeyCode.Mouse1);
    }

    private static void Add(KeyCode type)
    {
        invalidMap.Add(type);
    }

    public static bool IsValid(KeyCode type)
    {
        // Anything not in the set passes, including any KeyCode added to Unity later.
        return !invalidMap.Contains(type);
    }
}
