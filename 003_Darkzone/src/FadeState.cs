/*
 * Int-backed fade states; None is 0 and the default, then FadeOut and FadeIn.
 */
using UnityEngine;

public enum FadeState : int {
    None,
    FadeOut,
    FadeIn
}
