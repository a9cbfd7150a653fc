/*
 * Drives a missile silo's on-map canvas: the name and contested or secured label, and the launch
 * visuals for three doors numbered 1 left, 2 middle and 3 right. SetLocation and securable events
 * from PlayerEvents both feed DisplaySiloStatus, and Show and Hide add and remove that event
 * subscription as the canvas is activated and deactivated. A nuke launch runs as a coroutine: it
 * lights one door's warning lights, fires that door's particles and animator trigger, then spawns
 * the falling and exploding nuke prefabs at the target. Spawned warning lights are kept in
 * lightsAdded so that turning the lights off can destroy all of them at once.
 */
using MeltaTro.Data;
using MeltaTro.Scene;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UnityUtils;

public class SiloController : AbstractLocationCanvas
{
    public ParticleSystem midEmbers;
    public ParticleSystem leftEmbers;
    public ParticleSystem rightEmbers;

    public ParticleSystem midSmoke;
    public ParticleSystem leftSmoke;
    public ParticleSystem rightSmoke;

    public ParticleSystem midGlow;
    public ParticleSystem leftGlow;
    public ParticleSystem rightGlow;

    public ParticleSystem midPlume;
    public ParticleSystem leftPlume;
    public ParticleSystem rightPlume;

    public float minIdleTime;
    public float maxIdleTime;

    public Animator siloAnimator;
    public AudioSource audioSource;

    public GameObject[] warningLightsLeft;
    public GameObject[] warningLightsMid;
    public GameObject[] warningLightsRight;

    public Text siloName;
    public Text siloStatus;

    public Image siloHeaderBG;

    /// <summary>
    /// Warning light instances from SpawnWarningLights; they stay here until ToggleWarningLights is
    /// called with false, which destroys and clears them.
    /// </summary>
    private List<GameObject> lightsAdded;

    /// <summary>
    /// Height used by LaunchNuke for the nuke effects, whatever the Y of the target passed in.
    /// </summary>
    private const float EffectPositionY = 30f;

    // Use this for initialization
    void Awake()
    {
        // Created in Awake so that ToggleWarningLights and SpawnWarningLights can use it from any
        // later call.
        lightsAdded = new List<GameObject>();
    }

    void Start()
    {
    }

    private void OnSecurableEvent(object sender, EventArgs e)
    {
        // The event is dropped when the component is destroyed, its object is inactive or no
        // location is set, so a stale handler touches no UI.
        if (this.IsDestroyed() == true || gameObject.activeSelf == false || location == null)
        {
            return;
        }

        SecurableEventArgs eventArgs = (SecurableEventArgs)e;
        Location eventLocation = eventArgs.GetSecurable();

        // Only alliance-control changes for this same silo, matched by UniqueId, refresh the
        // label; events for other securables are ignored.
        if (eventArgs.eventType == SecurableEventType.AllianceControlUpdated
            && location.UniqueId == eventLocation.UniqueId)
        {
            WorldMapController mapController = WorldMapController.Get();
            // Silo state is looked up in the realm the world map is currently viewing.
            WorldMapSilo eventSilo =
                WorldMapSecurableController.Get(mapController.worldMapView.GetViewingRealm()).GetSilo(location);

            DisplaySiloStatus(eventSilo);
        }
    }

    public override void SetLocation(Location location)
    {
        base.SetLocation(location);

        // Locations that are not missile silos get both labels hidden.
        if (location.IsMissileSilo())
        {
            SetName(location.X, location.Y);

            siloName.enabled = true;

            // refresh silo contested status
            WorldMapController mapController = WorldMapController.Get();
            WorldMapSilo silo =
                WorldMapSecurableController.Get(mapController.worldMapView.GetViewingRealm()).GetSilo(location);
            DisplaySiloStatus(silo);
        }
        else
        {
            siloName.enabled = false;
            siloStatus.enabled = false;
        }
    }

    public void SetName(int x, int y)
    {
        // The display name is derived from the silo's map coordinates through the scene's silo
        // description lookup.
        SiloType type = GameScene.Get().siloDescription.GetSiloNameFromCoords(x, y);
        siloName.text = GameScene.GetSiloDescription(type);
    }

    public void DisplaySiloStatus(WorldMapSilo silo)
    {
        // Without silo data the status label is hidden.
        if (silo == null)
        {
            siloStatus.enabled = false;
            return;
        }

        // A contested silo shows the localized active text in yellow over the alert background,
        // with no alliance shown.
        if (silo.IsContested())
        {
            siloStatus.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("active_text");
            siloStatus.color = TextUtils.yellowColor;
            siloHeaderBG.sprite = ResourceManager.GetSiloUIResource("hud_siloalert_numberbg");
        }
        else
        {
            Color leadingAllianceColor = TextUtils.friendlyColor;
            // Friendly colour and ally background appear only when the leading alliance is the
            // player's own; any other leader gets the enemy colour. The text is the localized
            // secured-by entry followed by the tag in brackets, e.g. "[ABC]" for tag ABC.
            if (silo.GetLeadingAllianceUid() != Player.GetCurrentPlayer().allianceUID.GetUniqueId())
            {
                leadingAllianceColor = TextUtils.enemyColor;
                siloHeaderBG.sprite = ResourceManager.GetSiloUIResource("hud_missilesready_numberbg");
            }
            else
            {
                siloHeaderBG.sprite = ResourceManager.GetSiloUIResource("hud_silo_statusbg_ally");
            }
            siloStatus.text = BelsaNex.ClientUnity.Localization.LanguageContext.GetScriptLanguageEntry("secured_by_text") +
                "[" + silo.GetLeadingAllianceTag() + "]";
            siloStatus.color = leadingAllianceColor;
        }

        // Reached from both the contested and the secured branch, so the label is shown whenever
        // silo data exists.
        siloStatus.enabled = true;
    }

    private IEnumerator IdleWait()
    {
        while (true)
        {
            yield return new WaitForSeconds(UnityEngine.Random.Range(minIdleTime, maxIdleTime));

            // The int overload of Random.Range excludes its upper bound, so this yields door 1 or
            // 2.
            LaunchMissile(UnityEngine.Random.Range(1, 3));
        }
    }

    public void LaunchNuke(Vector3 targetPos)
    {
        // Only Y is replaced: a target of (120, 0, 80) becomes (120, 30, 80).
        StartCoroutine(DoNuke(new Vector3(targetPos.x, EffectPositionY, targetPos.z)));
    }

    IEnumerator DoNuke(Vector3 targetPos)
    {
        // Door 1 or 2, since the int Random.Range excludes 3.
        int activeMissileDoor = UnityEngine.Random.Range(1, 3);
        WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
        SiloWorldResources siloResources = ResourceManager.GetSiloResources();
        
        // Timeline: camera on the silo, 5 s of warning lights, launch, 4 s, camera on the target,
        // 1 s, lights off and falling nuke spawned, then the explosion 1.1 s later.
        worldMapController.cameraController.SnapCameraPosition(GetPosition());
        worldMapController.TriggerWorldUpdate();

        ToggleWarningLights(activeMissileDoor, true);
        yield return new WaitForSeconds(5);
        LaunchMissile(activeMissileDoor);
        yield return new WaitForSeconds(4f);
        worldMapController.cameraController.SnapCameraPosition(targetPos);
        worldMapController.TriggerWorldUpdate();
        yield return new WaitForSeconds(1f);
        ToggleWarningLights(activeMissileDoor, false);
        Instantiate(siloResources.fallingNukePrefab, targetPos, Quaternion.identity);
        yield return new WaitForSeconds(1.1f);
        Instantiate(siloResources.nukeExplosionPrefab, targetPos, Quaternion.identity);
    }

    public void ToggleWarningLights(int missileDoor, bool on)
    {
        // Turning on plays the warning sound and spawns lights for the given door only; a door
        // number outside 1 to 3 still plays the sound but spawns nothing.
        if (on)
        {
            SoundManager.instance.PlayAttackWarningSFX();
            switch (missileDoor)
            {
                case 1:
                    SpawnWarningLights(warningLightsLeft);
                    break;
                case 2:
                    SpawnWarningLights(warningLightsMid);
                    break;
                case 3:
                    SpawnWarningLights(warningLightsRight);
                    break;
            }
        }
        else
        {
            // Turning off ignores the door number and removes every light spawned so far, from any
            // door.
            foreach (GameObject lightAdded in lightsAdded)
            {
                Destroy(lightAdded.gameObject);
            }
            lightsAdded.Clear();
        }
    }

    private void SpawnWarningLights(GameObject[] lights)
    {
        SiloWorldResources siloResources = ResourceManager.GetSiloResources();

        for (int i = 0; i < lights.Length; ++i)
        {
            // Each instance is parented to its anchor object and centred on it by the zero local
            // position.
            GameObject lightAdded = InstantiateFromPrefab(siloResources.warningLightPrefab, lights[i].transform);
            lightAdded.transform.localPosition = Vector3.zero;
            lightsAdded.Add(lightAdded);
        }
    }

    public void LaunchMissile(int missileDoor)
    {
        // Each door fires its own embers, smoke, glow and plume systems plus a matching animator
        // trigger; the launch sound plays for any door number, including ones outside 1 to 3.
        switch (missileDoor)
        {
            case 1:
                PlayParticle(leftEmbers);
                PlayParticle(leftSmoke);
                PlayParticle(leftGlow);
                PlayParticle(leftPlume);
                siloAnimator.SetTrigger("LaunchLeft");
                break;
            case 2:
                PlayParticle(midEmbers);
                PlayParticle(midSmoke);
                PlayParticle(midGlow);
                PlayParticle(midPlume);
                siloAnimator.SetTrigger("LaunchMid");
                break;
            case 3:
                PlayParticle(rightEmbers);
                PlayParticle(rightSmoke);
                PlayParticle(rightGlow);
                PlayParticle(rightPlume);
                siloAnimator.SetTrigger("LaunchRight");
                break;
        }

        SoundManager.instance.PlayMissileSiloLaunchSFX(audioSource);
    }

    private void PlayParticle(ParticleSystem particle)
    {
        // Allows clients to have missing particle systems
        if (particle != null)
        {
            // Toggling the GameObject off and on before Play resets the system, so a launch
            // replays it anew even while an earlier one is still running.
            particle.gameObject.SetActive(false);
            particle.gameObject.SetActive(true);

            particle.Play();
        }
    }

    public Vector3 GetPosition()
    {
        // Ground-level position with Y set to 0; used as the camera target for the silo.
        return new Vector3(transform.position.x, 0f, transform.position.z);
    }

    public override void Activate()
    {
        // Activate and Deactivate map straight onto Show and Hide.
        Show();
    }

    public override void Deactivate()
    {
        Hide();
    }

    protected void Show()
    {
        if (gameObject.activeSelf == false)
        {
            gameObject.SetActive(true);
        }

        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            // Subscribes on each call, paired with the removal in Hide; without PlayerEvents the
            // status label gets no live updates.
            playerEvents.SecurableEvent += OnSecurableEvent;
        }
    }

    protected void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }

        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            // Removing the handler keeps securable events from reaching a hidden canvas.
            playerEvents.SecurableEvent -= OnSecurableEvent;
        }
    }
}
