/*
 * Relays teleport animation events in two layers. TeleportScript sits on the effect's GameObject
 * and raises its delegates when AnimationTrigger or AnimationCompleteTrigger is called. Each
 * Teleport subscribes to those delegates in its constructor and raises its own delegates with
 * itself as the argument, so listeners receive the city and the effect together. TeleportEventArgs
 * pairs a teleport with its type.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class Teleport
{
    protected City city;
    protected TeleportScript teleportAnimation;

    public delegate void TeleportAction(Teleport teleport);

    public TeleportAction TeleportCompleted;
    public TeleportAction TeleportAnimationTrigged;

    public float destroyDelay = 1f;

    public abstract TeleportType GetTeleportType();

    public Teleport(City city, TeleportScript teleportAnimation)
    {
        this.city = city;
        this.teleportAnimation = teleportAnimation;
        // A null teleportAnimation throws a NullReferenceException here, which is why the factory
        // returns before constructing when its resources are missing.
        teleportAnimation.TeleportAnimationTrigged += new TeleportScript.TeleportAction(AnimationTrigger);
        teleportAnimation.TeleportCompleted += new TeleportScript.TeleportAction(AnimationCompleteTrigger);
    }

    public TeleportScript GetTeleportAnimation()
    {
        return teleportAnimation;
    }

    public City GetCity()
    {
        return city;
    }

    public void AnimationTrigger(TeleportScript script)
    {
        // The null check is needed because invoking a delegate with no subscribers throws.
        if (TeleportAnimationTrigged != null)
            TeleportAnimationTrigged(this);
    }

    public void AnimationCompleteTrigger(TeleportScript script)
    {
        if (TeleportCompleted != null)
            TeleportCompleted(this);
    }
}

public class TeleportEventArgs
{
    private TeleportType teleportType;
    private Teleport teleport;

    public TeleportEventArgs(TeleportType teleportType, Teleport teleport)
    {
        this.teleportType = teleportType;
        this.teleport = teleport;
    }

    public TeleportType GetTeleportType()
    {
        return teleportType;
    }

    public Teleport GetTeleport()
    {
        return teleport;
    }
}

public class TeleportScript : MonoBehaviour
{
    public delegate void TeleportAction(TeleportScript teleport);

    public TeleportAction TeleportCompleted;
    public TeleportAction TeleportAnimationTrigged;

    public void AnimationTrigger()
    {
        if (TeleportAnimationTrigged != null)
            TeleportAnimationTrigged(this);
    }

    /// <summary>
    /// Listeners run first, and then Destroy schedules removal of the effect object four seconds
    /// later, so the effect stays visible briefly after completion.
    /// </summary>
    public void AnimationCompleteTrigger()
    {
        if (TeleportCompleted != null)
            TeleportCompleted(this);

        // destroy game object
        if (gameObject != null)
        {
            Destroy(gameObject, 4);
        }
    }
}
