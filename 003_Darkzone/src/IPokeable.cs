/*
 * Anything that reacts to a parameterless Poke call.
 */
using UnityEngine;

public interface IPokeable
{
    void Poke();
}
