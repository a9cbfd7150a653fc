/*
 * HUD counter for silos and missiles, redrawn from WorldMapSecurableController whenever the panel
 * is enabled or a SecurableEvent fires. UpdateUi does nothing without a controller. If the
 * controller has not loaded, it only requests the data and waits for a later redraw. Otherwise it
 * derives three numbers from the silo list and shows or hides the missile and silo panels by them.
 */
using System;
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class MissileHUDPanel : MonoBehaviour
{
    public Text missileCounterText;
    public Text siloCounterText;
    public Text securedSiloCounter;
    public GameObject siloPanel;
    public GameObject missilePanel;

    public void Start()
    {
        // OnEnable runs before Start, so Init here resets the counters already drawn there; the
        // UpdateUi that follows redraws them.
        Init();
        UpdateUi();
    }

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();

        if (playerEvents != null)
        {
            playerEvents.SecurableEvent += OnSiloEvent;
        }

        UpdateUi();
    }

    public void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();

        if (playerEvents != null)
        {
            playerEvents.SecurableEvent -= OnSiloEvent;
        }
    }

    private void OnSiloEvent(object sender, EventArgs e)
    {
        UpdateUi();
    }

    private void UpdateUi()
    {
        WorldMapSecurableController controller = WorldMapSecurableController.Get();

        if (controller == null) {
            return;
        }

        if (!controller.IsLoaded()) {
            controller.RequestSecurables();
            return;
        }

        List<WorldMapSilo> silos = controller.GetSilos();

        UpdateUi(silos);
    }

    private void UpdateUi(List<WorldMapSilo> silos)
    {
        int missileCount = GetMissileCount(silos);
        int securedSiloCount = GetActiveSiloCount(silos);
        // securedSiloCount holds the size of the whole list and allSiloCount the number of active
        // silos. With 2 active out of 5, the texts read 2 and /5, and the silo panel is shown
        // whenever the list is non-empty.
        int allSiloCount = GetSecuredSiloCount(silos);

        missilePanel.SetActive(missileCount > 0);
        siloPanel.SetActive(securedSiloCount > 0);

        UpdateMissileCounter(missileCount);
        UpdateSiloCounter(securedSiloCount);
        UpdateSecuredSiloCounter(allSiloCount);
    }

    private int GetMissileCount(List<WorldMapSilo> silos)
    {
        if (silos == null) {
            return 0;
        }

        int armedNukeCount = 0;

        Player player = Player.GetCurrentPlayer();

        for (int i = 0; i < silos.Count; ++i)
        {
            WorldMapSilo silo = silos[i];

            // Only active silos led by the player's own alliance count, and only if the player has
            // an alliance at all. Example: an active silo of ours with 2 nukes, an active one of
            // another alliance with 3 and an inactive one of ours with 1 give 2.
            if (silo.IsActive() && player.allianceUID.HasUniqueId() && silo.GetLeadingAllianceUid() == player.allianceUID.GetUniqueId() ) {
                armedNukeCount += silo.GetNukes();
            }
        }

        return armedNukeCount;
    }

    private int GetActiveSiloCount(List<WorldMapSilo> silos)
    {
        return silos != null ? silos.Count : 0;
    }

    private int GetSecuredSiloCount(List<WorldMapSilo> silos)
    {
        int ownedSilos = 0;

        foreach(WorldMapSilo silo in silos) {
            if (silo.IsActive()) {
                ownedSilos++;
            }
        }

        return ownedSilos;
    }

    private void Init()
    {
        // This is the starting state before any data: silo panel shown, missile panel hidden, both
        // counters at zero.
        siloPanel.SetActive(true);
        missilePanel.SetActive(false);
        UpdateSiloCounter(0);
        UpdateMissileCounter(0);
    }

    public void UpdateMissileCounter(int value)
    {
        missileCounterText.text = value.ToString();
    }

    public void UpdateSecuredSiloCounter(int value)
    {
        securedSiloCounter.text = value.ToString();
    }

    public void UpdateSiloCounter(int value)
    {
        siloCounterText.text = "/" + value;
    }
}
