/*
 * Drives one node of a research tree. Init ties the button to the research panel for its type,
 * registers with that panel and has it show the node's requirements. It then sets the icon, hides
 * the level readout for one-level research, and starts the progress radial or the selection when
 * this node is the one being researched or selected. Each Make method records a ButtonState and
 * restyles the icon tint, background, level label, padlock, star and link images to match.
 * MakeSelected and MakeDeselected branch on that stored state to grow or shrink the node and add
 * or drop a corners overlay, so a Make call should come first.
 */
using System;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class ResearchButton : MonoBehaviour {
    /// <summary>
    /// Locked is the one value with no case of its own in MakeSelected and MakeDeselected; it is
    /// reached through their default branches.
    /// </summary>
    public enum ButtonState { Available, Unavailable, Locked, MaxLearned, Learning }

	/// <summary>
	/// Null when ResearchUtils finds no panel for the type; Init guards each step that talks to the
	/// panel on this.
	/// </summary>
	private ResearchPanel panel;
	private ResearchType researchType;
	/// <summary>
	/// Connector images leading into this node; may be null, in which case the Make methods skip
	/// recolouring them.
	/// </summary>
	private Image[] links;

    public Image maxedStar;

	public Text level;
	public Image levelLabel;
    public Image padlock;
    public Image researchIcon;

    public Image background;
    public Image overlay;

    /// <summary>
    /// Last state set by a Make method; it starts as Available, the enum's first value, and
    /// MakeSelected and MakeDeselected choose their branch from it.
    /// </summary>
    private ButtonState state;

    public Image highlightRing;
    public GameObject cornersPrefab;
    /// <summary>
    /// The single corners instance spawned by SelectBase and destroyed by DeselectBase; because
    /// only one is tracked, select and deselect calls need to alternate.
    /// </summary>
    private GameObject corners;

    /// <summary>
    /// Filled in Init only when a panel was found, so it stays null for a type without one.
    /// </summary>
    [NonSerialized]
    public Button buttonComponent;

    /// <summary>
    /// Dimmed tint given to the icon and level text of unavailable, locked and learning nodes,
    /// where white marks lit ones.
    /// </summary>
    private Color unlit = new Color(0.6f, 0.651f, 0.749f);

	/// <summary>
	/// Needs to run before the other members, since the Make and Select methods rely on the
	/// researchType, links and panel set here. The requirement display is given the current
	/// player's research and the research in progress.
	/// </summary>
	public void Init(ResearchType researchType, Image[] links) {
		panel = ResearchUtils.GetResearchPanel(researchType);
		this.researchType = researchType;
		this.links = links;
		if(panel != null) {
			buttonComponent = GetComponent<Button>();
			panel.RegisterButton(this, researchType);
			Player player = Player.GetCurrentPlayer();
			panel.ShowSingleRequirements(this, player.GetResearch(), ResearchUtils.GetCurrentResearch());
	
		}

            
        // One-level research shows no level number; the Make methods re-enable the label only when
        // there is more than one level, so it stays hidden for these.
        if (ResearchUtils.NumberOfLevelsInSkill(researchType) == 1) {
            level.enabled = false;
            levelLabel.enabled = false;
        }
        researchIcon.sprite = SpriteUtils.GetSprite(researchType);

        Research current = ResearchUtils.GetCurrentResearch();

        if (panel != null && current != null && EnumUtils.GetResearchType(current.Subtype) == researchType) {
            // The radial and selection steps need a panel, so a research type without one skips
            // them.
            panel.SpawnRadialComponent(current);
        }

		// Lets a button created after the panel's selection was set pick up that selection.
		if (panel != null && panel.GetSelectedResearchType() == researchType) {
			panel.SetSelectedButton(this);
		}
	}

	public ResearchType GetResearchType() {
		return researchType;
	}

	/// <summary>
	/// Maps a research type to the stat kind shown for it: listed types map one to one and every
	/// drone type maps to inverse. Any other type falls to the mold lookup, where a max level of 0
	/// or 1 gives no_display_stat, and a higher max level or a missing mold gives empty.
	/// </summary>
	public static PlayerDisplayStatsType GetPlayerDisplayerStatsType(ResearchType researchType) {
        switch (researchType) {
            case ResearchType.offensive_automated_factories: return PlayerDisplayStatsType.factory_production_speed;
            case ResearchType.offensive_troop_training: return PlayerDisplayStatsType.troop_production_speed;
            case ResearchType.offensive_deployment_tactics: return PlayerDisplayStatsType.deployment_tactics;
            case ResearchType.offensive_reactive_armor: return PlayerDisplayStatsType.reactive_armor;
            case ResearchType.operations_defensive_production: return PlayerDisplayStatsType.defense_production_speed;
            case ResearchType.operations_medical_efficiency: return PlayerDisplayStatsType.medical_efficiency;
            case ResearchType.defensive_reinforced_fortifications: return PlayerDisplayStatsType.reinforced_fortifications;
            case ResearchType.defensive_defense_strategist: return PlayerDisplayStatsType.defense_strategist;
            case ResearchType.special_barracks_efficiency_1: return PlayerDisplayStatsType.tier1_infantry_efficiency;
            case ResearchType.special_factory_efficiency_1: return PlayerDisplayStatsType.tier1_vehicle_efficiency;
            case ResearchType.special_defense_efficiency_1: return PlayerDisplayStatsType.tier1_defense_efficiency;
            case ResearchType.special_barracks_efficiency_2: return PlayerDisplayStatsType.tier2_infantry_efficiency;
            case ResearchType.special_factory_efficiency_2: return PlayerDisplayStatsType.tier2_vehicle_efficiency;
            case ResearchType.special_defense_efficiency_2: return PlayerDisplayStatsType.tier2_defense_efficiency;
            case ResearchType.special_resource_generation: return PlayerDisplayStatsType.resource_generation_all;
            case ResearchType.special_barracks_efficiency_3: return PlayerDisplayStatsType.tier3_infantry_efficiency;
            case ResearchType.special_factory_efficiency_3: return PlayerDisplayStatsType.tier3_vehicle_efficiency;
            case ResearchType.special_defense_efficiency_3: return PlayerDisplayStatsType.tier3_defense_efficiency;
            case ResearchType.special_barracks_efficiency_4: return PlayerDisplayStatsType.tier4_infantry_efficiency;
            case ResearchType.special_factory_efficiency_4: return PlayerDisplayStatsType.tier4_vehicle_efficiency;
            case ResearchType.special_defense_efficiency_4: return PlayerDisplayStatsType.tier4_defense_efficiency;
            case ResearchType.drone_scanners_1: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_weapons_mk1: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_support_1: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_scanners_2: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_weapons_mk2: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_support_2: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_scanners_3: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_weapons_mk3: return PlayerDisplayStatsType.inverse;
            case ResearchType.drone_support_3: return PlayerDisplayStatsType.inverse;
            default:
                ResearchMold mold = MoldManager.Get().GetMold<ResearchMold>(EnumUtils.GetResearchSubtype(researchType));
                if (mold != null) {
                    int maxLevel = mold.GetMaxLevel();
                    if (maxLevel <= 1) {
                        return PlayerDisplayStatsType.no_display_stat;
                    }
                }
                return PlayerDisplayStatsType.empty;
        }
	}

    public ButtonState GetButtonState() {
		return state;
	}

    /// <summary>
    /// Each Make method resets the overlay, star, padlock, ring, background, icon tint and links,
    /// not only the ones it turns on, so one state can follow another without leftovers.
    /// </summary>
    public void MakeAvailable() {
        state = ButtonState.Available;
        // White level readout for a learnable node; skipped for one-level research so that Init's
        // hiding holds.
        if (ResearchUtils.NumberOfLevelsInSkill(researchType) > 1) {
            level.color = Color.white;
            level.enabled = true;
            levelLabel.sprite = ResourceManager.GetResearchUIResource("research_level_unlearned");
            levelLabel.enabled = true;
        }

        researchIcon.color = Color.white;
        overlay.enabled = false;
        maxedStar.enabled = false;
        padlock.enabled = false;
        background.sprite = ResourceManager.GetResearchUIResource("research_bg_available");
        highlightRing.enabled = false;
        // Links light up as learnable when this node can be learned.
        if (links != null) {
            for (int i = 0; i < links.Length; i++) {
                links[i].sprite = ResourceManager.GetResearchUIResource("research_link_learnable");
            }
        }
    }

    /// <summary>
    /// Same layout as Available, but with the unlit tint, the unavailable background and unlearned
    /// links.
    /// </summary>
    public void MakeUnavailable() {
        state = ButtonState.Unavailable;
        if (ResearchUtils.NumberOfLevelsInSkill(researchType) > 1) {
            level.color = unlit;
            level.enabled = true;
            levelLabel.sprite = ResourceManager.GetResearchUIResource("research_level_unlearned");
            levelLabel.enabled = true;
        }

        researchIcon.color = unlit;
        overlay.enabled = false;
        maxedStar.enabled = false;
        padlock.enabled = false;
        background.sprite = ResourceManager.GetResearchUIResource("research_bg_unavailable");
        highlightRing.enabled = false;
        if (links != null) {
            for (int i = 0; i < links.Length; i++) {
                links[i].sprite = ResourceManager.GetResearchUIResource("research_link_unlearned");
            }
        }
    }

    public void MakeLocked() {
        state = ButtonState.Locked;
        if (ResearchUtils.NumberOfLevelsInSkill(researchType) > 1) {
            level.color = unlit;
            level.enabled = true;
            levelLabel.sprite = ResourceManager.GetResearchUIResource("research_level_unlearned");
            levelLabel.enabled = true;
        }

        researchIcon.color = unlit;
        overlay.enabled = false;
        maxedStar.enabled = false;
        // The only state that shows the padlock.
        padlock.enabled = true;
        background.sprite = ResourceManager.GetResearchUIResource("research_bg_locked");
        highlightRing.enabled = false;
        if (links != null) {
            for (int i = 0; i < links.Length; i++) {
                links[i].sprite = ResourceManager.GetResearchUIResource("research_link_unlearned");
            }
        }
    }

    public void MakeMaxLearned() {
        state = ButtonState.MaxLearned;
        // A maxed node drops the level number in favour of the star.
        if (ResearchUtils.NumberOfLevelsInSkill(researchType) > 1) {
            level.enabled = false;
            levelLabel.enabled = false;
        }

        overlay.enabled = false;
        researchIcon.color = Color.white;
        maxedStar.enabled = true;
        padlock.enabled = false;
        background.sprite = ResourceManager.GetResearchUIResource("research_bg_maxed");
        highlightRing.enabled = false;
        if (links != null) {
            for (int i = 0; i < links.Length; i++) {
                links[i].sprite = ResourceManager.GetResearchUIResource("research_link_learnable");
            }
        }
    }

    public void MakeLearning() {
        state = ButtonState.Learning;
        // Hidden regardless of level count, unlike the other states, while the learning overlay is
        // shown instead.
        level.enabled = false;
        levelLabel.enabled = false;
        overlay.sprite = ResourceManager.GetResearchUIResource("research_overlay_learning");
        overlay.enabled = true;
        researchIcon.color = unlit;
        maxedStar.enabled = false;
        padlock.enabled = false;
        // Shares the maxed background.
        background.sprite = ResourceManager.GetResearchUIResource("research_bg_maxed");
        highlightRing.enabled = false;
        if (links != null) {
            for (int i = 0; i < links.Length; i++) {
                links[i].sprite = ResourceManager.GetResearchUIResource("research_link_learnable");
            }
        }
    }

	/// <summary>
	/// Any state other than the four named here, which leaves only Locked, takes the default
	/// branch.
	/// </summary>
	public void MakeSelected() {
		switch(state) {
			case ButtonState.Available: {
				SelectAvailable();
				break;
			}
			case ButtonState.Unavailable: {
				SelectUnavailable();
				break;
			}
			case ButtonState.MaxLearned: {
				SelectMaxLearned();
				break;
			}
			case ButtonState.Learning: {
				SelectLearning();
				break;
			}
			default: {
				SelectLocked();
				break;
			}
		}
	}

	/// <summary>
	/// Reads the current state, so if a Make call changes the state between selecting and
	/// deselecting, the new state's branch runs.
	/// </summary>
	public void MakeDeselected() {
        switch (state) {
            case ButtonState.Available: {
                DeselectAvailable();
                break;
            }
            case ButtonState.Unavailable: {
                DeselectUnavailable();
                break;
            }
            case ButtonState.MaxLearned: {
                DeselectMaxLearned();
                break;
            }
            case ButtonState.Learning: {
                DeselectLearning();
                break;
            }
            default: {
                DeselectLocked();
                break;
            }
        }
	}

	/// <summary>
	/// Grows the node from 130 to 150 units square and parents a new corners overlay to it;
	/// DeselectBase reverses both.
	/// </summary>
	private void SelectBase() {
		GetComponent<RectTransform>().sizeDelta = new Vector2(150.0f, 150.0f);
        corners = UnityUtils.Instantiate2D(cornersPrefab, gameObject);
	}

	private void DeselectBase() {
		GetComponent<RectTransform>().sizeDelta = new Vector2(130.0f, 130.0f);
		Destroy(corners);
		corners = null;
	}

	/// <summary>
	/// The star grows with the node, from 40 to 50 units.
	/// </summary>
	private void SelectMaxLearned() {
		SelectBase();
		maxedStar.GetComponent<RectTransform>().sizeDelta = new Vector2(50.0f, 50.0f);
	}

	private void DeselectMaxLearned() {
		DeselectBase();
		maxedStar.GetComponent<RectTransform>().sizeDelta = new Vector2(40.0f, 40.0f);
	}

    private void SelectAvailable() {
        SelectBase();
        highlightRing.enabled = true;
    }

    private void SelectUnavailable() {
        SelectBase();
        highlightRing.enabled = true;
    }

    private void DeselectAvailable() {
        DeselectBase();
        highlightRing.enabled = false;
    }

    private void DeselectUnavailable() {
        DeselectBase();
        highlightRing.enabled = false;
    }

    /// <summary>
    /// Swaps the padlock to a larger white sprite (32 by 42) shifted to (-7, 17); DeselectLocked
    /// puts back the blue 28 by 36 one at (0, 5).
    /// </summary>
    private void SelectLocked() {
        SelectBase();
        highlightRing.enabled = true;
        padlock.sprite = ResourceManager.GetResearchUIResource("research_locked_white");
        padlock.GetComponent<RectTransform>().sizeDelta = new Vector2(32.0f, 42.0f);
        padlock.GetComponent<RectTransform>().anchoredPosition = new Vector2(-7.0f, 17.0f);
    }

    private void DeselectLocked() {
        DeselectBase();
        highlightRing.enabled = false;
        padlock.sprite = ResourceManager.GetResearchUIResource("research_locked_blue");
        padlock.GetComponent<RectTransform>().sizeDelta = new Vector2(28.0f, 36.0f);
        padlock.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.0f, 5.0f);
    }

	/// <summary>
	/// Scales the panel's progress radial, when one exists, from 1.2 to 1.4 and lights the icon
	/// that MakeLearning dimmed.
	/// </summary>
	private void SelectLearning() {
		SelectBase();
        GameObject radialProgress = panel.GetRadialProgress();
        if (radialProgress != null) {
            radialProgress.GetComponent<RectTransform>().localScale = new Vector3(1.4f, 1.4f, 1.0f);
        }
        researchIcon.color = Color.white;
	}

	/// <summary>
	/// Returns the radial to 1.2 and the icon to the unlit tint set by MakeLearning.
	/// </summary>
	private void DeselectLearning() {
		DeselectBase();
        GameObject radialProgress = panel.GetRadialProgress();
        if (radialProgress != null) {
            radialProgress.GetComponent<RectTransform>().localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }
        researchIcon.color = unlit;
	}

}
