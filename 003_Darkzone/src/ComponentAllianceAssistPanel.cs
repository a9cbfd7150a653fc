/*
 * Shows another member's help request as a row. SetAssist fills the icon, requester name and a
 * subtype label, then UpdateAssistProgress sets the helpers bar and destroys the row once helpers
 * reach the limit. Clicking looks the request up by Id in the player's alliance help requests,
 * runs an assist task, removes the entry and plays the ClearComponent fade. AssistClicked fires
 * only when the request was found. ClearComponent is started and stopped by name, and OnEnable
 * stops it and restores the starting height.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Task;
using BelsaNex.ClientUnity.Localization;
using System.Collections;
using BelsaNex.ClientUnity.Localization.Translate;

public class ComponentAllianceAssistPanel : MonoBehaviour
{
	public Image allianceAssistImage;
	public Text assistInfoText;
	public Text sourcePlayerNameText;
	public Slider allianceAssistBar;
	public Text assistNumber;
	public Text completeText;
	public LayoutElement layoutElement;
	public Button assistButton;
	
	[Translate("Lv")]
	public const string levelAcronym = "lv";

	protected int startHeight = 114;

	private AllianceHelpRequest assist;
	public AllianceHelpRequest Assist { get { return this.assist; } }

	public event System.Action AssistClicked;

	public void OnEnable()
	{
		this.assistButton.onClick.AddListener(this.OnAssistClicked);

		StopCoroutine ("ClearComponent");
		layoutElement.minHeight = startHeight;
	}

	public void OnDisable()
	{
		this.assistButton.onClick.RemoveListener(this.OnAssistClicked);

		StopCoroutine ("ClearComponent");
	}

	public void SetAssist(AllianceHelpRequest assist)
	{
		this.assist = assist;

		this.allianceAssistImage.sprite = this.SetSpriteImage();
		this.SetPlayerName();

		// A subtype other than the three handled here leaves assistInfoText unchanged.
		if (assist.Subtype == "structure")
		{
						// Level 0 reads as building at lv 0; any other level reads as upgrading to
						// the next one, so Level 3 shows lv 4.
						assistInfoText.text = assist.Level == 0 ? LanguageContext.GetScriptLanguageEntry(UpgradeTimerDescription.BuildingTextTag) + " lv " + assist.Level : LanguageContext.GetScriptLanguageEntry(UpgradeTimerDescription.UpgradingTextTag) + " lv " + (assist.Level + 1); 
		}
		else if (assist.Subtype == "research")
		{
			assistInfoText.text = LanguageContext.GetScriptLanguageEntry(UpgradeTimerDescription.ResearchingTextTag) + " lv " +  (assist.Level + 1);
		}
		else if (assist.Subtype == "production_queue")
		{
			assistInfoText.text = LanguageContext.GetScriptLanguageEntry(TroopTimerDescription.HealingTextTag);
		}
		this.UpdateAssistProgress();
    }

	private Sprite SetSpriteImage()
	{
		TimerType[] types = EnumUtils.SubtypeToTimerTypes(this.assist.Subtype);
		// Only the first timer type mapped from the subtype chooses the icon.
		return ResourceManager.GetActionSpriteResource(EnumUtils.GetTimerSpriteName(types[0]));
	}

	public void UpdateAssistProgress()
	{
		this.allianceAssistBar.maxValue = this.assist.Limit;
		this.allianceAssistBar.value = this.assist.helpers.Count;
		this.assistNumber.text = this.assist.helpers.Count + "/" + this.assist.Limit;
		CheckRemove(); // destroy when request is full
	}

	private void SetPlayerName()
	{
		this.sourcePlayerNameText.text = Player.GetDisplayName(this.assist.PlayerName);
	}

	public void OnAssistClicked()
	{
		if (this.OnButtonClicked())
		{
			if (this.AssistClicked != null)
				this.AssistClicked();
		}
	}

	private bool OnButtonClicked()
	{
        // CHECKS
        // -> make sure this player even has an alliance
        Player player = Player.GetCurrentPlayer();
        if (player == null || !player.HasAlliance())
            return false;

        System.Collections.Generic.List<AllianceHelpRequest> helpRequests = player.NetworkAlliance.helpRequests;

		for(int i = 0; i < helpRequests.Count; i++)
		{

			// The match is by Id against the live alliance list, so a request already removed
			// there makes the click return false and AssistClicked stays silent.
			if(this.Assist.Id == helpRequests[i].Id)
			{

				BaseTask task = AssistTask(this.assist, (int)helpRequests[i].Id);

				// The entry leaves the shared alliance list right after the task runs, before the
				// row starts fading.
				helpRequests.RemoveAt(i);
				StartCoroutine("ClearComponent");
				return true;
			}
		}
		return false;
    }

	public void CheckRemove()
	{
		if (this.assist.helpers.Count >= this.assist.Limit)
		{
			Destroy(gameObject);
		}
	}

	public void DisableUI()
	{
		allianceAssistImage.gameObject.SetActive(false);
		assistInfoText.gameObject.SetActive(false);
		sourcePlayerNameText.gameObject.SetActive(false);
		allianceAssistBar.gameObject.SetActive(false);
		assistNumber.gameObject.SetActive(false);
		assistButton.gameObject.SetActive (false);
	}

	public IEnumerator ClearComponent ()
	{
		float speed = 4;
		float percent = 0;
		this.DisableUI ();
		this.completeText.gameObject.SetActive (true);
		yield return new WaitForSeconds(1);

		while (percent < 1) {
			// At speed 4 the height drops from startHeight to 0 in about a quarter second, after
			// the one-second pause that shows completeText.
			percent += Time.deltaTime * speed;
			layoutElement.minHeight = Mathf.Lerp (startHeight, 0, percent);
			yield return null;
		}
		Destroy (this.gameObject);
	}

	/// <summary>
	/// Returns the executed task, or null after logging a warning when Execute reports failure.
	/// </summary>
	private static BaseTask AssistTask(AllianceHelpRequest assist, int assistId)
	{
		BaseTask task = new AllianceHelpSingleTask(assist, assistId);
		if (task.Execute())
			return task;
		
		LogUtils.LogWarning("Failed to Assist");
		return null;
	}

}
