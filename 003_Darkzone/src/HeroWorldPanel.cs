/*
 * Toggles a border on a hero world panel to show whether the player's hero has unspent skill
 * points. Awake gives the icon and background one shared copy of the icon material. While the
 * panel is enabled, it listens for hero skill events and hero events; spending a skill point or a
 * level-up runs the check again. Enabling the panel runs the check once, if SetStructure has
 * already supplied a structure. The check reads the current player's hero and leaves the border
 * unchanged when there is no player or hero.
 */
using System;
using UnityEngine;
using MeltaTro.Data;
using UnityEngine.UI;

public class HeroWorldPanel : MonoBehaviour
{

    public GameObject border;

    private Structure thisStructure;
    private SlotInstance slot;

    public Image icon;
    public Image bgIcon;

    public bool HasStructure()
    {
        return thisStructure != null;
    }

    /// <summary>
    /// A null argument is logged and the previous structure is kept; a structure that has no slot
    /// is still stored, with a null slot.
    /// </summary>
    public void SetStructure(Structure structure)
    {
        if (structure == null)
        {
            LogUtils.LogError("Structure should not be null.");
            return;
        }
        this.thisStructure = structure;

        SlotController slotController = SlotController.GetSlotController();
        this.slot = slotController.Get(structure);
        if (this.slot == null)
        {
            LogUtils.LogError("structure was not null, but structure slot was null.");
        }
    }
    public SlotInstance GetSlot()
    {
        return slot;
    }
    public Structure GetStructure()
    {
        return thisStructure;
    }

    public void Awake()
    {
        // Because the material is copied, later changes to it affect only this panel's two images
        // and not other users of the source material.
        Material mat = Instantiate(icon.material);
        icon.material = mat;
        bgIcon.material = mat;
    }

    public void OnEnable()
    {
        PlayerEvents events = PlayerEvents.Get();
        if (events != null)
        {
            events.HeroSkillEvent += OnHeroSkillChanged;
            events.HeroEvent += OnHeroEvent;
        }
        InitUI();
    }

    public void OnDisable()
    {
        PlayerEvents events = PlayerEvents.Get();
        if (events != null)
        {
            events.HeroSkillEvent -= OnHeroSkillChanged;
            events.HeroEvent -= OnHeroEvent;
        }
    }

    private void OnHeroSkillChanged(object sender, EventArgs e)
    {
        HeroSkillEventArgs args = e as HeroSkillEventArgs;
        // Other hero skill event types do not run the check again.
        if (args.EventType == HeroSkillEventType.HeroSkillPointSpent)
        {
            CheckDisplay();
        }
    }

    private void OnHeroEvent(object sender, EventArgs e)
    {
        HeroEventArgs args = e as HeroEventArgs;
        // Only level-ups run the check again; other hero events leave the border as it is.
        if (args.EventType == HeroEventArgs.HeroEventType.LevelUp)
        {
            CheckDisplay();
        }
    }

    private void InitUI()
    {
        // Only this first check on enable needs a structure; the event handlers run the check
        // without one.
        if (!HasStructure())
        {
            return;
        }

        CheckDisplay();
    }

    /// <summary>
    /// Check to see if showing actual notification for available hero skill points
    /// </summary>
    private void CheckDisplay()
    {
        Player player = Player.GetCurrentPlayer();
        if (player == null)
        {
            return;
        }
        Hero hero = player.GetHero();
        if (hero != null)
        {
            // Unspent general or monster points above zero show the border; when both counts are
            // zero, the border is hidden.
            if (hero.GetAvailableGeneralSkillPoints() > 0 || hero.GetAvailableMonsterSkillPoints() > 0)
            {
                border.SetActive(true);
            }
            else
            {
                border.SetActive(false);
            }
        }
    }

}
