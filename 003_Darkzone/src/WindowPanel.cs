/*
 * A base for window panels, with hooks that the blur backdrop queries: it moves no HUD objects,
 * uses no dark blur and keeps blur on unless a subclass overrides these. OnShowResizeForPlatform
 * sets the vertical size of mainResizablePanel to the PC or mobile height.
 */
using UnityEngine;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.UI.Panels;
using BelsaNex.ClientUnity.Activity.Panel;

public abstract class WindowPanel : Panel, IResizablePanel, IBlurBackgroundPanel
{
    public RectTransform mainResizablePanel;
    public bool resizeForPlatform;
    public float pcPanelHeight = 1200;
    public float mobilePanelHeight = 780;

    public virtual GameObject[] GetMainHudBGOverlapObjects()
    {
        return null;
    }

    public virtual bool DarkBlur()
    {
        return false;
    }

    public virtual bool DisableBlur()
    {
        return false;
    }

    public virtual void OnShowResizeForPlatform()
    {
        if (!resizeForPlatform || mainResizablePanel == null)
        {
            return;
        }

        GameScene gameScene = GameScene.Get();
        if (gameScene == null)
        {
            LogUtils.LogWarning("Unable to resize panel for current platform, game scene is not set.");
            return;
        }

        // For example, on PC the panel gets a height of 1200 and elsewhere 780, keeping its
        // current anchors.
        float height = gameScene.uiResolutionAdaptation.IsPC() ? pcPanelHeight : mobilePanelHeight;

        mainResizablePanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public RectTransform GetResizeTransform()
    {
        return mainResizablePanel;
    }

    public PanelPresenter.AnimState GetAnimationState()
    {
        if (presenter is PanelPresenter)
        {
            PanelPresenter panelPresenter = (PanelPresenter)presenter;
            return panelPresenter.GetAnimationState();
        }
        // A presenter that is not a PanelPresenter reports Idle, so the backdrop click can close
        // it at any time.
        return PanelPresenter.AnimState.Idle;
    }
}
