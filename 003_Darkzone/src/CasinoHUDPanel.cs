/*
 * Animates the casino chip to bounce while the player has a free spin and to idle otherwise. A
 * startup coroutine, OnEnable, and the midnight and free-spin events all feed UpdateFreeSpin,
 * which uses isSpinning to switch triggers only on a change unless forced.
 */
using System.Collections;
using BelsaNex.ClientFramework.Time;
using MeltaTro.Data;
using UnityEngine;

public class CasinoHUDPanel : MonoBehaviour
{
    public Animator casinoChipAnimator;
    /// <summary>
    /// Records which trigger was last set: true after Bounce, false after Idle.
    /// </summary>
    private bool isSpinning = false;

    public void Start()
    {
        casinoChipAnimator.SetTrigger("Idle");
        // The player may not exist yet at Start, so the first real update waits in a coroutine.
        StartCoroutine(WaitForPlayer());
    }

    public void OnEnable()
    {
        UpdateFreeSpin(Player.GetCurrentPlayer(), true);

        GameSession session = GameSession.GetCurrentSession();
        // Subscriptions happen only when a session exists; OnDisable checks the same conditions
        // before unsubscribing.
        if (session != null)
        {
            TimerManager timerManager = TimerManager.Instance();
            if (timerManager != null)
            {
                timerManager.MidnightEvent += OnMidnight;
            }

            session.GetPlayerEvents().FreeSpinUpdate += OnFreeSpinUpdate;
        }
    }

    public void OnDisable()
    {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null)
        {
            TimerManager timerManager = TimerManager.Instance();
            if (timerManager != null)
            {
                timerManager.MidnightEvent -= OnMidnight;
            }

            session.GetPlayerEvents().FreeSpinUpdate -= OnFreeSpinUpdate;
        }
    }

    private void OnFreeSpinUpdate(object sender, System.EventArgs e)
    {
        UpdateFreeSpin(Player.GetCurrentPlayer());
    }

    /// <summary>
    /// Midnight is handled because free-spin availability can change then.
    /// </summary>
    private void OnMidnight(object sender, System.EventArgs e)
    {
        UpdateFreeSpin(Player.GetCurrentPlayer());
    }

    private IEnumerator WaitForPlayer()
    {
        Player player = Player.GetCurrentPlayer();

        // Polls once per frame until a current player exists, then forces a refresh.
        while (player == null)
        {
            yield return null;
            player = Player.GetCurrentPlayer();
        }

        UpdateFreeSpin(player, true);
    }

    private void UpdateFreeSpin(Player player, bool force = false)
    {
        if (player == null)
        {
            return; 
        }

        bool hasFreeSpin = player.HasFreeSpin();

        // Without force, the trigger changes only on a transition: having a spin while already
        // bouncing does nothing. Force re-sends the trigger even when the state is unchanged.
        if ((hasFreeSpin && (!isSpinning || force)))
        {
            // Clears the opposite trigger so a pending one cannot fire after this one.
            casinoChipAnimator.ResetTrigger("Idle");
            casinoChipAnimator.SetTrigger("Bounce");
            isSpinning = true;
        }
        else if ((!hasFreeSpin && (isSpinning || force)))
        {
            casinoChipAnimator.ResetTrigger("Bounce");
            casinoChipAnimator.SetTrigger("Idle");
            isSpinning = false;
        }
        
    }
}
