/*
 * Keeps edge-of-screen compass pointers aimed at the player's home city and up to three outposts
 * whenever those tiles are off screen. Each frame Update recomputes their world and canvas
 * positions, decides what to show, and then, while the group is not hidden, refreshes the distance
 * label and rotates the pointers. CompassObject holds one pointer's graphics and its fade state.
 * The shared CanvasGroup fades the whole compass in when any target is off screen and out
 * otherwise. GoHome lets the player jump the camera to the home tile.
 */
using System;
using DG.Tweening;
using System.Collections.Generic;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;
using UnityEngine;
using UnityEngine.UI;

public class CityCompass : MonoBehaviour
{
    /// <summary>
    /// One pointer: the rotating rect with its Image, an optional counter-rotated icon and text,
    /// the target's positions, and a fade state.
    /// </summary>
    private class CompassObject
    {
        public RectTransform transform;
        public RectTransform iconTransform;
        public Text text;
        public CompassVisibility visibility;
        public Vector3 worldPosition;
        public Vector3 screenPosition;
        
        public Image image;
        public Image icon;

        /// <summary>
        /// Outpost pointers use this form and have no icon or text.
        /// </summary>
        public CompassObject(RectTransform transform, Vector3 worldPosition, Vector3 screenPosition) : this(transform, null, null, worldPosition, screenPosition) { }

        public CompassObject(RectTransform transform, RectTransform iconTransform, Text text, Vector3 worldPosition, Vector3 screenPosition)
        {
            this.transform = transform;
            this.iconTransform = iconTransform;
            this.text = text;
            this.worldPosition = worldPosition;
            this.screenPosition = screenPosition;

            // Every pointer starts hidden with all its graphics at zero alpha.
            visibility = CompassVisibility.Hidden;

            image = transform.GetComponent<Image>();

            if(iconTransform != null)
            {
                icon = iconTransform.GetComponent<Image>();
            }

            if(image != null)
            {
                image.color = ClearWhite;
            }

            if(icon != null)
            {
                icon.color = ClearWhite;
            }

            if(text != null)
            {
                text.color = ClearWhite;
            }
        }

        /// <summary>
        /// Hidden and Visible set colours at once. FadeIn and FadeOut start one-second alpha tweens
        /// and return early if that fade, or its end state, is already current. When the image
        /// tween finishes, visibility settles to Visible or Hidden.
        /// </summary>
        public void SetVisibility(CompassVisibility visibility)
        {
            if (visibility == CompassVisibility.Hidden)
            {
                image.color = ClearWhite;
                
                if(icon != null)
                {
                    icon.color = ClearWhite;
                }

                if(text != null)
                {
                    text.color = ClearWhite;
                }
            }
            else if (visibility == CompassVisibility.Visible)
            {
                image.color = Color.white;
                
                if(icon != null)
                {
                    icon.color = Color.white;
                }

                if(text != null)
                {
                    text.color = Color.white;
                }
            }
            else if (visibility == CompassVisibility.FadeIn)
            {
                if(this.visibility == CompassVisibility.FadeIn ||
                   this.visibility == CompassVisibility.Visible)
                {
                    return;
                }

                image.DOFade(1, 1).OnComplete(() => OnVisible());

                if (icon != null)
                {
                    icon.DOFade(1, 1);    
                }

                if (text != null)
                {
                    text.DOFade(1, 1);
                }
            }
            else if (visibility == CompassVisibility.FadeOut)
            {
                if (this.visibility == CompassVisibility.FadeOut ||
                    this.visibility == CompassVisibility.Hidden)
                {
                    return;
                }

                image.DOFade(0, 1).OnComplete(() => OnHidden());

                if (icon != null)
                {
                    icon.DOFade(0, 1);
                }

                if (text != null)
                {
                    text.DOFade(0, 1);
                }
            }

            // Stores the requested state; for fades this is FadeIn or FadeOut until the tween's
            // completion callback replaces it.
            this.visibility = visibility;
        }

        private void OnHidden()
        {
            visibility = CompassVisibility.Hidden;
        }

        private void OnVisible()
        {
            visibility = CompassVisibility.Visible;
        }
    }

    public Transform worldCamera;

    public RectTransform compassRect;
    public RectTransform compassIconRect;

    public RectTransform[] compassOutpostRects;

    public CanvasGroup compassGroup;

    public Text mainFacilityText;
    public Text distanceText;

    public RectTransform canvasRectTransform;

    /// <summary>
    /// Serialized distance value; nothing in this class reads it.
    /// </summary>
    public float compassHideDistance = 250;

    public WorldMapBuilder builder;
    public HudStateManager hudStateManager;

    public CompassVisibility compassVisibility;

    private City homeCity;
    private Vector3 cityPosition;
    private Vector3 cityScreenPosition;

    private float cityDistance;
    private int numOutposts;

    private CompassObject cityObject;
    /// <summary>
    /// Fixed at three slots; RefreshPositions fills them in the order outposts appear in the
    /// player's city list.
    /// </summary>
    private CompassObject[] outpostObjects = new CompassObject[3];

    /// <summary>
    /// Time.time at which the distance label may next be rewritten.
    /// </summary>
    private float nextTextUpdate = 0;

    private const float TextUpdateDelay = 0.5f;

    private const float FadeDuration = 1;

    /// <summary>
    /// White at zero alpha, so a fade only has to change alpha.
    /// </summary>
    private static Color ClearWhite = new Color(1, 1, 1, 0);

    // Use this for initialization
    private void Start()
    {
        // The home city is read once here; later frames reuse it.
        homeCity = Player.GetCurrentPlayer().GetHome();

        mainFacilityText.text = LanguageContext.GetScriptLanguageEntry("main_facility_text");

        compassGroup.alpha = 0;
        compassGroup.interactable = false;
        compassGroup.blocksRaycasts = false;

        cityObject = new CompassObject(compassRect, compassIconRect, distanceText, Vector3.zero, Vector3.zero);
        distanceText.color = ClearWhite;

        // Every outpost slot gets a pointer up front, so HandleVisibility can fade out unused
        // slots without null checks.
        for (int i = 0; i < outpostObjects.Length; i++)
        {
            outpostObjects[i] = new CompassObject(compassOutpostRects[i], Vector3.zero, Vector3.zero);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        RefreshPositions();

        HandleVisibility();

        // Distance and rotation work is skipped once the whole compass group is hidden.
        if (compassVisibility != CompassVisibility.Hidden)
        {
            UpdateDistance();
            UpdateCompasses();
        }
    }

    private void RefreshPositions()
    {
        if (homeCity == null)
        {
            return;
        }

        Player player = Player.GetCurrentPlayer();

        // Tile centre plus the map builder's offset gives the world position; the viewport point
        // (0..1) is then scaled by the canvas size, e.g. x 0.5 on a 1920-wide canvas gives 960.
        cityPosition = builder.GetTileCenter(homeCity.X, homeCity.Y) + builder.transform.position;
        Vector3 viewportPos = Camera.main.WorldToViewportPoint(cityPosition);
        cityScreenPosition = new Vector3(((viewportPos.x * canvasRectTransform.sizeDelta.x)),
                                        (viewportPos.y * canvasRectTransform.sizeDelta.y), 0);

        cityObject.worldPosition = cityPosition;
        cityObject.screenPosition = cityScreenPosition;

        List<City> cities = player.GetCities();
        // Recounted every frame, so outposts gained or lost change the number of active pointers.
        numOutposts = 0;

        for (int i = 0; i < cities.Count; i++)
        {
            City city = cities[i];
            if (city.IsOutpost())
            {
                CompassObject outpostObject = outpostObjects[numOutposts];
                outpostObject.worldPosition = builder.GetTileCenter(city.X, city.Y) + builder.transform.position;
                Vector3 outputViewportPos = Camera.main.WorldToViewportPoint(outpostObject.worldPosition);
                outpostObject.screenPosition = new Vector3(((outputViewportPos.x * canvasRectTransform.sizeDelta.x)),
                                                          (outputViewportPos.y * canvasRectTransform.sizeDelta.y), 0);
                numOutposts++;
            }
        }
    }

    private void HandleVisibility()
    {
        // Outside the normal HUD state, without a scene, or without a UI canvas, the compass is
        // hidden instantly rather than faded.
        if(hudStateManager.State != HudState.Normal)
        {
            SetVisible(false, true);
            return;
        }

        AbstractScene scene = (AbstractScene)GameManager.GetSceneManagerHelper().GetScene();

        if(scene == null)
        {
            SetVisible(false, true);
            return;
        }

        Canvas sceneCanvas = scene.GetUiCanvas();

        if (sceneCanvas != null)
        {
            // Compares positions against the canvas size in the same units RefreshPositions
            // produced.
            Rect screenRect = new Rect(0, 0, canvasRectTransform.sizeDelta.x, canvasRectTransform.sizeDelta.y);

            bool showElements = false;

            // A target outside the canvas rectangle gets its pointer, and any such target also
            // makes the whole group visible.
            if (!screenRect.Contains(cityScreenPosition))
            {
                if(!showElements)
                {
                    showElements = true;
                }

                cityObject.SetVisibility(CompassVisibility.FadeIn);
            }
            else
            {
                cityObject.SetVisibility(CompassVisibility.FadeOut);
            }

            for(int i = 0; i < numOutposts; i++)
            {
                CompassObject outputObject = outpostObjects[i];

                if (!screenRect.Contains(outputObject.screenPosition))
                {
                    if(!showElements)
                    {
                        showElements = true;
                    }
                    outpostObjects[i].SetVisibility(CompassVisibility.FadeIn);
                }
                else
                {
                    outpostObjects[i].SetVisibility(CompassVisibility.FadeOut);
                }
            }

            // Slots beyond the current outpost count fade out, so a lost outpost's pointer does
            // not linger.
            for(int i = numOutposts; i < 3; i++)
            {
                outpostObjects[i].SetVisibility(CompassVisibility.FadeOut);
            }

            SetVisible(showElements, false);
        }
        else
        {
            SetVisible(false, true);
        }
    }

    private void SetVisible(bool nextVisibility, bool instant)
    {
        // The group's interactable flag records the current state; repeated calls with the same
        // value return before any tween is restarted.
        if (compassGroup.interactable == nextVisibility) {
            return;
        }

        compassVisibility = nextVisibility ? CompassVisibility.FadeIn : CompassVisibility.FadeOut;

        if (compassVisibility == CompassVisibility.FadeIn)
        {
            // Kills any running group fade by id so a fade in and a fade out never run at the same
            // time; instant mode uses a zero-second tween.
            KillCompassTweens();
            compassGroup.DOFade(1, instant ? 0 : 1).SetId("compassTween");
        }
        else if (compassVisibility == CompassVisibility.FadeOut)
        {
            KillCompassTweens();
            compassGroup.DOFade(0, instant ? 0 : 1).SetId("compassTween");
        }

        compassGroup.interactable = nextVisibility;
        compassGroup.blocksRaycasts = nextVisibility;
        // Resetting the timer lets the distance label refresh on the next frame after a change.
        nextTextUpdate = 0;
    }

    private void KillCompassTweens()
    {
        DOTween.Kill("compassTween");
    }

    private void UpdateDistance()
    {
        // Throttles the label to one rewrite every 0.5 seconds.
        float nextTime = Time.time;
        if (nextTime >= nextTextUpdate)
        {
            nextTextUpdate = nextTime + TextUpdateDelay;
        }
        else
        {
            return;
        }

        // Z separation from the camera is weighted twice. For example, 300 on x and 200 on z give
        // lengthZ 400, a distance of 500, and 500 * 0.013 = 6.5, which rounds up to "7 km".
        float lengthZ = Mathf.Abs(cityPosition.z - worldCamera.position.z) * 2.0f;
        float lengthx = Mathf.Abs(cityPosition.x - worldCamera.position.x);

        cityDistance = Vector3.Distance(Vector3.zero, new Vector3(lengthx, 0, lengthZ));

        distanceText.text = Mathf.CeilToInt(cityDistance * 0.013f) + " km";
    }

    private void UpdateCompasses()
    {
        // Pointers that are fully hidden are not rotated; fading ones still are.
        if (cityObject.visibility != CompassVisibility.Hidden)
        {
            CalculateCompass(cityObject);
        }

        for(int i = 0; i < numOutposts; i++)
        {
            CompassObject outpostObject = outpostObjects[i];

            if(outpostObject.visibility != CompassVisibility.Hidden)
            {
                CalculateCompass(outpostObject);
            }
        }
    }

    private void CalculateCompass(CompassObject compassObject)
    {
        RectTransform compassRect = compassObject.transform;
        RectTransform iconRect = compassObject.iconTransform;

        Vector3 cityScreenPosition = compassObject.screenPosition;

        // Angle in degrees from this component's anchored position to the target's canvas
        // position, measured counter-clockwise from the x axis.
        float angle = Mathf.Atan2(cityScreenPosition.y - GetComponent<RectTransform>().anchoredPosition.y, cityScreenPosition.x - GetComponent<RectTransform>().anchoredPosition.x) * Mathf.Rad2Deg;

        Vector3 oldCompassEuler = compassRect.localRotation.eulerAngles;
        Vector3 oldIconEuler = iconRect != null ? iconRect.localRotation.eulerAngles : Vector3.zero;

        // short way round
        if (angle - oldCompassEuler.z < -180.0f)
        {
            oldCompassEuler.z += 360.0f;
        }
        else if (angle - oldCompassEuler.z > 180.0f)
        {
            oldCompassEuler.z -= 360.0f;
        }

        compassRect.rotation = Quaternion.Euler(oldCompassEuler);

        if(iconRect != null)
        {
            if (angle - oldIconEuler.z < -180.0f)
            {
                oldIconEuler.z += 360.0f;
            }
            else if (angle - oldIconEuler.z > 180.0f)
            {
                oldIconEuler.z -= 360.0f;
            }

            iconRect.rotation = Quaternion.Euler(oldIconEuler);
        }

        // rotate to angle
        oldCompassEuler.z = angle;
        // The icon turns by the negated angle, so it counter-rotates against the pointer.
        oldIconEuler.z = -angle;

        float t = 0.1f;

        // Quaternion.Lerp clamps its factor to 0..1, so Time.time * 0.1 reaches the full target
        // rotation after 10 seconds of play time.
        compassRect.localRotation = Quaternion.Lerp(compassRect.rotation, Quaternion.Euler(oldCompassEuler), (Time.time * t));

        if (iconRect != null) {
            iconRect.localRotation = Quaternion.Lerp(iconRect.rotation, Quaternion.Euler(oldIconEuler), (Time.time * t));
        }
    }

    public void GoHome()
    {
        // Does nothing when the player had no home city at Start; otherwise the world view zooms
        // to the home tile.
        if (homeCity != null)
        {
            WorldSelectionController worldSelect = WorldSelectionController.GetSelectionController();
            worldSelect.controller.ZoomToLocation(homeCity.X, homeCity.Y);
        }
    }
}
