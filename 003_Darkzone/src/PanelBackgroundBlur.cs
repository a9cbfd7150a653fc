/*
 * Shows a dimmed, desaturated and optionally blurred snapshot of the main camera behind a panel,
 * and fades it in and out with DOTween. Enable captures the camera into a texture, or uses
 * translucent black when capture is off or not allowed, then AnimateIn tweens the material color
 * and its "_Sat" float. Disable runs AnimateOut, and DoDisable deactivates the object and frees
 * the texture. The State field tracks Off, In, On and Out, so a repeat Enable while On does
 * nothing and a late fade-out completion is ignored. HUD objects named by a WindowPanel are moved
 * just above this object while it is shown, and RevertHud puts them back.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Activity;
using UnityStandardAssets.ImageEffects;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.UI.Panels;
using DG.Tweening;

public class PanelBackgroundBlur : MonoBehaviour
{
    public RawImage image;
    public bool isEnabled;
    public bool fadeEnabled = true;
    /// <summary>
    /// Set to In or Out only while a fade is running; Enable checks only for On, so a call during a
    /// fade in starts it again.
    /// </summary>
    private State state;
    private Rect screenRect;
    private int blurWidth;
    private int blurHeight;
    private Texture2D texture;
    /// <summary>
    /// Both fades last 0.3 seconds; the "_Sat" target of 0.5 halves saturation, and 1.0 restores
    /// it.
    /// </summary>
    private static float DurationIn = 0.3f;
    private static float DurationOut = 0.3f;
    private static float SaturationValue = 0.5f;
    private static Color ClearWhite = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    public static Color DimColor = new Color(0.54f, 0.6f, 0.67f);
    private static Color DarkColor = new Color(0.25f, 0.28f, 0.33f);
    private Sequence mySequence;
    /// <summary>
    /// Saved by HideOut and faded back to by HideIn; until HideOut runs it holds default(Color),
    /// which is transparent black.
    /// </summary>
    private Color hideColor;

    /// <summary>
    /// Holds the original parent and sibling index of each HUD object moved by ReorderHud; null
    /// when nothing is moved.
    /// </summary>
    private HudElementParentData[] mainHudBGOverlapObjectsParentData = null;

    private enum State
    {
        Off,
        In,
        On,
        Out
    }

    public void Awake()
    {
        Init();
    }

    /// <summary>
    /// Sizes the capture from the screen at the time of the call, for example 1920x1080 with scalar
    /// 0.5 gives 960x540, and 0.25 gives 480x270.
    /// </summary>
    private void InitScreenRect()
    {
        float scalar = GetMemoryAvailabilityScalar();
        this.blurWidth = (int)(Screen.width * scalar);
        this.blurHeight = (int)(Screen.height * scalar);
        this.screenRect = new Rect(0, 0, blurWidth, blurHeight);
    }

    private void Init()
    {
        state = State.Off;
        // Copies the material so that the color and "_Sat" tweens change only this image and not
        // the shared material asset.
        image.material = GameObject.Instantiate(image.material);
        image.material.color = ClearWhite;
        image.enabled = false;
        InitScreenRect();
    }



    private float GetMemoryAvailabilityScalar()
    {
        MemoryAvailability memoryAvailability = GameInformation.Get().MemoryAvailability;
        // Only HUGE and MEDIUM get a half-resolution capture; every other level gets a quarter.
        if (memoryAvailability == MemoryAvailability.HUGE ||
            memoryAvailability == MemoryAvailability.MEDIUM)
        {
            return 0.5f;
        }
        return 0.25f;
    }

    public void Enable(IPanel panel, bool darker, bool doAnimation)
    {
        // The HUD is reordered before the On check, so a repeat Enable still restores the previous
        // objects and moves the new panel's objects.
        if (panel is WindowPanel)
        {
            WindowPanel windowPanel = (WindowPanel)panel;
            GameObject[] mainHudBGOverlapObjects = windowPanel.GetMainHudBGOverlapObjects();

            ReorderHud(mainHudBGOverlapObjects);
        }

        if (state == State.On)
        {
            return;
        }
        // The image stays hidden until CaptureScreen or SetDefaultSprite turns it on, so the old
        // texture does not show during the capture.
        image.enabled = false;
        gameObject.SetActive(true);
        if (isEnabled && ValidateCapture())
        {
            this.CaptureScreen();
        }
        else
        {
            SetDefaultSprite();
        }
        AnimateIn(darker, doAnimation);
    }

    private void ReorderHud(GameObject[] mainHudBGOverlapObjects)
    {
        // Restoring first means the parent recorded below is the object's real one and not the
        // blur's parent from an earlier call.
        RevertHud();
        if (mainHudBGOverlapObjects != null)
        {
            mainHudBGOverlapObjectsParentData = new HudElementParentData[mainHudBGOverlapObjects.Length];
            for (int i = 0; i < mainHudBGOverlapObjects.Length; i++)
            {
                GameObject hudElement = mainHudBGOverlapObjects[i];

                mainHudBGOverlapObjectsParentData[i] = new HudElementParentData(hudElement);

                hudElement.transform.SetParent(this.gameObject.transform.parent);
                // Each object is placed directly after the blur, so later ones push earlier ones
                // down: with [A, B] the order becomes blur, B, A.
                hudElement.transform.SetSiblingIndex(this.gameObject.transform.GetSiblingIndex() + 1);
            }
        }
    }

    public void DisableNoAnimate()
    {
        if (this.IsDestroyed())
        {
            return;
        }

        // The HUD is restored even when the early return below skips the fade-out.
        RevertHud();

        UIController _uiController = UIController.GetUIController();
        if (_uiController == null)
        {
            return;
        }

        // Killing the running tween stops its OnComplete from firing after DoDisable has already
        // reset the state.
        if (mySequence != null && mySequence.IsPlaying())
        {
            mySequence.Kill();
        }
        DoDisable();
    }

    public void Disable()
    {
        if (this.IsDestroyed())
        {
            return;
        }

        RevertHud();

        UIController _uiController = UIController.GetUIController();
        if (_uiController == null)
        {
            return;
        }

        AnimateOut();
    }

    private void RevertHud()
    {
        if (mainHudBGOverlapObjectsParentData != null)
        {
            foreach (HudElementParentData hudElementParentData in mainHudBGOverlapObjectsParentData)
            {
                hudElementParentData.Reset();
            }
            mainHudBGOverlapObjectsParentData = null;
        }
    }

    public static bool ValidateCapture()
    {
        // TINY is the only level that refuses a capture.
        if (GameInformation.Get().MemoryAvailability == MemoryAvailability.TINY)
        {
            return false;
        }
        return true;
    }

    private void CaptureScreen()
    {
        DoCapture(image);
        image.enabled = true;
    }

    public void DoCapture(RawImage img)
    {
        if (ValidateCapture())
        {
            CaptureScreenToTexture();
            img.texture = texture;
        }
        else
        {
            img.texture = Texture2D.whiteTexture;
            img.color = new Color(0.0f, 0.0f, 0.0f, 0.85f);
        }
    }

    public void DoCaptureSprite(Image img)
    {
        if (ValidateCapture())
        {
            CaptureScreenToTexture();
            img.sprite = Sprite.Create(texture, screenRect, new Vector2(0.5f, 0.5f));
        }
        else
        {
            LogUtils.LogWarning("Capture not supported but sprite capture used");
        }
    }

    private void CaptureScreenToTexture()
    {
        if (blurWidth == 0 || blurHeight == 0)
        {
            InitScreenRect();
        }
        Camera camera = Camera.main;
        // The temporary texture matches blurWidth by blurHeight, so ReadPixels with screenRect
        // reads the whole render.
        RenderTexture rt = RenderTexture.GetTemporary(blurWidth, blurHeight, 0);
        RenderTexture.active = rt;
        camera.targetTexture = rt;
        BlurOptimized berluringEffect = camera.gameObject.GetComponent<BlurOptimized>();
        if (berluringEffect != null)
        {
            // BlurOptimized is turned on only for this single render, so the camera's normal
            // output to the screen stays unblurred.
            berluringEffect.enabled = true;
            camera.Render();
            berluringEffect.enabled = false;
        }
        else
        {
            camera.Render();
        }
        // Setting the target back to null makes the camera draw to the screen again, while
        // ReadPixels still reads from the active temporary texture.
        camera.targetTexture = null;

        TextureFormat format = TextureFormat.RGB24;
        if (texture != null)
        {
            Destroy(texture);
        }
        texture = new Texture2D(blurWidth, blurHeight, format, false);
        // Each capture allocates a new Texture2D and destroys the previous one. The last one is
        // destroyed in ClearData, when the blur is disabled.
        texture.ReadPixels(screenRect, 0, 0, false);
        texture.Apply();

        // The active texture is cleared before the temporary texture is released.
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(rt);
    }

    private TextureFormat GetPreferredTextureFormat()
    {
        if (SystemInfo.SupportsTextureFormat(TextureFormat.ETC_RGB4))
        {
            return TextureFormat.ETC_RGB4;
        }
        return TextureFormat.RGB24;
    }

    private void SetDefaultSprite()
    {
        // Used when capture is off or not allowed: a white texture tinted 85 percent opaque black
        // gives a plain dark backdrop.
        image.texture = Texture2D.whiteTexture;
        image.color = new Color(0.0f, 0.0f, 0.0f, 0.85f);
        image.enabled = true;
    }

    private void AnimateIn(bool darker, bool doAnimation)
    {
        if (mySequence != null && mySequence.IsPlaying())
        {
            mySequence.Kill();
        }

        // The backdrop takes clicks while shown, which lets OnButtonClick close the activity.
        image.raycastTarget = true;

        // Without a fade the final color and saturation are set at once, and the state goes
        // straight to On.
        if (!fadeEnabled || !doAnimation)
        {
            state = State.On;
            image.material.color = darker ? DarkColor : DimColor;
            image.material.SetFloat("_Sat", SaturationValue);
            return;
        }
        state = State.In;
        mySequence = DOTween.Sequence();
        mySequence.Append(image.material.DOColor(darker ? DarkColor : DimColor, DurationIn));
        mySequence.Join(image.material.DOFloat(SaturationValue, "_Sat", DurationIn));
        mySequence.Play().OnComplete(delegate ()
        {
            OnAnimatedIn();
        });
    }

    private void OnAnimatedIn()
    {
        state = State.On;
    }

    private void AnimateOut()
    {
        if (mySequence != null && mySequence.IsPlaying())
        {
            mySequence.Kill();
        }

        // Clicks pass through the backdrop from the start of the fade-out.
        image.raycastTarget = false;

        if (!fadeEnabled)
        {
            DoDisable();
            return;
        }
        state = State.Out;
        mySequence = DOTween.Sequence();
        mySequence.Append(image.material.DOColor(ClearWhite, DurationOut));
        mySequence.Join(image.material.DOFloat(1.0f, "_Sat", DurationOut));
        mySequence.Play().OnComplete(delegate ()
        {
            OnAnimatedOut();
        });
    }

    private void OnAnimatedOut()
    {
        // If the state is no longer Out when the fade ends, the object is not deactivated.
        if (state == State.Out)
        {
            DoDisable();
        }
    }

    private void DoDisable()
    {
        // Unity's overloaded equality makes this false once the component is destroyed, so the
        // GameObject is not touched then.
        if (this != null)
        {
            gameObject.SetActive(false);
        }
        state = State.Off;
        ClearData();
    }

    private void ClearData()
    {
        if (texture != null)
        {
            Destroy(texture);
        }
        if (this != null)
        {
            image.texture = null;
        }
    }

    public void HideIn()
    {
        // Unlike Enable, this runs no state change, and it does not switch to the default backdrop
        // when capture is off.
        if (isEnabled && ValidateCapture())
        {
            CaptureScreen();
        }

        if (mySequence != null && mySequence.IsPlaying())
        {
            mySequence.Kill();
        }

        mySequence = DOTween.Sequence();
        mySequence.Append(image.material.DOColor(hideColor, DurationIn));
        mySequence.Join(image.material.DOFloat(SaturationValue, "_Sat", DurationIn));
        mySequence.Play();
    }

    public void HideOut()
    {
        // The color is saved before the fade starts, so HideIn can return to the dim or dark tint
        // in use.
        hideColor = image.material.color;

        if (mySequence != null && mySequence.IsPlaying())
        {
            mySequence.Kill();
        }
        mySequence = DOTween.Sequence();
        mySequence.Append(image.material.DOColor(ClearWhite, DurationOut));
        mySequence.Join(image.material.DOFloat(1.0f, "_Sat", DurationOut));
        mySequence.Play();
    }

    public void OnButtonClick()
    {
        if (ActivityManager.HasActivity())
        {
            IPanel currentPanel = ActivityManager.GetActivityManager().GetActivity().GetCurrentPanel();
            if (currentPanel != null && currentPanel.PreventManualClose())
            {
                return;
            }
            
            WindowPanel windowPanel = currentPanel as WindowPanel;
            // A WindowPanel closes the activity only when its presenter is Idle, so clicks during
            // its show or hide animation are ignored; any other panel closes at once.
            if (windowPanel == null || windowPanel.GetAnimationState() == PanelPresenter.AnimState.Idle)
            {
                ActivityManager.Close(true);
            }
        }
    }

    /// <summary>
    /// Records where a HUD object sat in the hierarchy when it was built, so Reset can put it back
    /// in the same parent at the same index.
    /// </summary>
    private class HudElementParentData
    {
        public GameObject obj;
        public Transform parentTransform;
        public int siblingIndex;
        public HudElementParentData(GameObject obj)
        {
            this.obj = obj;
            this.parentTransform = obj.transform.parent;
            this.siblingIndex = obj.transform.GetSiblingIndex();
        }

        public void Reset()
        {
            obj.transform.SetParent(parentTransform);
            obj.transform.SetSiblingIndex(siblingIndex);
        }
    }
}
