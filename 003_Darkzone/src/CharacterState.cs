/*
 * Int-backed character states from Init at 0 through Walking at 3; Init is the default value.
 */
using UnityEngine;

public enum CharacterState : int {
    Init,
    Idle,
    GetExit,
    Walking
}
