/*
 * Flies a currency icon from a start position to an end position after a delay, then destroys its
 * own object. Animate picks the sprite and makes the icon transparent, so it stays unseen during
 * the delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class CollectResourceTrailIndicator : MonoBehaviour {

    public Image resourceIcon;
    public GameObject collectEffectPrefab;

	public void Animate(string subtype, Vector3 startPosition, Vector3 endPosition, float scale, float timeDelay)
    {
        string spriteName = EnumUtils.GetCurrencySpriteNameFromResourceName(subtype);
        resourceIcon.sprite = ResourceManager.GetCurrencySpriteResource(spriteName);
        resourceIcon.color = Color.clear;
        StartCoroutine(CollectResourceTrailCoroutine(startPosition, endPosition, scale, timeDelay));
    }

    /// <summary>
    /// With trailDuration 1 s, midPoint 0.3 and endPoint 0.85, the icon grows to twice scale and
    /// fades in over 0 to 0.3 s, shrinks back to scale over 0.3 to 0.85 s and fades out over 0.85
    /// to 1.0 s. The move, inserted at 0, spans the full second with InOutCubic, and the object is
    /// destroyed after Duration(), which is 1 s.
    /// </summary>
    IEnumerator CollectResourceTrailCoroutine(Vector3 startPosition, Vector3 endPosition, float scale, float timeDelay)
    {
        yield return new WaitForSeconds(timeDelay);
        float trailDuration = 1.0f;
        float midPoint = 0.3f;
        float endPoint = 0.85f;
        // startPosition sets the anchored position, but DOMove drives the world position, so
        // endPosition is read in world space.
        GetComponent<RectTransform>().anchoredPosition = startPosition;
        transform.localScale = Vector3.zero;
        resourceIcon.color = Color.clear;

        Sequence scaleSequence = DOTween.Sequence();
        scaleSequence.Append(transform.DOScale(scale * 2f, trailDuration * midPoint));
        scaleSequence.Join(resourceIcon.DOColor(Color.white, trailDuration * midPoint));
        scaleSequence.Append(transform.DOScale(scale, trailDuration * (endPoint - midPoint)));
        scaleSequence.Append(resourceIcon.DOFade(0f, trailDuration * (1 - endPoint)));
        scaleSequence.Insert(0, transform.DOMove(endPosition, trailDuration).SetEase(Ease.InOutCubic));

        scaleSequence.Play();
        yield return new WaitForSeconds(scaleSequence.Duration());
        Destroy(gameObject);
    }
}
