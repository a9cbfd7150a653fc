/*
 * Keeps a single instance that shows warning light prefabs on each anchor in lights. Damaged
 * lights show while the home city's health is below the critical percent; danger lights show for a
 * timed period set through SetDanger. Other code only writes state, and Update compares it with
 * previousState to spawn or destroy lights on each change. During danger, changes go into
 * returnState instead, which DangerCoroutine restores once the danger time has passed on the
 * server clock.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;

public class WarningLightController : MonoBehaviour
{
    public GameObject dangerWarningLightPrefab;
    public GameObject damagedWarningLightPrefab;
    public GameObject[] lights;

    /// <summary>
    /// The first instance to wake is kept here; later ones destroy their own GameObject.
    /// </summary>
    public static WarningLightController instance = null;

    public enum WarningState
    {
        Idle,
        Damaged,
        Danger
    };
    public WarningState state;
    private WarningState previousState;
    /// <summary>
    /// State to go back to once danger ends; health checks during danger write here instead of to
    /// state.
    /// </summary>
    private WarningState returnState;

    List<GameObject> lightsAdded;
    /// <summary>
    /// Server time in seconds at which the danger lights are removed.
    /// </summary>
    private long dangerTimeoutTime;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        lightsAdded = new List<GameObject>();
        StartCoroutine(CheckDamagedCoroutine());
    }

    void Update()
    {
        CheckStateChanged();
    }

    private void CheckStateChanged()
    {
        if (state != previousState)
        {
            switch (state)
            {
                case WarningState.Idle:
                    // Going from danger to Idle only records the return state; the danger lights
                    // stay until DangerCoroutine ends.
                    if (previousState == WarningState.Danger)
                    {
                        returnState = WarningState.Idle;
                        break;
                    }
                    else if (lightsAdded.Count > 0)
                    {
                        foreach (GameObject lightAdded in lightsAdded)
                        {
                            Destroy(lightAdded.gameObject);
                        }
                        lightsAdded.Clear();
                    }
                    break;
                case WarningState.Damaged:
                    if (previousState == WarningState.Idle)
                    {
                        for (int i = 0; i < lights.Length; ++i)
                        {
                            GameObject lightAdded = UnityUtils.InstantiateFromPrefab(damagedWarningLightPrefab, lights[i].transform);
                            lightsAdded.Add(lightAdded);

                            Animator animator = lightAdded.GetComponent<Animator>();
                            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
                            // Each light starts its animation at a random point, so the lights do
                            // not blink in step.
                            animator.Play(stateInfo.fullPathHash, -1, UnityEngine.Random.Range(0f, 1f));
                        }
                    }
                    else if (previousState == WarningState.Danger)
                    {
                        returnState = WarningState.Damaged;
                        break;
                    }
                    break;
                case WarningState.Danger:
                    // The state before danger is remembered so its lights come back afterwards;
                    // existing lights are cleared before the danger ones appear.
                    returnState = previousState;
                    if (lightsAdded.Count > 0)
                    {
                        foreach (GameObject lightAdded in lightsAdded)
                        {
                            Destroy(lightAdded.gameObject);
                        }
                        lightsAdded.Clear();
                    }
                    StartCoroutine(DangerCoroutine());
                    break;
            }
            previousState = state;
        }
    }

    IEnumerator CheckDamagedCoroutine()
    {
        while (true)
        {
            City home = Player.GetCurrentHome();
            if (home != null)
            {
                // A MaxHealth of 0 gives 0, which counts as critical. Example: 150 of 1000 health
                // is 0.15, below a critical percent of 20 scaled to 0.2, so the state becomes
                // Damaged.
                float homeHealthPercent = home.MaxHealth != 0 ? (float)home.Health / home.MaxHealth : 0f;
                if (homeHealthPercent < (City.CityCriticalHealthPercent * 0.01f))
                {
                    if (state == WarningState.Danger) returnState = WarningState.Damaged;
                    else state = WarningState.Damaged;
                }
                else
                {
                    if (state == WarningState.Danger) returnState = WarningState.Idle;
                    else state = WarningState.Idle;
                }
            }

            yield return new WaitForSeconds(2f);
        }
    }

    public void SetDanger(float dangerTime)
    {
        // The cast drops any fraction: server time 1000 and 30.9 s give 1030. A second call during
        // danger only moves the deadline, since state is already Danger and no new coroutine
        // starts.
        dangerTimeoutTime = TimerManager.GetServerTimeSeconds() + (long)dangerTime;
        state = WarningState.Danger;
    }

    IEnumerator DangerCoroutine()
    {
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < lights.Length; ++i)
        {
            GameObject lightAdded = UnityUtils.InstantiateFromPrefab(dangerWarningLightPrefab, lights[i].transform);
            lightsAdded.Add(lightAdded);

            Animator animator = lightAdded.GetComponent<Animator>();
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            animator.Play(stateInfo.fullPathHash, -1, UnityEngine.Random.Range(0f, 1f));
        }

        // Checked every 2 s, so the lights can stay up to 2 s past the deadline.
        while (TimerManager.GetServerTimeSeconds() < dangerTimeoutTime)
        {
            yield return new WaitForSeconds(2f);
        }

        foreach (GameObject lightAdded in lightsAdded)
        {
            Destroy(lightAdded.gameObject);
        }
        lightsAdded.Clear();

        // With previousState set to Idle, a Damaged return state respawns damaged lights on the
        // next Update, while an Idle return state causes no further change.
        previousState = WarningState.Idle;
        state = returnState;
    }
}
