/*
 * One day cell in the daily-reward grid. DailyRewardGuidePanel sets id and reward, calls
 * SetActive, SetInactive or SetCurrent, and toggles the selection highlight.
 */
using UnityEngine;
using MeltaTro.Data;
using BelsaNex.ClientUnity.Localization;
using UnityEngine.UI;

public class ScrollElementDailyReward : MonoBehaviour {
    public int id;
	public Reward reward;

	/// <summary>
	/// Set by SetActive or SetInactive right after instantiation and before Start runs, so Start
	/// can use it to decide whether to show the link.
	/// </summary>
	private bool unlocked;

	public Image selected;
    public Image rewardSprite;
    public Text dayLabel;
    public Image tick;
    public Button button;

	public Image background;
	public Image link;
	public Sprite activeBackground;
	public Sprite inactiveBackground;
	public Sprite nextBackground;

    public void Start()
    {
        dayLabel.text = (id + 1).ToString(); 

		// The link is hidden on the first cell of each seven-day row, e.g. ids 0 and 7 (days 1 and
		// 8), and on locked cells.
		if (id % 7 != 0 && unlocked) {
			link.gameObject.SetActive (true);
		} else {
			link.gameObject.SetActive (false);
		}

		selected.gameObject.SetActive (false);
    }
		
	public void SetActive () {
		unlocked = true;
		tick.gameObject.SetActive (true);
		background.sprite = activeBackground;
		dayLabel.color = Color.white;
	}

	public void SetInactive () {
		unlocked = false;
		tick.gameObject.SetActive (false);
		background.sprite = inactiveBackground;
		dayLabel.color = TextUtils.inactiveColor;
	}

	/// <summary>
	/// Starts from the locked look, then resizes the background to 50 by 50 and swaps in the
	/// next-day sprite; unlocked stays false.
	/// </summary>
	public void SetCurrent () {
		SetInactive ();
		background.GetComponent<RectTransform> ().sizeDelta = new Vector2 (50f, 50f);
		background.sprite = nextBackground;
	}

	public void SetSelected () {
		selected.gameObject.SetActive (true);
	}

	public void UnsetSelected () {
		selected.gameObject.SetActive (false);
	}
}
