/*
 * Lists the current player's captured enemy heroes, one ComponentPanelCapturedHero row each, with
 * a count header. Init clears and rebuilds the rows and passes the shared rename and reward panels
 * to each one. While enabled, the panel listens to player hero events. Executing or releasing only
 * refreshes the count, because the row destroys itself, while imprisoning a new hero rebuilds the
 * whole list.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContainmentPanel : WindowPanel
{
    #region Translation Strings
    [Translate("Hostiles Held")]
    public const string hostilesHeldText = "hostiles_held_text";
    #endregion

    public GameObject scrollingElement;
    public RectTransform scrollviewTransform;
    public Text hostilesHeld;
    public HeroRenamePanel heroRenamePanel;
    public HeroExecutionRewardPanel heroExecutionRewardPanel;

    /// <summary>
    /// Tracks the instantiated rows so that they can be destroyed before each rebuild and on
    /// disable.
    /// </summary>
    private List<GameObject> scrollElements = new List<GameObject>();

    public void Init()
    {
        // Clearing first stops repeated Init calls, such as on each imprisonment event, from
        // duplicating rows.
        ClearScrollElements();

        MeltaTro.Data.Player player = MeltaTro.Data.Player.GetCurrentPlayer();
        List<MeltaTro.Data.Hero> capturedHeroes = player.GetCapturedHeroes();
        for (int i = 0; i < capturedHeroes.Count; i++)
        {
            GameObject newCaptured = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollviewTransform);
            ComponentPanelCapturedHero scrollComponent = newCaptured.GetComponent<ComponentPanelCapturedHero>();
            scrollElements.Add(newCaptured);
            scrollComponent.Init(capturedHeroes[i], heroRenamePanel, heroExecutionRewardPanel);
        }

        UpdateHostilesHeld(capturedHeroes.Count);
    }

    private void RefreshCaptured()
    {
        UpdateHostilesHeld();
    }

    public void UpdateHostilesHeld()
    {
        UpdateHostilesHeld(MeltaTro.Data.Player.GetCurrentPlayer().GetCapturedHeroes().Count);
    }

    private void UpdateHostilesHeld(int amount)
    {
        // The count goes in a large, bold, coloured line above the localized caption.
        hostilesHeld.text = "<b><color=#9AD5FE><size=50>" + amount + "</size></color></b>\n" + LanguageContext.GetScriptLanguageEntry(hostilesHeldText);
    }

    private void ClearScrollElements()
    {
        UnityUtils.ClearGameObjectList(scrollElements);
    }

    #region Events
    private void OnEnable()
    {
        // Add hero event handling.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.HeroEvent += OnHeroEvent;
        }
    }

    private void OnDisable()
    {
        // Remove hero event handling.
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.HeroEvent -= OnHeroEvent;
        }

        // Rows are torn down on disable, so Init must run again after the panel is re-enabled.
        ClearScrollElements();
    }

    private void OnHeroEvent(object sender, EventArgs e)
    {
        // The cast assumes the event carries HeroEventArgs. Event types not listed here are
        // ignored.
        HeroEventArgs heroEvent = e as HeroEventArgs;
        switch (heroEvent.EventType)
        {
            case HeroEventArgs.HeroEventType.ExecutedEnemyHero:
            case HeroEventArgs.HeroEventType.ReleasedEnemyHero:
                    RefreshCaptured();
                break;
            case HeroEventArgs.HeroEventType.ImprisonedEnemyHero:
                Init();
                break;
        }
    }
    #endregion

    #region ButtonMethods
    public void OnCloseButton()
    {
        ActivityManager.Close(true);
    }

    public override bool BlockInput()
    {
        return true;
    }
    #endregion
}
