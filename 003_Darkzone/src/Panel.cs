/*
 * Base panel for the activity system that animates opening and closing and manages the shared
 * background blur. Open enables the blur, activates the object inside the main HUD's enabled group
 * and scales it up. Close disables the blur when no activity remains, scales the panel down, then
 * HideObject deactivates it into the disabled group. AnimationState records the latest requested
 * direction, and the tween callbacks check it so a finished tween from an earlier request cannot
 * undo a newer one. During a tutorial both directions skip the animation.
 */
using DG.Tweening;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;

public abstract class Panel : MonoBehaviour, IPanel, IResizablePanel
{
    /// <summary>
    /// Starting size for the opening tween, just above zero.
    /// </summary>
    private static Vector3 PanelSmallScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
    public static float PANEL_ANIMATION_TIME = 0.25f; // in seconds 
    public RectTransform mainResizablePanel;
    public bool resizeForPlatform;
    public abstract bool BlockInput();
    /// <summary>
    /// Heights applied by OnShowResizeForPlatform when resizeForPlatform is set: the first for PC,
    /// the second for other platforms.
    /// </summary>
    public float pcPanelHeight = 1200;
    public float mobilePanelHeight = 780;

    public enum AnimState
    {
        Idle,
        Opening,
        Closing
    }

    AnimState AnimationState { get; set; }


    /// <summary>
    /// Subclasses may return objects that are handed to the blur's Enable call; the default is
    /// null.
    /// </summary>
    public virtual GameObject[] GetMainHudBGOverlapObjects(){
        return null;
    }

    public virtual bool PreventManualClose(){
        return false;
    }

    protected virtual bool DoDarkBlur(){
        return false;
    }

    protected virtual bool DisableBlur(){
        return false;
    }

    private bool IsTutorialInProgress(){
        UIController uiController = UIController.GetUIController();
        return uiController != null && uiController.tutorialController != null && uiController.tutorialController.IsTutorialInProgress();
    }

    /// <summary>
    /// The object is shown and reparented before the tween starts. The non-animated path kills any
    /// running tween and snaps to full size before marking the panel idle.
    /// </summary>
    public void Open(bool animate)
    {
        AnimationState = AnimState.Opening;
        UIController uiController = UIController.GetUIController();
        if (uiController != null)
        {
            if(!DisableBlur()){
                uiController.panelBackgroundBlur.Enable(DoDarkBlur(), animate, GetMainHudBGOverlapObjects());
            }
        }
        ShowObject();
        if (animate && !IsTutorialInProgress())
        {
            transform.localScale = PanelSmallScale;
            transform.DOScale(1f, PANEL_ANIMATION_TIME).SetEase(Ease.OutQuad).OnComplete(() => { OnShown(); });
        }
        else
        {
            transform.DOKill();
            transform.localScale = Vector3.one;
            OnShown();
        }
    }

    /// <summary>
    /// The blur stays on while other activities are still open. The non-animated path hides the
    /// panel at once.
    /// </summary>
    public void Close(bool animate)
    {
        AnimationState = AnimState.Closing;
        UIController uiController = UIController.GetUIController();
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
            transform.localScale = Vector3.one;
            transform.DOScale(0f, PANEL_ANIMATION_TIME).SetEase(Ease.OutQuad).OnComplete(() => { OnHidden(); });
        }
        else
        {
            OnHidden();
        }
    }

    /// <summary>
    /// Only clears Opening; if a Close arrived during the opening tween, the state stays Closing.
    /// </summary>
    private void OnShown()
    {
        if (AnimationState == AnimState.Opening)
        {
            AnimationState = AnimState.Idle;
        }
    }

    /// <summary>
    /// Ignores a completion that arrives after the panel was reopened. For example, Close then an
    /// animated Open within 0.25 s leaves the state at Opening, so the close tween's completion
    /// hides nothing.
    /// </summary>
    private void OnHidden()
    {
        if (AnimationState != AnimState.Closing)
        {
            return;
        }
        HideObject();
    }

    /// <summary>
    /// Returns early once the component is destroyed. Reparenting happens only when the HUD's
    /// enabled group exists; otherwise the object stays where it is.
    /// </summary>
    public void ShowObject()
    {
        if (this.IsDestroyed())
        {
            return;
        }

        gameObject.SetActive(true);
        UIController uiController = UIController.GetUIController();
        if (uiController != null && uiController.mainHudPanel != null && uiController.mainHudPanel.enabledUIGroup != null)
        {

            UnityUtils.Reparent(gameObject, uiController.mainHudPanel.enabledUIGroup);
        }

        if(resizeForPlatform){
            OnShowResizeForPlatform();
        }
    }

    /// <summary>
    /// Does nothing without a resizable RectTransform, and logs a warning and skips when no
    /// GameScene exists. Only the vertical size is set, keeping the current anchors.
    /// </summary>
    public virtual void OnShowResizeForPlatform(){
        if(mainResizablePanel == null){
            return;
        }

        Darkzone.Game.Scene.GameScene gameScene = Darkzone.Game.Scene.GameScene.Get();
        if(gameScene == null){
            LogUtils.LogWarning("Unable to resize panel for current platform, game scene is not set.");
            return;
        }

        float height = gameScene.uiResolutionAdaptation.IsPC() ? pcPanelHeight : mobilePanelHeight;
        mainResizablePanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
    }

    public RectTransform GetResizeTransform(){
        return mainResizablePanel;
    }

    public AnimState GetAnimationState()
    {
        return AnimationState;
    }

    /// <summary>
    /// Deactivation triggers OnDisable in subclasses such as MessageBox, which destroys the object.
    /// </summary>
    public void HideObject()
    {
        if (this.IsDestroyed())
        {
            return;
        }

        gameObject.SetActive(false);
        UIController uiController = UIController.GetUIController();
        if (uiController != null && uiController.mainHudPanel != null && uiController.mainHudPanel.disabledUIGroup != null)
        {

            UnityUtils.Reparent(gameObject, uiController.mainHudPanel.disabledUIGroup);
        }
    }

    /// <summary>
    /// If the panel is destroyed while it is still the current activity, the stack is popped
    /// without animation so a dead panel does not stay on top.
    /// </summary>
    public virtual void OnDestroy(){
        if(ActivityManager.IsCurrentPanelActive(this)){
            ActivityManager.Back(false);
        }
    }
}
