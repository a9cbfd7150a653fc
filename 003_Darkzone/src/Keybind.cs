/*
 * Represents one key plus a set of modifier keys, with a packed integer form for prefs and a text
 * label. The constructor computes every other field once: modifiers are dropped when the key is
 * None, the flag bits come from KeybindModifier, and prefs packs the key code into the low 16 bits
 * with the flags above it. GetKeyCodeFromPrefs and GetModifiersFromPrefs undo that packing.
 * IsKeyPressed and IsKeyDown test live input against the exact modifier set.
 */
using System.Text;
using UnityEngine;

public class Keybind
{
    /// <summary>
    /// Shared instance for an action with no key.
    /// </summary>
    public static readonly Keybind NONE = new Keybind(KeyCode.None);

    private readonly KeyCode keyCode;
    private readonly KeybindModifier[] modifiers;
    private readonly int modifierFlags;
    private readonly int prefs;
    private readonly string name;

    public Keybind(KeyCode keyCode) : this(keyCode, KeybindModifier.empty)
    {
    }

    public Keybind(KeyCode keyCode, KeybindModifier[] modifiers)
    {
        this.keyCode = keyCode;
        // A None key never carries modifiers, so its flags and prefs reduce to the key alone.
        this.modifiers = keyCode != KeyCode.None ? modifiers : KeybindModifier.empty;
        this.modifierFlags = KeybindModifier.GetFlagsFromModifiers(this.modifiers);
        // Example: a key code of 119 with a flags value of 1 gives 119 | (1 << 16) = 65655.
        // GetKeyCodeFromPrefs masks 119 back out, and GetModifiersFromPrefs shifts 1 back out.
        this.prefs = (int)keyCode | ((this.modifierFlags) << 16);
        // When the modifier text is not empty, the label is that text, then '+', then the key
        // name; with empty text it is just the key name. The text is built from the modifiers
        // argument as passed.
        string mode = KeybindModifier.GetString(modifiers);
        this.name = (mode.Length > 0 ? mode + "+" : string.Empty) + keyCode.ToString();
    }

    public KeyCode GetKeyCode()
    {
        return keyCode;
    }

    public KeybindModifier[] GetModifiers()
    {
        // Returns the stored array itself, so changes made through it affect this instance.
        return modifiers;
    }

    public int GetModifierFlags()
    {
        return modifierFlags;
    }

    public int GetPrefs()
    {
        return prefs;
    }

    public static KeyCode GetKeyCodeFromPrefs(int prefs)
    {
        // The low 16 bits hold the key code.
        return (KeyCode)(prefs & 0xFFFF);
    }

    public static KeybindModifier[] GetModifiersFromPrefs(int prefs)
    {
        // Bits 16 to 31 hold the modifier flags.
        return KeybindModifier.GetModifiersFromFlags((prefs >> 16) & 0xFFFF);
    }

    public bool IsKeyPressed()
    {
        // True only on the frame the key is released, and only when the modifier flags equal the
        // current ones exactly, so holding an extra modifier also fails the test.
        return Input.GetKeyUp(keyCode) && modifierFlags == KeybindModifier.GetKeyModifierFlags();
    }

    public bool IsKeyDown()
    {
        // Same exact-modifier rule, but true on every frame the key is held.
        return Input.GetKey(keyCode) && modifierFlags == KeybindModifier.GetKeyModifierFlags();
    }

    public override string ToString()
    {
        return name;
    }
}
