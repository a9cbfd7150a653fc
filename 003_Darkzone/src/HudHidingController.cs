/*
 * Shrinks the HUD away while the world camera is dragged and grows it back once the camera stops.
 * EnableHiding subscribes to the world camera's move and stop events and to the HUD state
 * manager's state-change event, unless the scroll-hiding player preference is stored as 0.
 * OnCameraMoved arms a 1.5-second timer on the first move event and, once a later move event
 * arrives after that time, plays a DOTween sequence that scales every HUD group to zero.
 * OnCameraStopped starts a coroutine on the main HUD panel that waits 0.3 seconds and scales the
 * groups back to one. The wasCameraMoving and isHidingHud flags are shared by these handlers so a
 * hide or show is not started twice, and any HUD state change snaps all groups straight back to
 * full size.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using MeltaTro.Scene;

public class HudHidingController
{
    /// <summary>
    /// HUD panel that owns the scaled groups and also hosts the re-show coroutine, since this class
    /// has no base type of its own.
    /// </summary>
    private readonly MainHUDPanel mainHudPanel;
    /// <summary>
    /// The one sequence in flight, kept so a new hide or show can kill the previous one before
    /// building its own.
    /// </summary>
    private Sequence hudSequence;

    /// <summary>
    /// Duration of every scale tween, used for hiding and for showing.
    /// </summary>
    private static readonly float HudHideTime = 0.3f;
    /// <summary>
    /// Seconds of continuous camera movement before hiding starts.
    /// </summary>
    private static readonly float HudHidingDelayTime = 1.5f;
    /// <summary>
    /// Wait after the camera stops before the groups are scaled back up.
    /// </summary>
    private static readonly float HudShowingDelayTime = 0.3f;

    /// <summary>
    /// Time.time value after which a move event may start hiding; set on the first move event of a
    /// drag.
    /// </summary>
    private float hudHidingStartTime;
    private bool wasCameraMoving;
    private bool isHidingHud;

    public HudHidingController(MainHUDPanel mainHudPanel)
    {
        this.mainHudPanel = mainHudPanel;
    }

    public void Init()
    {
        EnableHiding();
    }

    /// <summary>
    /// Sets every group to scale one at once, without a tween; OnStateChanged calls it so groups
    /// hidden mid-drag reappear when the mode changes.
    /// </summary>
    public void InitHudElements()
    {
        mainHudPanel.hudTopGroup.transform.localScale = Vector3.one;
        mainHudPanel.hudRightGroup.transform.localScale = Vector3.one;
        mainHudPanel.premiumCurrencyHUDPanel.transform.localScale = Vector3.one;
        mainHudPanel.cityShieldHUDPanel.transform.localScale = Vector3.one;

        var hud = mainHudPanel.GetCurrentHUD();
        // The platform HUD's edge groups may be absent, so each is null-checked; the currency and
        // chat panels are used without a check.
        if (hud.topGroup != null)
        {
            hud.topGroup.transform.localScale = Vector3.one;
        }

        if (hud.bottomGroup != null)
        {
            hud.bottomGroup.transform.localScale = Vector3.one;
        }

        if (hud.leftGroup != null)
        {
            hud.leftGroup.transform.localScale = Vector3.one;
        }

        if (hud.rightGroup != null)
        {
            hud.rightGroup.transform.localScale = Vector3.one;
        }
        hud.mainCurrencyHUDPanel.transform.localScale = Vector3.one;
        hud.chatPanel.transform.localScale = Vector3.one;
    }

    public void HideHudElements()
    {
        ScaleHudElements(0f);
    }

    public void ShowHudElements()
    {
        ScaleHudElements(1f);
    }

    /// <summary>
    /// The first tween is appended and the rest are joined, so all groups animate together over
    /// HudHideTime; top, bottom and panel groups scale on Y, side groups on X.
    /// </summary>
    private void ScaleHudElements(float scale)
    {
        // Kill(false) stops the running sequence where it is without jumping to its end, so the
        // new tween starts from the current partial scale, e.g. a show begun at scale 0.4 runs
        // from 0.4 to 1.
        if (hudSequence != null && hudSequence.IsPlaying())
        {
            hudSequence.Kill(false);
        }

        hudSequence = DOTween.Sequence();
        hudSequence.Append(mainHudPanel.hudTopGroup.transform.DOScaleY(scale, HudHideTime));
        hudSequence.Join(mainHudPanel.hudRightGroup.transform.DOScaleX(scale, HudHideTime));
        hudSequence.Join(mainHudPanel.premiumCurrencyHUDPanel.transform.DOScaleY(scale, HudHideTime));
        hudSequence.Join(mainHudPanel.cityShieldHUDPanel.transform.DOScaleY(scale, HudHideTime));

        var hud = mainHudPanel.GetCurrentHUD();
        if (hud.topGroup != null)
        {
            hudSequence.Join(hud.topGroup.transform.DOScaleY(scale, HudHideTime));
        }

        if (hud.bottomGroup != null)
        {
            hudSequence.Join(hud.bottomGroup.transform.DOScaleY(scale, HudHideTime));
        }

        if (hud.leftGroup != null)
        {
            hudSequence.Join(hud.leftGroup.transform.DOScaleX(scale, HudHideTime));
        }

        if (hud.rightGroup != null)
        {
            hudSequence.Join(hud.rightGroup.transform.DOScaleX(scale, HudHideTime));
        }

        hudSequence.Join(hud.mainCurrencyHUDPanel.transform.DOScaleY(scale, HudHideTime));
        hudSequence.Join(hud.chatPanel.transform.DOScaleY(scale, HudHideTime));

        hudSequence.Play();
    }

    public void EnableHiding()
    {
        // The default of 1 keeps hiding on when the setting was never stored; with 0 no handlers
        // are attached, so DisableHiding's unsubscribes have nothing to remove.
        if (PlayerPrefs.GetInt(SettingsPanel.worldScrollHudHidingPrefKey, 1) == 0)
        {
            return; // Hud hiding is disabled
        }

        HudStateManager hsm = HudStateManager.Get();

        if (hsm != null)
        {
            hsm.OnStateChanged += OnStateChanged;

            CameraController cam = hsm.worldCamera.GetComponent<CameraController>();

            if (cam != null)
            {
                cam.CameraMoved += OnCameraMoved;
                cam.CameraStopped += OnCameraStopped;
            }
        }
    }

    public void DisableHiding()
    {
        HudStateManager hsm = HudStateManager.Get();

        if (hsm != null)
        {
            hsm.OnStateChanged -= OnStateChanged;

            CameraController cam = hsm.worldCamera.GetComponent<CameraController>();

            if (cam != null)
            {
                cam.CameraMoved -= OnCameraMoved;
                cam.CameraStopped -= OnCameraStopped;
            }
        }
    }

    private void OnStateChanged(HudState currentState)
    {
        InitHudElements();
    }

    private void OnCameraMoved()
    {
        HudStateManager hsm = HudStateManager.Get();
        CameraController cam = hsm.worldCamera.GetComponent<CameraController>();

        if (cam.HasFollowSelection() || cam.IsCameraLocked())
        {
            // Do not hide hud if the camera is moving because an
            // object is selected or if the camera is locked
            return;
        }

        // First move event of a drag: 1.5 seconds are added to Time.time, e.g. a drag starting at
        // t=10 can begin hiding on the first move event after t=11.5.
        if (!wasCameraMoving)
        {
            hudHidingStartTime = Time.time + HudHidingDelayTime;
            mainHudPanel.StopCoroutine(DelayHiding());
        }
        // Start fading hud after some time moving
        else if (wasCameraMoving && !isHidingHud && hudHidingStartTime < Time.time)
        {
            isHidingHud = true;
            HideHudElements();
        }

        wasCameraMoving = true;
    }

    private void OnCameraStopped()
    {
        // Start showing hud again after a delay
        if (isHidingHud && wasCameraMoving)
        {
            mainHudPanel.StartCoroutine(DelayHiding());
        }

        wasCameraMoving = false;
    }

    private IEnumerator DelayHiding()
    {
        yield return new WaitForSeconds(HudShowingDelayTime);
        // Clearing the flag first lets a later drag hide the HUD again.
        isHidingHud = false;
        ShowHudElements();
    }
}
