/*
 * Animates a defence tower that turns between left and right idle poses at random intervals. When
 * a saucer enters the kill zone, it shoots for a given time, spawning muzzle flashes at a fixed
 * interval. The static SaucerAI.SaucerInKillZone event switches it to shooting, and Update
 * advances the three-state machine each frame against Time.time deadlines.
 */
using System;
using UnityEngine;

public class TowerAI : MonoBehaviour
{
    public Animator animator;
    public BuildingAudioController buildingAudioController;
    public StructureInstance structureInstance;

    private enum TowerState
    {
        IdleL,
        IdleR,
        Shooting
    }

    /// <summary>
    /// Starts as IdleL, the enum's default value.
    /// </summary>
    private TowerState towerState;
    /// <summary>
    /// Absolute Time.time deadline for the next idle turn; the first turn comes once the game clock
    /// passes 10 s.
    /// </summary>
    private float idleTime = 10f;
    private float killTime = 0f;
    private float shotInterval = 0f;
    private float shotTime = 0f;

    public GameObject muzzleFlashPrefab;

    private float GetIdleTime()
    {
        // Next deadline 3 to 8 s from now.
        return Time.time + UnityEngine.Random.Range(3f, 8f);
    }

    void Awake()
    {
        // The event is static, so OnDestroy removes the handler to keep it from reaching a
        // destroyed tower.
        SaucerAI.SaucerInKillZone += StartAttackingSaucer;
    }

    private void OnDestroy()
    {
        SaucerAI.SaucerInKillZone -= StartAttackingSaucer;
    }

    // Update is called once per frame
    void Update()
    {
        switch (towerState)
        {
            case TowerState.IdleL:
                if (Time.time > idleTime)
                {
                    idleTime = GetIdleTime();
                    towerState = TowerState.IdleR;
                    animator.SetTrigger("ToRight");
                    SoundManager.instance.PlayTowerTurn1SFX(buildingAudioController.GetAudioSource());
                }
                break;
            case TowerState.IdleR:
                if (Time.time > idleTime)
                {
                    idleTime = GetIdleTime();
                    towerState = TowerState.IdleL;
                    animator.SetTrigger("ToLeft");
                    SoundManager.instance.PlayTowerTurn2SFX(buildingAudioController.GetAudioSource());
                }
                break;
            case TowerState.Shooting:
                // After the kill time the tower drops to IdleR with a fresh idle deadline, without
                // sending an animator trigger.
                if (Time.time > killTime)
                {
                    idleTime = GetIdleTime();
                    towerState = TowerState.IdleR;
                }
                else
                {
                    if (Time.time > shotTime)
                    {
                        // Example: an interval of 0.5 with the attack starting at time 100 gives
                        // flashes near 100.5, 101.0 and so on until killTime.
                        shotTime = Time.time + shotInterval;
                        Instantiate(muzzleFlashPrefab, structureInstance.transform.position, Quaternion.identity);
                    }
                }
                break;
            default:
                break;
        }
    }

    private void StartAttackingSaucer(SaucerAI saucerAI, float killTime, float shotInterval)
    {
        // Only the tower in slot position 0 reacts, and an event during shooting is ignored, so
        // the running kill time is not extended.
        if (structureInstance.GetSlotInstance().slotPosition == 0)
        {
            if (towerState != TowerState.Shooting)
            {
                this.killTime = Time.time + killTime;
                this.shotInterval = shotInterval;
                shotTime = Time.time + shotInterval;
                // From IdleR the Attack trigger and turn sound are skipped; from IdleL they play.
                if (towerState != TowerState.IdleR)
                {
                    animator.SetTrigger("Attack");
                    SoundManager.instance.PlayTowerTurn1SFX(buildingAudioController.GetAudioSource());
                }
                towerState = TowerState.Shooting;
            }
        }
    }
}
