/*
 * Flies a saucer at a fixed height through a small state machine: hidden, patrolling the corners
 * of saucerRect, or flying to and around the corners of killzoneRect. MoveTowards steers a slowly
 * turning heading toward a corner and reports arrival once the corner is within one frame's step.
 * Patrol then moves on to the next corner clockwise, while the kill zone picks a random one. The
 * first arrival after SetSaucerState(ToKillZone) raises SaucerInKillZone and starts shooting and
 * kill coroutines. The kill sends the saucer back into hiding, which also ends the shooting.
 */
using UnityEngine;

public class SaucerAI : MonoBehaviour
{
    /// <summary>
    /// Subscribers get the saucer plus the kill delay and shot spacing it will use, so they can
    /// time their own effects to match.
    /// </summary>
    public delegate void SaucerEvent(SaucerAI saucerAI, float killTime, float shotInterval);

    public enum SaucerState { Hide, Patrol, ToKillZone, AtKillZone};

    private enum TargetCorner{ NE, SE, SW, NW };

    public static event SaucerEvent SaucerInKillZone;

    private SaucerState saucerState;

    public Rect saucerRect;
    public Rect killzoneRect;

    public float saucerSpeed;
    public float saucerTurnSpeed;

    private TargetCorner targetCorner;

    public GameObject explosionPrefab;
    public GameObject impactPrefab;

    public int chanceRange = 250;
    public int successValue = 248;

    public float killTime = 1.5f;
    public float shotInterval = 0.15f;

    private Vector3 cachedPosition = Vector3.zero;

    public Vector3 hidePosition = new Vector3(-700, 946, -800);
    public float targetHeight = 946;

    private Vector3 currentHeading = Vector3.forward;

    private void Update() {
        switch (saucerState) {
            case SaucerState.Hide:
                MoveTowards(hidePosition);
                break;
            case SaucerState.Patrol:
                SaucerPatrol();
                break;
            case SaucerState.ToKillZone:
            case SaucerState.AtKillZone:
                SaucerKillZone();
                break;
        }
    }

    void SaucerPatrol() {
        RollChanceToChangeTarget();

        // Corners go NE, SE, SW, NW and back to NE, so a patrol that is not interrupted circles
        // the rectangle. Rect y values map to world z.
        switch (targetCorner) {
            case TargetCorner.NE:
                if (!MoveTowards(new Vector3(saucerRect.xMax, targetHeight, saucerRect.yMax))) {
                    targetCorner = TargetCorner.SE;
                }
                break;
            case TargetCorner.SE:
                if (!MoveTowards(new Vector3(saucerRect.xMax, targetHeight, saucerRect.yMin))) {
                    targetCorner = TargetCorner.SW;
                }
                break;
            case TargetCorner.SW:
                if (!MoveTowards(new Vector3(saucerRect.xMin, targetHeight, saucerRect.yMin))) {
                    targetCorner = TargetCorner.NW;
                }
                break;
            case TargetCorner.NW:
                if (!MoveTowards(new Vector3(saucerRect.xMin, targetHeight, saucerRect.yMax))) {
                    targetCorner = TargetCorner.NE;
                }
                break;
        }
    }

    void SaucerKillZone() {
        // Unlike patrol, arriving at a kill-zone corner picks a random next corner. If it picks
        // the same corner, MoveTowards reports arrival again next frame and a new corner is
        // rolled.
        switch (targetCorner) {
            case TargetCorner.NE:
                if (!MoveTowards(new Vector3(killzoneRect.xMax, targetHeight, killzoneRect.yMax))) {
                    ChooseRandomTargetCorner();
                }
                break;
            case TargetCorner.SE:
                if (!MoveTowards(new Vector3(killzoneRect.xMax, targetHeight, killzoneRect.yMin))) {
                    ChooseRandomTargetCorner();
                }
                break;
            case TargetCorner.SW:
                if (!MoveTowards(new Vector3(killzoneRect.xMin, targetHeight, killzoneRect.yMin))) {
                    ChooseRandomTargetCorner();
                }
                break;
            case TargetCorner.NW:
                if (!MoveTowards(new Vector3(killzoneRect.xMin, targetHeight, killzoneRect.yMax))) {
                    ChooseRandomTargetCorner();
                }
                break;
        }
    }

    /// <summary>
    /// This runs on every arrival, but it only acts on the first arrival while the state is
    /// ToKillZone. After that the state is AtKillZone, so later arrivals do nothing here.
    /// </summary>
    void CheckKillZoneArrival() {
        if (saucerState == SaucerState.ToKillZone) {
            saucerState = SaucerState.AtKillZone;

            if (SaucerInKillZone != null) {
                SaucerInKillZone(this, killTime, shotInterval);
            }

            // Both coroutines start together. With the defaults of 1.5 s and 0.15 s, about ten
            // impact shots fire before the kill.
            StartCoroutine(SaucerTakingShots());
            StartCoroutine(ShootingDownSaucer());
        }
    }

    public void SetSaucerState(SaucerState nextState) {
        saucerState = nextState;
    }

    /// <summary>
    /// Returns true after moving one step. Returns false without moving once the target is within
    /// one step, and arrival also goes through CheckKillZoneArrival.
    /// </summary>
    bool MoveTowards(Vector3 targetPosition) {
        Vector3 toTarget = targetPosition - transform.position;
        Vector3 targetHeading = Vector3.Normalize(toTarget);

        // The heading vector turns toward the target by at most saucerTurnSpeed per second, so the
        // saucer arcs rather than snapping around corners.
        currentHeading = Vector3.MoveTowards(currentHeading, targetHeading, saucerTurnSpeed * Time.deltaTime);

        float moveDist = saucerSpeed * Time.deltaTime;

        // Compares squared lengths to avoid a square root. For example, speed 100 at 0.02 s gives
        // a step of 2, so the target counts as reached within 2 units.
        if (toTarget.sqrMagnitude > moveDist * moveDist) {
            cachedPosition = transform.position + currentHeading * moveDist;
            // Height is forced to targetHeight on every step, so a vertical part in the target or
            // heading never changes altitude.
            cachedPosition.y = targetHeight;

            transform.position = cachedPosition;
            return true;
        }
        else {
            CheckKillZoneArrival();
            return false;
        }
    }

    void RollChanceToChangeTarget() {
        int controlValue = Random.Range(0, chanceRange);

        // Random.Range(0, 250) returns 0 to 249, and only 249 is above 248. That gives a 1 in 250
        // chance each patrol frame to jump to a random corner.
        if (controlValue > successValue) {
            ChooseRandomTargetCorner();
        }
    }

    void ChooseRandomTargetCorner() {
        int cornerInt = Random.Range(0, 4);

        switch (cornerInt) {
            case 0:
                targetCorner = TargetCorner.NE;
                break;
            case 1:
                targetCorner = TargetCorner.SE;
                break;
            case 2:
                targetCorner = TargetCorner.SW;
                break;
            case 3:
                targetCorner = TargetCorner.NW;
                break;
        }
    }

    System.Collections.IEnumerator ShootingDownSaucer() {
        yield return new WaitForSeconds(killTime);

        PerformKill();
    }

    System.Collections.IEnumerator SaucerTakingShots() {
        // The loop stops once PerformKill sets the state to Hide. The wait comes first, so the
        // first impact lands one shotInterval after arrival.
        while (saucerState == SaucerState.AtKillZone) {
            yield return new WaitForSeconds(shotInterval);
            GameObject explosion = Instantiate(impactPrefab, transform.position, Quaternion.Euler(90, 0, 0));
            // Impact and explosion effects drift along the saucer's heading at half its speed.
            explosion.GetComponent<ExplosionMomentum>().SetMomentum(currentHeading, saucerSpeed * 0.5f);
            SoundManager.instance.PlaySingleWorldSFX(ResourceManager.GetSoundFXResource("ui_combat_lasershot_1"));
        }
    }

    void PerformKill() {
        GameObject explosion = Instantiate(explosionPrefab, transform.position, Quaternion.Euler(90, 0, 0));
        explosion.GetComponent<ExplosionMomentum>().SetMomentum(currentHeading, saucerSpeed * 0.5f);

        // Teleports straight to hidePosition in state Hide. The saucer stays there until
        // SetSaucerState is called again.
        transform.position = hidePosition;
        saucerState = SaucerState.Hide;

        // Int Random.Range excludes its upper bound, so the random index always falls inside
        // WorldExplosions.
        int explosionType = Random.Range(0, SoundUtils.WorldExplosions.Length);
        SoundManager.instance.PlaySingleWorldSFX(ResourceManager.GetSoundFXResource(SoundUtils.WorldExplosions[explosionType]));
    }
}
