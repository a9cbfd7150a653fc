/*
 * Shows and hides a panel. Open and Close set animState, switch the shared background blur on or
 * off, and then either tween the panel's scale or finish at once. ShowObject and HideObject move
 * the panel's GameObject between the main HUD's enabled and disabled UI groups and toggle it
 * active. OnShown and OnHidden act only if animState still matches the call that started them, so
 * a reversed request during a tween is not undone by the older callback. While a tutorial is in
 * progress, no scale animation runs.
 */
using DG.Tweening;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;
using UnityEngine;

public class MeltaTroPanelPresenter : PanelPresenter
{
    public MeltaTroPanelPresenter(Panel panel) : base (panel)
    {
    }

    public override void Open(bool animate)
    {
        Panel panel = (Panel) base.panel;

        base.animState = AnimState.Opening;

        // Blur is enabled only for IBlurBackgroundPanel panels that do not opt out through
        // DisableBlur; DarkBlur and animate are passed through.
        if (panel is IBlurBackgroundPanel)
        {
            IBlurBackgroundPanel blurPanel = (IBlurBackgroundPanel) panel;
            UIController uiController = UIController.GetUIController();
            if (uiController != null && !blurPanel.DisableBlur())
            {
                uiController.panelBackgroundBlur.Enable(base.panel, blurPanel.DarkBlur(), animate);
            }
        }
        
        // The panel is reparented and activated before the tween starts, so the scale animation
        // runs on a visible object.
        ShowObject();

        if (animate && !IsTutorialInProgress())
        {
            // Grows from PanelSmallScale to 1 over PanelAnimationTime seconds (0.25 by default)
            // with an OutQuad ease.
            panel.transform.localScale = PanelSmallScale;
            panel.transform.DOScale(1, PanelAnimationTime).SetEase(Ease.OutQuad).OnComplete( () =>
            {
                OnShown();
            });
        }
        else
        {
            OnShown();
        }
    }
    
    public override void Close(bool animate)
    {
        Panel panel = (Panel) base.panel;

        base.animState = AnimState.Closing;

        UIController uiController = UIController.GetUIController();
        // Blur is turned off only when ActivityManager reports no remaining activity, so closing
        // one panel above another keeps the backdrop.
        if (uiController != null && !ActivityManager.HasActivity())
        {
            if (animate)
            {
                uiController.panelBackgroundBlur.Disable();
            }
            else
            {
                uiController.panelBackgroundBlur.DisableNoAnimate();
            }
        }
        
        if (animate && !IsTutorialInProgress())
        {
            Transform panelTransform = panel.transform;
            // Resetting to full scale first means the shrink always starts from 1, even if an
            // opening tween was cut short.
            panelTransform.localScale = Vector3.one;

            panelTransform.DOScale(0, PanelAnimationTime).SetEase(Ease.OutQuad).OnComplete( () =>
            {
                OnHidden();
            });
        }
        else
        {
            OnHidden();
        }
    }

    /// <summary>
    /// Returns false when there is no UIController or tutorialController, so animation then runs
    /// normally.
    /// </summary>
    private bool IsTutorialInProgress()
    {
        UIController uiController = UIController.GetUIController();
        return uiController != null
            && uiController.tutorialController != null
            && uiController.tutorialController.IsTutorialInProgress();
    }

    private void OnShown()
    {
        // If a Close began during the opening tween, animState is Closing and must stay that way
        // for OnHidden to hide the panel.
        if (animState == AnimState.Opening)
        {
            animState = AnimState.Idle;
        }
    }

    private void OnHidden()
    {
        // An Open during the closing tween sets Opening, and returning here keeps the reopened
        // panel visible.
        if (animState != AnimState.Closing)
        {
            return;
        }

        HideObject();
    }

    public void ShowObject()
    {
        Panel panel = (Panel) base.panel;

        if (panel.IsDestroyed())
        {
            return;
        }

        UIController uiController = UIController.GetUIController();
        // If any link in this chain is missing, the panel is only activated where it already sits.
        if (uiController != null && uiController.mainHudPanel != null && uiController.mainHudPanel.enabledUIGroup != null)
        {
            UnityUtils.Reparent(panel.gameObject, uiController.mainHudPanel.enabledUIGroup);
        }
        
        panel.gameObject.SetActive(true);

        if (base.panel is IResizablePanel)
        {
            ((IResizablePanel)base.panel).OnShowResizeForPlatform();
        }
    }

    public void HideObject()
    {
        Panel panel = (Panel) base.panel;

        if (panel.IsDestroyed())
        {
            return;
        }
        
        // The panel is deactivated before it moves into the disabled group, the reverse of
        // ShowObject's order.
        panel.gameObject.SetActive(false);

        UIController uiController = UIController.GetUIController();
        if (uiController != null && uiController.mainHudPanel != null && uiController.mainHudPanel.disabledUIGroup != null)
        {
            UnityUtils.Reparent(panel.gameObject, uiController.mainHudPanel.disabledUIGroup);
        }
    }

    private static Vector3 PanelSmallScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
    public static float PanelAnimationTime = 0.25f;
}
