/*
 * Int-backed defender states; Unset is 0 and the default, then Defenses and Units.
 */
using UnityEngine;

public enum DefenderState : int {
    Unset,
    Defenses,
    Units
}
