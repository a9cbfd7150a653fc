/*
 * Defines a fixed set of keyboard modifiers, each linked to the physical keys that trigger it and
 * to its own bit in an integer mask. Each modifier is built once by Create and stored in a static
 * table indexed by its type, which is what Get reads. Modifier sets are packed into one int by
 * GetFlagsFromModifiers and unpacked by GetModifiersFromFlags. GetKeyModifierFlags builds the same
 * kind of mask from the keys held this frame, and GetString turns a set into display text.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeybindModifier
{
    /// <summary>
    /// Lookup table indexed by the enum value. It must be declared above the static modifier
    /// fields: static initializers run in textual order, and Create writes into this array.
    /// </summary>
    private static readonly KeybindModifier[] modifiers = new KeybindModifier[(int)KeybindModifierType.MAX_SIZE];

    /// <summary>
    /// A shared zero-length result, returned when a decode finds no modifiers, so nothing new is
    /// allocated.
    /// </summary>
    public static readonly KeybindModifier[] empty = new KeybindModifier[0];

    public static readonly KeybindModifier Shift = Create(KeybindModifierType.Shift, KeyCode.RightShift, KeyCode.LeftShift);
    public static readonly KeybindModifier Control = Create(KeybindModifierType.Control, KeyCode.RightControl, KeyCode.LeftControl);
    public static readonly KeybindModifier Alt = Create(KeybindModifierType.Alt, KeyCode.RightAlt, KeyCode.LeftAlt);
    public static readonly KeybindModifier AltGr = Create(KeybindModifierType.AltGr, KeyCode.AltGr);

    public static readonly KeybindModifier Command = Create(KeybindModifierType.Command, KeyCode.RightCommand, KeyCode.LeftCommand);
    public static readonly KeybindModifier Apple = Create(KeybindModifierType.Apple, KeyCode.RightApple, KeyCode.LeftApple);

    private readonly KeybindModifierType type;
    private readonly KeyCode[] keyCodes;
    /// <summary>
    /// One bit per type: the type whose enum value is 2 gets flag 4 (binary 100).
    /// </summary>
    private readonly int flag;

    private KeybindModifier(KeybindModifierType type, KeyCode[] keyCodes)
    {
        this.type = type;
        this.keyCodes = keyCodes;
        flag = (1 << (int)type);
    }

    private static KeybindModifier Create(KeybindModifierType type, params KeyCode[] keyCodes)
    {
        KeybindModifier modifier = new KeybindModifier(type, keyCodes);
        // Registering here lets Get and the flag decoders find a modifier from its type alone.
        modifiers[(int)type] = modifier;
        return modifier;
    }

    public KeybindModifierType GetModifierType()
    {
        return type;
    }

    public KeyCode[] GetKeyCodes()
    {
        return keyCodes;
    }

    public static KeybindModifier Get(KeybindModifierType type)
    {
        return modifiers[(int)type];
    }

    /// <summary>
    /// ORs the bits of the given modifiers together, e.g. flags 1 and 4 give 5. An empty call
    /// returns 0.
    /// </summary>
    public static int GetFlagsFromModifiers(params KeybindModifier[] types)
    {
        int flags = 0;
        foreach (var type in types)
        {
            flags |= type.flag;
        }
        return flags;
    }

    /// <summary>
    /// Decoding starts at Control, so it only matches the encoding when Control is the first enum
    /// value; bits at or beyond MAX_SIZE are ignored.
    /// </summary>
    public static KeybindModifier[] GetModifiersFromFlags(int flags)
    {
        if (flags == 0) return empty;

        List<KeybindModifier> decodedModifiers = new List<KeybindModifier>();

        KeybindModifierType t = KeybindModifierType.Control;
        // Shifting as uint moves zeros into the top bit, so a set sign bit cannot keep the loop
        // running. Flags 5 (binary 101) adds the modifiers at Control and at Control + 2.
        for (; flags != 0; flags = (int)((uint)flags >> 1))
        {
            if ((flags & 1) != 0)
                decodedModifiers.Add(Get(t));
            t = (KeybindModifierType)((int)t + 1);
            if (t >= KeybindModifierType.MAX_SIZE) break;
        }

        return (decodedModifiers.Count > 0) ? decodedModifiers.ToArray() : empty;
    }

    /// <summary>
    /// Builds a mask from the keys held down this frame.
    /// </summary>
    public static int GetKeyModifierFlags()
    {
        int flags = 0;

        for (KeybindModifierType t = KeybindModifierType.Control; t < KeybindModifierType.MAX_SIZE; t++)
        {
            KeybindModifier mod = modifiers[(int)t];
            foreach (var key in mod.keyCodes)
            {
                // Any one of a modifier's keys, left or right, sets its bit. The break skips the
                // remaining keys once the bit is set.
                if (Input.GetKey(key))
                {
                    flags |= mod.flag;
                    break;
                }
            }
        }

        return flags;
    }

    /// <summary>
    /// Joins the type names with "+", e.g. "Control+Alt". Null or empty input gives an empty
    /// string.
    /// </summary>
    public static string GetString(KeybindModifier[] modifiers)
    {
        if (modifiers == null || modifiers.Length == 0) return string.Empty;

        string joinedNames = modifiers[0].GetModifierType().ToString();

        for (int i = 1; i < modifiers.Length; i++)
        {
            joinedNames += "+" + modifiers[i].GetModifierType().ToString();
        }

        return joinedNames;
    }
}
