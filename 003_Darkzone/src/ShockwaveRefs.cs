/*
 * Each frame copies alphaZero and alphaOne into the alpha of the _Colour property on the
 * renderer's first and second materials, keeping their RGB.
 */
using UnityEngine;

public class ShockwaveRefs : MonoBehaviour
{
    public MeshRenderer meshRenderer;
    public float alphaZero;
    private Color cacheColourZero;
    public float alphaOne;
    private Color cacheColourOne;

    void Update()
    {
        cacheColourZero = meshRenderer.materials[0].GetColor("_Colour");
        cacheColourZero.a = alphaZero;
        meshRenderer.materials[0].SetColor("_Colour", cacheColourZero);

        cacheColourOne = meshRenderer.materials[1].GetColor("_Colour");
        cacheColourOne.a = alphaOne;
        meshRenderer.materials[1].SetColor("_Colour", cacheColourOne);
    }
}
