/*
 * Base behaviour for full-screen sale screens. It fills in the product name, requests the store
 * price, shows a buy button with a spinner while busy, counts down to the sale's expiry and spawns
 * rising particle images. Init must be called with the owning panel, the sale and the purchase.
 * The price arrives later through OnFoundPrice or OnPriceNotFound, and both end in
 * RefreshBuyButton. Purchase results come from PurchasingManager events that are subscribed in
 * OnEnable and removed in OnDisable. Subclasses override Init, GetSpriteBackground and
 * CleanupOnDisable to add their own rows and art.
 */
using DG.Tweening;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System.Collections;
using System.Collections.Generic;
using MeltaTro.Data;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Activity;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Scripts.Purchasing;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientFramework.Time;
using System;

public class FullScreenBaseSale : MonoBehaviour
{
    /// <summary>
    /// These keys are looked up through LanguageContext, and the attribute carries the default text
    /// for each; callers fill the {0} placeholders with string.Format.
    /// </summary>
    [Translate("+{0}% Value!")]
    public static readonly string extraValue = "extra_value";

    [Translate("{0}% OFF!")]
    public static readonly string discount = "sale_discount";

    [Translate("Error")]
    public static readonly string errorString = "error_sale";

    [Translate("Buy for ")]
    public static readonly string buyString = "buy_for_sale";

    [Translate("WAS ")]
    public static readonly string wasString = "was_sale";

    public Image background;
    public Text productName;
    public Button buyButton;
    public Text buyButtonText;
    public GameObject buySpinner;
    public Text countdownTimerText;

    /// <summary>
    /// Loop flag for ParticleRoutine, which sets it to true when it starts.
    /// </summary>
    public bool doParticles;

    public Transform particleContainer;
    public Image particlePrefab;

    /// <summary>
    /// Sprite loaded from Resources for the background, kept so OnDisable can release it.
    /// </summary>
    private Sprite backgroundSprite;

    protected FullScreenSalePanel fullScreenSalePanel;

    protected Sale sale;

    /// <summary>
    /// Transparent white, so particles start invisible and fade in.
    /// </summary>
    private static Color ClearWhite = new Color(1, 1, 1, 0);

    /// <summary>
    /// The buy button starts in its waiting state (spinner on, text off) until a price callback
    /// refreshes it. The countdown starts only for a non-null sale and is not restarted while one
    /// is already running.
    /// </summary>
    public virtual void Init(FullScreenSalePanel fullScreenSalePanel, Sale sale, Purchase purchase)
    {
        this.fullScreenSalePanel = fullScreenSalePanel;
        this.sale = sale;

        // A missing translation leaves the name blank and logs the purchase name.
        string entry = LanguageContext.GetServerLanguageEntry(purchase.Name);

        if (entry != null)
        {
            productName.text = entry.ToUpper();
        }
        else
        {
            productName.text = string.Empty;
            LogUtils.LogError("Missing language entry [purchase.Name=" + purchase.Name + "]");
        }
        buySpinner.gameObject.SetActive(true);
        buyButtonText.gameObject.SetActive(false);

        this.sale = sale;

        if (sale != null && !IsInvoking("SaleCountdown"))
        {
            InvokeRepeating("SaleCountdown", 0f, 1f);
        }

        PurchasingManager.instance.GetPrice(purchase, OnFoundPrice, OnPriceNotFound);

        LoadBackground(purchase.Style);
    }

    protected void LoadBackground(int style)
    {
        // Sprites are loaded by name from Resources/Textures/Sales, and the subclass picks the
        // name from the purchase style.
        backgroundSprite = Resources.Load<Sprite>("Textures/Sales/" + GetSpriteBackground(style));

        background.sprite = backgroundSprite;
    }

    protected virtual string GetSpriteBackground(int style)
    {
        return "sale_bg_femhero1";
    }

    /// <summary>
    /// Both price callbacks do nothing when no sale is set. Otherwise the button shows the
    /// localised buy prefix followed by the store price and becomes clickable.
    /// </summary>
    protected virtual void OnFoundPrice(string localisedPrice, float price, string isoCurrencyCode)
    {
        if (sale == null)
        {
            LogUtils.LogError("Sale was null while updating the buy button.");
            return;
            }

            buyButtonText.text = LanguageContext.GetScriptLanguageEntry(buyString) + localisedPrice;

        RefreshBuyButton();
    }

    private void OnPriceNotFound()
    {
        if (sale == null)
        {
            LogUtils.LogError("Sale was null while updating the buy button.");
            return;
        }

        // The button is still enabled when the price lookup fails, and it shows the error text
        // instead of a price.
        buyButtonText.text = LanguageContext.GetScriptLanguageEntry(errorString);

        RefreshBuyButton();
    }

    /// <summary>
    /// Closes the sale panel before showing the purchase-complete popup for the bought purchase.
    /// </summary>
    public void OnBuySuccess(Purchase purchase)
    {
        DoSetBuyButtonState(true);

        fullScreenSalePanel.OnClose();
        ShopPurchaseCompletePanel shopPurchaseCompletePanel = UIController.GetUIController().mainHudPanel.shopPurchaseCompletePanel;
        shopPurchaseCompletePanel.Init(purchase, true);

        ActivityManager.Show(shopPurchaseCompletePanel, PanelType.Popup, false);
    }

    public void OnBuyFailed(string purchaseSubtype, PurchaseFailureReason purchaseFailedReason)
    {
        DoSetBuyButtonState(true);
    }

    public void OnPurchasingManagerReady()
    {
        RefreshBuyButton();
    }

    protected void RefreshBuyButton()
    {
        DoSetBuyButtonState(true);
    }

    /// <summary>
    /// Enabled shows the label and makes the button clickable. Disabled swaps the label for the
    /// spinner, which is used while a purchase is pending.
    /// </summary>
    private void DoSetBuyButtonState(bool enabled)
	{
        buyButton.interactable = enabled;
        buyButtonText.gameObject.SetActive(enabled);
        buySpinner.gameObject.SetActive(!enabled);
    }
    
    /// <summary>
    /// Buys the sale's target purchase, which may differ from the purchase passed to Init. The
    /// button stays disabled until OnBuySuccess or OnBuyFailed re-enables it. If the manager
    /// rejects the request, the button is left as it was.
    /// </summary>
    public void OnBuy()
    {
        if (PurchasingManager.instance.Buy(sale.TargetPurchase))
        {
            DoSetBuyButtonState(false);
        }
        else
        {
            Debug.Log("FullScreenBaseSale: OnBuy failed");
        }
    }

    /// <summary>
    /// These subscriptions pair with the removals in OnDisable, so a disabled screen no longer
    /// reacts to purchases.
    /// </summary>
    public void OnEnable()
    {
        PurchasingManager.instance.OnBuySuccess += OnBuySuccess;
        PurchasingManager.instance.OnBuyFailed += OnBuyFailed;

        StartCoroutine(ParticleRoutine());
    }

    public void OnDisable()
    {
        // Subclass cleanup runs first, while its state is still intact.
        CleanupOnDisable();

        PurchasingManager.instance.OnBuySuccess -= OnBuySuccess;
        PurchasingManager.instance.OnBuyFailed -= OnBuyFailed;

        // Stops the repeating SaleCountdown invoke.
        CancelInvoke();

        StopCoroutine(ParticleRoutine());

        // Both references are cleared before UnloadUnusedAssets so Unity can free the background
        // texture loaded from Resources.
        if (backgroundSprite != null)
        {
            background.sprite = null;
            backgroundSprite = null;

            Resources.UnloadUnusedAssets();
        }
    }

    protected virtual void CleanupOnDisable() 
    { 
    }

    /// <summary>
    /// Returns the cache's localised name with a leading "+ ".
    /// </summary>
    protected string GetAllianceCacheLabel(Cache cache)
    {
        MoldManager moldManager = MoldManager.Get();

        CacheMold cacheMold = moldManager.GetMold<CacheMold>(cache.Subtype);

        return "+ " + LanguageContext.GetServerLanguageEntry(cacheMold.GetName());
    }

    /// <summary>
    /// Uses the same format as the bundle panel: days are folded into hours, so 90061 s shows
    /// 25:01:01. Once the time runs out, the owning panel is asked to close.
    /// </summary>
    void SaleCountdown()
    {
        long timeLeft = sale.ExpireTime - BelsaNex.ClientFramework.Time.TimerManager.GetServerTimeSeconds();

        if (timeLeft <= 0)
        {
            fullScreenSalePanel.OnClose();
        }

        System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(timeLeft);

        string countdown = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours + (timeSpan.Days * 24), timeSpan.Minutes, timeSpan.Seconds);
        countdownTimerText.text = countdown;
    }

    /// <summary>
    /// Spawns one particle every 0.3 to 0.6 seconds while doParticles is true. Nothing is spawned
    /// when no scene or UI canvas is set.
    /// </summary>
    IEnumerator ParticleRoutine()
    {
        doParticles = true;

        AbstractScene scene = (AbstractScene)GameManager.GetSceneManagerHelper().GetScene();

        if (scene == null)
        {
            LogUtils.LogError("Scene is not set.");
            yield break;
        }

        Canvas canvas = scene.GetUiCanvas();

        if (canvas == null)
        {
            LogUtils.LogWarning("Canvas is not set.");
            yield break;
        }

        RectTransform canvasTransform = canvas.GetComponent<RectTransform>();
        
        while (doParticles)
        {
            Image particle = UnityUtils.InstantiateFromPrefab<Image>(particlePrefab, particleContainer);

            // The x position is picked across the canvas width. The y position starts at the
            // prefab's anchored height and rises to 20–60% of the canvas height.
            float xPos = UnityEngine.Random.Range(0, canvasTransform.sizeDelta.x);
            float yPos = particle.rectTransform.anchoredPosition.y;

            float yPosTarget = UnityEngine.Random.Range(0.2f, 0.6f) * canvasTransform.sizeDelta.y;

            // About one particle in five is large: bigger (scale 1–1.5), fainter (opacity 0.2–0.4)
            // and slower (2.5–4 s). The rest are scaled 0.2–0.6 at opacity 0.6–0.8 over 1.5–2.5 s.
            bool doLarge = UnityEngine.Random.value > 0.8f;
            float scale = doLarge ? UnityEngine.Random.Range(1f, 1.5f) : UnityEngine.Random.Range(0.2f, 0.6f);
            float opacity = doLarge ? UnityEngine.Random.Range(0.2f, 0.4f) : UnityEngine.Random.Range(0.6f, 0.8f);
            float duration = doLarge ? UnityEngine.Random.Range(2.5f, 4f) : UnityEngine.Random.Range(1.5f, 2.5f);

            particle.rectTransform.anchoredPosition = new Vector2(xPos, yPos);
            particle.rectTransform.localScale = new Vector3(scale, scale, 1.0f);
            particle.color = ClearWhite;

            Sequence sequence = DOTween.Sequence();
            // The fade-in covers the first 30% of the rise and the fade-out the last 30%. For a 2
            // s particle that is 0–0.6 s and 1.4–2 s.
            sequence.Append(particle.rectTransform.DOAnchorPosY(yPosTarget, duration));
            sequence.Join(particle.DOFade(opacity, duration * 0.3f));
            sequence.Insert(duration * 0.7f, particle.DOFade(0, duration * 0.3f));
            sequence.OnComplete(() =>
            {
                // Unity's null check skips particles whose object has already been destroyed.
                if (particle != null)
                {
                    Destroy(particle.gameObject);
                }
            });

            sequence.Play();

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 0.6f));
        }

        yield break;
    }

    /// <summary>
    /// Adds at most one row, for the first cache in the reward, with quantity 1. The row is
    /// appended to the caller's list so the caller can destroy it later.
    /// </summary>
    protected static void HandleAllianceCache(Reward reward, GameObject itemContainer, GameObject scrollingElement, List<GameObject> scrollElements)
    {
        List<Cache> caches = reward.GetCaches();
        Cache cache = caches.Count > 0 ? caches[0] : null;

        if (cache != null)
        {
            GameObject go = UnityUtils.Instantiate2D(scrollingElement, itemContainer);
            scrollElements.Add(go);
            BundleContentsComponent bundleComp = go.GetComponent<BundleContentsComponent>();


            MoldManager moldManager = MoldManager.Get();
            CacheMold cacheMold = moldManager.GetMold<CacheMold>(cache.Subtype);

            bundleComp.itemName.text = LanguageContext.GetServerLanguageEntry(cacheMold.GetName());

            bundleComp.quantityLabel.text = "1";

            Sprite sprite = ResourceManager.GetAllianceCacheSpriteResource(EnumUtils.GetAllianceCacheSpriteName(EnumUtils.GetAllianceCacheType(cache.Subtype)));

            if (sprite != null)
            {
                bundleComp.icon.sprite = sprite;
            }
        }
    }
}
