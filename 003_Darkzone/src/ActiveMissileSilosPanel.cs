/*
 * Window listing every world-map silo as an ActiveMissileSiloComponent row, with a total count and
 * an active count. Opening calls Init, which drops old rows, asks WorldMapSecurableController for
 * fresh data and shows a spinner. Rows are only built when a SecurableEvent arrives while the
 * panel is enabled. That event hides the spinner and rebuilds every row from the controller's silo
 * list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;

public class ActiveMissileSilosPanel : WindowPanel
{
    public Text activeSilosValue;
    public Text securedSilosValue;
    public Image activeSilosSpinner;
    public Transform scrollView;
    public GameObject siloPrefab;
    List<GameObject> scrollElements = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Toggles the window: it opens and initialises it when hidden, and closes it when shown.
    /// </summary>
    public void OnActiveSilosButtonClick()
    {
        if (!isActiveAndEnabled)
        {
            ActivityManager.NewActivity(this, true);
            Init();
        }
        else if (isActiveAndEnabled)
        {
            ActivityManager.Close(true);
        }
    }

    public void OnEnable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();

        if (playerEvents != null) {
            // The subscription lives only while the panel is enabled, matching the removal in
            // OnDisable, so a closed panel does not rebuild rows.
            playerEvents.SecurableEvent += OnSiloEvent;
        }
    }

	public void OnDisable()
    {
		PlayerEvents playerEvents = PlayerEvents.Get();
		
		if (playerEvents != null) {
			playerEvents.SecurableEvent -= OnSiloEvent;
		}
	}

	private void OnSiloEvent(object sender, EventArgs e)
    {
        DisableSpinner();
        DisplaySiloInfo();
    }

    public void Init()
    {
        UnityUtils.ClearGameObjectList(scrollElements);

        WorldMapSecurableController controller = WorldMapSecurableController.Get();
        controller.RequestSecurables();

        EnableSpinner();
    }

    private void DisplaySiloInfo()
    {
        // Clear previous displayed data.
        UnityUtils.ClearGameObjectList(scrollElements);
        
        WorldMapSecurableController controller = WorldMapSecurableController.Get();
        List<WorldMapSilo> silos = controller.GetSilos();
        // The controller's list is sorted in place by SortComparison before rows are created, so
        // the scroll view follows that order.
        silos.Sort(SortComparison);

        int activeSilos = 0;
        foreach (WorldMapSilo silo in silos)
        {
            if (silo.IsActive())
                activeSilos++;
            AddElement(silo);
        }
            
        // activeSilosValue receives the total number of silos and securedSilosValue the number of
        // active ones; with 5 silos of which 2 are active they read 5 and 2.
        activeSilosValue.text = "" + silos.Count;
        securedSilosValue.text = "" + activeSilos;
    }

    private void AddElement(WorldMapSilo silo)
    {
        GameObject instance = UnityUtils.InstantiateFromPrefab(siloPrefab, scrollView);
        ActiveMissileSiloComponent siloComponent = instance.GetComponent<ActiveMissileSiloComponent>();

        siloComponent.Init(silo);
        scrollElements.Add(instance);
    }

    private void EnableSpinner()
    {
        activeSilosSpinner.gameObject.SetActive(true);
    }

    private void DisableSpinner()
    {
        activeSilosSpinner.gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        ActivityManager.Close(false);
    }

	public override bool BlockInput() {
		return true;
	}

	private static int SortComparison(WorldMapSilo a, WorldMapSilo b)
	{
		const int q1 = 0;
        const int q2 = 1;
        const int q3 = 2;
        const int q4 = 3;
        
        // Each silo gets a bucket from its cooldown and launch flags. No cooldown and not
        // launchable is 0, no cooldown and launchable is 1, cooldown and not launchable is 2, and
        // cooldown and launchable is 3. Lower buckets sort first. List.Sort is not stable, so
        // silos in the same bucket may appear in any order.
        int aq = a.IsNukeCooldownActive() ? ( a.CanLaunchNuke() ? q4 : q3 ) : ( a.CanLaunchNuke() ? q2 : q1 );
        int bq = b.IsNukeCooldownActive() ? ( b.CanLaunchNuke() ? q4 : q3 ) : ( b.CanLaunchNuke() ? q2 : q1 );
        return aq.CompareTo( bq );
	}
}
