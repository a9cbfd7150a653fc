/*
 * Shows one of the player's own help requests as an expandable row. SetAssist fills the icon, task
 * label and target name, looking up the matching structure in the home city or the matching
 * research among items still upgrading. UpdateAssistProgress updates the helpers bar and starts
 * the ClearComponent collapse when helpers equal the limit. The helpers button toggles a list of
 * helper names, switching the row between maxHeight and minHeight and recording the choice in
 * currentHeight, which ClearComponent collapses from.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Localization;
using System.Collections;
using System.Text;

public class ComponentMyAssistsRequestPanel : MonoBehaviour
{
	public Image allianceAssistImage;
	public Image dropDownImage;
	public Text taskLabel;
	public Text targetLabel;
	public Text completeText;
	public Slider allianceAssistBar;
	public Text assistNumber;
	public Button checkHelpersButton;

	private AllianceHelpRequest assist;
	private Structure structure;
	private Research research;

	public Text helpersText;
	public Text helperLabel;
	public LayoutElement layoutElement;

	/// <summary>
	/// Set only by the helpers toggle, so it stays 0 until the list is first opened or closed.
	/// </summary>
	private int currentHeight;
	public UnityEngine.UI.Touchable touchableScript;


	public AllianceHelpRequest Assist { get { return this.assist; } }

	protected int maxHeight = 220;
	protected int minHeight = 130;

	public void OnEnable()
	{
		this.checkHelpersButton.onClick.AddListener(this.OnHelpersButtonClick);

		StopCoroutine ("ClearComponent");
		// The null check in CheckRemove matters here, because OnDisable clears assist.
		CheckRemove ();
	}

	public void OnDisable()
	{
		this.assist = null;

		StopCoroutine ("ClearComponent");
		this.checkHelpersButton.onClick.RemoveListener(this.OnHelpersButtonClick);
	}

	public void SetAssist(AllianceHelpRequest assist)
	{
		this.assist = assist;

		this.allianceAssistImage.sprite = this.SetSpriteImage();

		if (assist.Subtype == "structure")
		{
			this.structure = this.GetAssistInfo(assist) as Structure;
			this.taskLabel.text = LanguageContext.GetScriptLanguageEntry(UpgradeTimerDescription.UpgradingTextTag);
			if (this.structure != null)
			{
				this.targetLabel.text = LanguageContext.GetServerLanguageEntry(this.structure.Name);
			}
			else
			{
				// A missing structure leaves taskLabel set but targetLabel unchanged.
				LogUtils.LogError("Missing structure from assist [id=" + assist.Id + ", player=" + assist.Player + ", targetSubtype=" + assist.TargetSubtype + "]");
			}
		}
		else if (assist.Subtype == "research")
		{
			this.research = this.GetAssistInfo(assist) as Research;
			this.taskLabel.text = LanguageContext.GetScriptLanguageEntry(UpgradeTimerDescription.ResearchingTextTag);
			if (this.research != null)
			{
				this.targetLabel.text = LanguageContext.GetServerLanguageEntry(this.research.Name);
			}
			else
			{
				LogUtils.LogError("Missing research from assist [id=" + assist.Id + ", player=" + assist.Player + ", targetSubtype=" + assist.TargetSubtype + "]");
			}
		}
		else if (assist.Subtype == "production_queue")
		{
			this.taskLabel.text = LanguageContext.GetScriptLanguageEntry(TroopTimerDescription.HealingTextTag);
			// Production queue requests need no lookup and show a fixed target text.
			this.targetLabel.text = LanguageContext.GetScriptLanguageEntry("drone_mission_objective_rescue");
		}
		this.UpdateAssistProgress();
	}

	/// <summary>
	/// Returns the Structure or Research whose HelpRequestId equals the stored assist's Id and
	/// which still has upgrade time left. It returns null when there is no player, no alliance, no
	/// match or another subtype. It reads this.assist rather than its argument, so SetAssist must
	/// store the request first.
	/// </summary>
	private object GetAssistInfo(AllianceHelpRequest type)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null || !player.HasAlliance())
			return null;

		if (this.assist.Subtype == "structure")
		{
			City city;
			city = player.GetHome();			
			for (int i = 0; i < city.GetStructureList().Count; i++)
			{
				Structure cityStructure = city.GetStructureList()[i];
				if (cityStructure.GetUpgradeTimeRemaining() > 0 && cityStructure.HelpRequestId == this.assist.Id)
					return cityStructure;

			}
		}

		if (this.assist.Subtype == "research")
		{
			System.Collections.Generic.List<Research> reslist = player.GetResearch();
			for (int i = 0; i < reslist.Count; i++)
			{
				Research res = reslist[i];
				if (res.GetUpgradeTimeRemaining() > 0 && res.HelpRequestId == this.assist.Id)
					return res;
			}
		}

		return null;
		
	}

	private Sprite SetSpriteImage()
	{
		TimerType[] types = EnumUtils.SubtypeToTimerTypes(this.assist.Subtype);
		return ResourceManager.GetActionSpriteResource(EnumUtils.GetTimerSpriteName(types[0]));
	}

	public void UpdateAssistProgress()
	{
		this.allianceAssistBar.maxValue = this.assist.Limit;
		this.allianceAssistBar.value = this.assist.helpers.Count;
		this.assistNumber.text = this.assist.helpers.Count + "/" + this.assist.Limit;

        // Only an exact match of helpers to limit starts the collapse. CheckRemove instead
        // destroys the row at once for any count at or above the limit.
        if (this.assist.helpers.Count == this.assist.Limit)
			StartCoroutine("ClearComponent");

	}

	public void DisableUI()
	{
		if (this.touchableScript != null)
			this.touchableScript.enabled = false;
		this.allianceAssistImage.gameObject.SetActive (false);
		this.taskLabel.gameObject.SetActive (false);
		this.targetLabel.gameObject.SetActive (false);
		this.allianceAssistBar.gameObject.SetActive (false);
		this.assistNumber.gameObject.SetActive (false);
		this.dropDownImage.gameObject.SetActive (false);
		this.helperLabel.gameObject.SetActive (false);
		this.helpersText.gameObject.SetActive (false);
	}

	public IEnumerator ClearComponent ()
	{
		// At 3.5 per second the collapse from currentHeight lasts about 0.29 seconds after the
		// one-second pause.
		float speed = 3.5f;
		float percent = 0;
		this.DisableUI ();
		this.completeText.gameObject.SetActive (true);

        yield return new WaitForSeconds(1);

        while (percent < 1)
        {
            percent += Time.deltaTime * speed;
            layoutElement.minHeight = Mathf.Lerp(currentHeight, 0, percent);
            yield return null;
        }
		Destroy (this.gameObject);
	}

	public string GetAllHelpers ()
	{
		StringBuilder finalMessage = new StringBuilder ();
		// With no helpers a placeholder is returned, so the trim below never runs on an empty
		// builder.
		if (this.assist.helpers.Count == 0)
			return "----";
		
        for (int i = 0; i < assist.helpers.Count; i++)
        {
            string playerDisplayName;
            // Falls back to the Player field when PlayerName is null. Helpers A and B build "A, B,
            // " and the trim leaves "A, B".
            if (this.assist.helpers[i].PlayerName == null)
                playerDisplayName = Player.GetDisplayName(this.assist.helpers[i].Player);
            else
                playerDisplayName = Player.GetDisplayName(this.assist.helpers[i].PlayerName);
            finalMessage.Append(playerDisplayName);
            finalMessage.Append(", ");
        }
        finalMessage.Remove (finalMessage.Length - 2, 2); // removes the last comma and space
		return finalMessage.ToString ();
	}

	public void PopulateHelpersList()
	{
		this.helpersText.text = this.GetAllHelpers ();
	}

	/// <summary>
	/// Being virtual, this can be overridden to apply the row height differently.
	/// </summary>
	protected virtual void SetHeight (float newHeight)
	{
		this.layoutElement.minHeight = newHeight;
	}

	private void OnHelpersButtonClick()
	{
		if(!this.helpersText.gameObject.activeInHierarchy)
		{
			// Opening rotates the arrow to 90 degrees and rebuilds the helper list each time, so
			// it shows the helpers at that moment.
			this.dropDownImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 90);
			this.helpersText.gameObject.SetActive(true);
			this.helperLabel.gameObject.SetActive (true);
			this.PopulateHelpersList();
			SetHeight (maxHeight);
			currentHeight = maxHeight;
		}
		else
		{
			this.dropDownImage.GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, 180);
			this.helpersText.gameObject.SetActive(false);
			this.helperLabel.gameObject.SetActive (false);
			SetHeight (minHeight);
			currentHeight = minHeight;
		}

	}
	public void CheckRemove()
	{
		if (this.assist != null && this.assist.helpers.Count >= this.assist.Limit)
		{
			Destroy(gameObject);
		}
	}
}
