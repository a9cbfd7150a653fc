/*
 * Receiver handed a captured Texture2D through SetTexture.
 */
using UnityEngine;

public interface IScreenshotReceiver
{
    void SetTexture(Texture2D texture);
}
