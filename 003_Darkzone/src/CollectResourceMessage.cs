/*
 * Plays a short floating label for a collected resource amount, then destroys its own object.
 * Animate and AnimateAll both format the amount and pick the currency icon. Both choose a
 * background tint from a fixed currency map, falling back to white, and clear every colour so the
 * elements start invisible. Each then starts a coroutine that builds a DOTween sequence. The
 * single form moves to a fixed local position and fades out at the end. The collect-all form waits
 * a given delay, rises by an offset and sinks back while fading. Both coroutines wait the full
 * duration before destroying the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Scripts.AudioUtils;


public class CollectResourceMessage : MonoBehaviour
{
    public GameObject container;
    public Text text;
    public Image resourceIcon;
    public Image backgroundImage;

    /// <summary>
    /// Total lifetime in seconds: the single animation starts its fade-outs at Duration -
    /// FadeOutTime = 2.6 s and the object is destroyed at 3 s.
    /// </summary>
    static float Duration = 3.0f;
    static float MoveTime = 2.4f;
    static float FadeInTime = 0.4f;
    static float FadeOutTime = 0.4f;  

    /// <summary>
    /// DOLocalMove treats this as the target local position, not as an amount added to the
    /// container's current position.
    /// </summary>
    static Vector3 MoveOffset = new Vector3(0, 0, 40.0f);

    static float AllMoveTime = 0.6f;

    //currency type to the fill color
    static Dictionary<string, Color> colorMap = new Dictionary<string, Color>()
    {
        { "~currency1", new Color(0.55f, 0.37f, 1.0f, 1.0f) },
        { "~currency3", new Color(0.0f, 1.0f, 0.54f, 1.0f) },
        { "~currency4", new Color(1.0f, 0.89f, 0.0f, 1.0f) },
        { "~currency5", new Color(1.0f, 0.5f, 0.2f, 1.0f) },
        { "~currency6", new Color(0.89f, 0.98f, 1.0f, 1.0f) },
        { "~currency7", new Color(0.17f, 0.86f, 1.0f, 1.0f) }
    };

    public void Animate(string currencyName, long currencyValue)
    {
        text.text = CostUtils.LargeValueFormat(currencyValue);

        text.color = Color.clear;
        string spriteName = EnumUtils.GetCurrencySpriteNameFromCurrencyName(currencyName);
        resourceIcon.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);

        resourceIcon.color = Color.clear;

        Color backgroundColor;
        if (!colorMap.TryGetValue(currencyName, out backgroundColor))
        {
            backgroundColor = Color.white;
        }
        backgroundImage.color = Color.clear;

        StartCoroutine(CollectSingleCoroutine(backgroundColor));
    }

    IEnumerator CollectSingleCoroutine(Color backgroundColor)
    {
        Sequence scaleSequence = DOTween.Sequence();
        // Append starts the move at time 0; the Joins run the 0.4 s fade-ins alongside it.
        scaleSequence.Append(container.transform.DOLocalMove(MoveOffset, MoveTime).SetEase(Ease.OutQuad));
        scaleSequence.Join(text.DOColor(Color.white, FadeInTime));
        scaleSequence.Join(resourceIcon.DOColor(Color.white, FadeInTime));
        scaleSequence.Join(backgroundImage.DOColor(backgroundColor, FadeInTime));

        // Insert uses absolute times, so these fade-outs run from 2.6 s to 3.0 s, after the 2.4 s
        // move has finished.
        scaleSequence.Insert(Duration-FadeOutTime, text.DOFade(0.0f, FadeOutTime));
        scaleSequence.Insert(Duration-FadeOutTime, resourceIcon.DOFade(0.0f, FadeOutTime));
        scaleSequence.Insert(Duration-FadeOutTime, backgroundImage.DOFade(0.0f, FadeOutTime));

        scaleSequence.Play();

        yield return new WaitForSeconds(Duration);

        Destroy(this.gameObject);
    }


    public void AnimateAll(string currencyName, long currencyValue, float timeDelay, float offsetY)
    {
        text.text = CostUtils.LargeValueFormat(currencyValue);

        text.color = Color.clear;
        string spriteName = EnumUtils.GetCurrencySpriteNameFromCurrencyName(currencyName);
        resourceIcon.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);

        resourceIcon.color = Color.clear;

        Color backgroundColor;
        if (!colorMap.TryGetValue(currencyName, out backgroundColor))
        {
            backgroundColor = Color.white;
        }
        backgroundImage.color = Color.clear;

        StartCoroutine(CollectAllCoroutine(backgroundColor, timeDelay, offsetY));
    }   

    IEnumerator CollectAllCoroutine(Color backgroundColor, float timeDelay, float offsetY)
    {

        // The elements stay transparent and in place until this delay has passed.
        yield return new WaitForSeconds(timeDelay);

        Vector3 startPos = container.transform.localPosition;
        Vector3 endPos = new Vector3(startPos.x, startPos.y + offsetY, startPos.z);

        Sequence scaleSequence = DOTween.Sequence();
        scaleSequence.Append(container.transform.DOLocalMove(endPos, AllMoveTime).SetEase(Ease.OutQuad));
        scaleSequence.Join(text.DOColor(Color.white, AllMoveTime).SetEase(Ease.OutQuad));
        scaleSequence.Join(resourceIcon.DOColor(Color.white, AllMoveTime).SetEase(Ease.OutQuad));
        scaleSequence.Join(backgroundImage.DOColor(backgroundColor, AllMoveTime).SetEase(Ease.OutQuad));

        // The return move is inserted at 3.0 - 0.6 = 2.4 s: the label rises during 0 to 0.6 s,
        // holds, then sinks back during 2.4 to 3.0 s. The Joins below attach the fade-outs to this
        // inserted tween's start time.
        scaleSequence.Insert(Duration-AllMoveTime, container.transform.DOLocalMove(startPos, AllMoveTime).SetEase(Ease.InQuad));
        scaleSequence.Join(text.DOFade(0.0f, AllMoveTime).SetEase(Ease.InQuad));
        scaleSequence.Join(resourceIcon.DOFade(0.0f, AllMoveTime).SetEase(Ease.InQuad));
        scaleSequence.Join(backgroundImage.DOFade(0.0f, AllMoveTime).SetEase(Ease.InQuad));

        scaleSequence.Play();

        // The wait begins after the initial delay, so the whole message lives timeDelay + 3
        // seconds.
        yield return new WaitForSeconds(Duration);

        Destroy(this.gameObject);
    }

}
