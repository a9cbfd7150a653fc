/*
 * Fills one contributor's header in a rally troop list. Init stores the unit group, then shows the
 * owner's name, colour, total troop count and avatar. It also adds one row per unit under
 * unitListParent, with backgrounds that alternate in colour. The expand button shows or hides that
 * list and turns the indicator and divider to match.
 */
using MeltaTro.Data;
using MeltaTro.UI;
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class ComponentPanelRallyTroopHeader : MonoBehaviour {
    public Text playerName;
    public Text playerTotalTroopCount;

    public Image playerAvatar;

    public Button expandButton;

    public Image expandIndicator;
    public Image divider;

    public Transform unitListParent;

    public GameObject scrollingUnitElement;

    private UnitGroup unitGroup;

    private List<GameObject> unitScrollingElements = new List<GameObject> ();

    private void Start () {
        expandButton.onClick.AddListener (OnExpandButtonClick);
    }

    public void Init (UnitGroup unitGroup) {
        this.unitGroup = unitGroup;

        // The current player's own group is shown in orange and everyone else in white; SetName
        // below then sets the label text again.
        bool sameName = Player.GetCurrentPlayer ().UniqueId == unitGroup.Owner;
        playerName.text = sameName ? Player.GetCurrentPlayer ().GetDisplayName () : unitGroup.NetworkOwnerName;
        playerName.color = sameName ? TextUtils.orangeColor : Color.white;

        playerTotalTroopCount.text = CostUtils.LargeValueFormat (unitGroup.GetUnitCount ());

        SetName ();
        SetPlayerAvatar ();

        AddUnits ();
    }

    /// <summary>
    /// The name comes from the first source that applies: the current player's own display name,
    /// the group's network owner name, or the first unit's owner name. If none yields a name, an
    /// error is logged and the label gets null text.
    /// </summary>
    private void SetName() {
        string name = null;
        if (Player.GetCurrentPlayer().UniqueId == unitGroup.Owner) {
            name = Player.GetCurrentPlayer().GetDisplayName();
        } else if (unitGroup.NetworkOwnerName != null) {
            name = unitGroup.NetworkOwnerName;
        } else if (unitGroup.GetUnitCount() > 0) {
            name = unitGroup.units[0].NetworkOwnerName;
        }
        if (name == null) {
            LogUtils.LogError("No rally unit group name set for owner: " + unitGroup.Owner);
        }
        playerName.text = name;
    }

    private void AddUnits () {
        // The first row takes the even colour, the second the odd colour, and so on.
        bool evenValue = true;

        foreach (Unit unit in unitGroup.units) {
            GameObject unitElement = UnityUtils.InstantiateFromPrefab (scrollingUnitElement, unitListParent);
            RallyTroopsComponent rallyUnitInfo = unitElement.GetComponent<RallyTroopsComponent> ();
            rallyUnitInfo.Init (unit);
            
            unitScrollingElements.Add(unitElement);

            rallyUnitInfo.background.GetComponent<Image> ().color = evenValue ? TextUtils.evenColor : TextUtils.oddColor;
            evenValue = !evenValue;
        }
    }

    /// <summary>
    /// Uses the same fallback order as SetName. A missing hero or a negative icon value becomes 0,
    /// so for example -1 shows the avatar for value 0.
    /// </summary>
    private void SetPlayerAvatar() {
        int avatar = 0;
        if (Player.GetCurrentPlayer().UniqueId == unitGroup.Owner) {
            Hero hero = Player.GetCurrentPlayer().GetHero();
            avatar = hero == null ? 0 : (int)hero.GetAvatar();
        } else if (unitGroup.NetworkOwnerName != null) {
            avatar = unitGroup.NetworkOwnerIcon;
        } else if (unitGroup.GetUnitCount() > 0) {
            avatar = unitGroup.units[0].NetworkOwnerIcon;
        }
        if (avatar < 0) {
            avatar = 0;
        }
        playerAvatar.sprite = ResourceManager.GetHeroThumbnailSpriteResource(EnumUtils.GetHeroThumbnailAvatarSpriteName((HeroAvatarType)avatar));
    }

    /// <summary>
    /// Lets callers refresh the count after the unit group has changed, without rebuilding the
    /// header.
    /// </summary>
    public void SetTroopTotal () {
        playerTotalTroopCount.text = CostUtils.LargeValueFormat (unitGroup.GetUnitCount ());
    }

    private void OnExpandButtonClick () {
        unitListParent.gameObject.SetActive (!unitListParent.gameObject.activeSelf);

        // The indicator points at 90 degrees while the list is open and at 180 while it is
        // collapsed. The divider is shown only while the list is collapsed.
        int rotation = unitListParent.gameObject.activeSelf ? 90 : 180;
        expandIndicator.gameObject.transform.eulerAngles = new Vector3 (0, 0, rotation); 

        divider.gameObject.SetActive (!unitListParent.gameObject.activeSelf);
    }
}
