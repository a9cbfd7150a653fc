using DG.Tweening;
using UnityEngine;

/// <summary>
/// Gives a poked city object a short punch of its scale; a poke while one runs restarts it from
/// the object's resting scale.
/// </summary>
public class BounceController
{
    private static readonly Vector3 PunchScale = new Vector3(0.1f, 0.1f, 0.1f);
    private const float PunchDuration = 0.3f;

    private readonly Transform target;
    private readonly Vector3 restingScale;
    private Tweener bounce;

    public BounceController(MonoBehaviour owner)
    {
        target = owner.transform;
        restingScale = target.localScale;
    }

    public void Poke()
    {
        if (bounce != null)
        {
            bounce.Kill();
        }

        target.localScale = restingScale;
        bounce = target.DOPunchScale(PunchScale, PunchDuration, 0, 0.5f);
    }
}
