using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Utils;

public class ExtendedInfoPanelHostileContainment : WindowPanel
{
    public Text headerPanelLabel;

	public GameObject scrollingElement;

	public RectTransform scrollView;
	public ScrollRect scrollRect;

	private List<GameObject> scrollElements;

	//Called Automatically on Creation of panel
	private void Start() 
	{
		LabelHeader();
	}

	//Called Automatically Every time the Panel is shown
	private void OnEnable() 
	{
		City city = Player.GetCurrentHome();
		Structure hostileContainment = city.GetHighestLevelStructureByBuildingType(StructureType.Containment);
		int currentLevel = hostileContainment.GetLevel();

		if (scrollElements == null)
		{
			bool alternateColor = true;

			scrollElements = new List<GameObject>();

			// Rows run from level 1 to the max level, and the colour flag is flipped first so the
			// first row gets the odd colour.
			for (int i = 0; i < hostileContainment.GetMaxLevel(); i++)
			{
				alternateColor = !alternateColor;
				AddElement(alternateColor, hostileContainment, currentLevel, i+1);
			}
		}
	}	

	private void LabelHeader()
    {
        if (headerPanelLabel == null)
        {
            return;
        }

		StructureMold mold = MoldManager.Get().GetMold<StructureMold>(EnumUtils.GetStructureSubtype(StructureType.Containment));
		if (mold == null)
		{
			return;
		}

		string hostileContainmentName = LanguageContext.GetServerLanguageEntry(mold.name);
		headerPanelLabel.text = LanguageContext.GetScriptLanguageEntry("extended_info_text") + hostileContainmentName;
    }

	/// <summary>
	/// Method for filling up the Scroll panel for the Hostile Containment
	/// </summary>
	private void AddElement(bool alternateColor, Structure hostileContainment, int currentLevel, int elementLevel)
	{
		GameObject tempObject = UnityUtils.InstantiateFromPrefab(scrollingElement, scrollView);
		ScrollElementHostileContainment temp = tempObject.GetComponent<ScrollElementHostileContainment>();
		scrollElements.Add(tempObject);

		temp.levelField.text = elementLevel.ToString();

		StructureLevel structureLevel = (StructureLevel) hostileContainment.GetLevelAt(elementLevel);
		List<RandomReward> rewards = structureLevel.ExecuteRewards;

		foreach (RandomReward reward in rewards)
		{
			// Only the first item of each reward is read, and every reward writes into the same
			// first field, so the last reward wins.
			Item item = reward.Reward.GetItems()[0];
			ItemType itemType = EnumUtils.GetItemTypeFromSubtype(item.Subtype);

			//WARNING HARD CODING
			//If a structure has multiple possible rewards need to update to make this work properly
			temp.dataFields[0].GetComponentInChildren<Image>().sprite = SpriteUtils.GetSprite(itemType);
			temp.dataFields[0].GetComponentInChildren<Text>().text = "x " + item.Quantity;
		}

		// The marker is only switched on, never off, so it depends on the rows being built fresh.
		if (temp.atLevelImage != null && elementLevel == currentLevel)
		{
			temp.atLevelImage.gameObject.SetActive(true);
		}

		SetBackgroundColor(tempObject, alternateColor);
	}

	/// <summary>
	/// Sets the Gameobject's background color based on if its even or Odd
	/// </summary>
	/// <param name="gameObject"></param>
	/// <param name="alternateColor"></param>
	private void SetBackgroundColor(GameObject gameObject, bool alternateColor)
	{
		gameObject.GetComponent<Image>().color = alternateColor ? TextUtils.evenColor : TextUtils.oddColor;
	}

	public void OnExtendedInfoButtonBackClick()
	{
			ActivityManager.Back();
	}

	public override bool BlockInput()
	{
		return true;
	}
}
