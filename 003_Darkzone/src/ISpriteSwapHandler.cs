/*
 * Handles SD and HD sprite swaps: checks which sprites are present, reacts to an incoming sprite,
 * and switches between the SD and HD versions, each returning a bool.
 */
using UnityEngine;

public interface ISpriteSwapHandler
{
    bool HasSprite(Sprite checkSprite);
    bool HasHdSprite(UISpriteSwap spriteSwapDetails);
    void OnSpriteSwap(UISpriteSwap spriteSwapDetails, Sprite incomingSprite);
    bool EnsureSdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite);
    bool EnsureHdSpriteUsed(UISpriteSwap spriteSwapDetails, Sprite hdSprite);
}
