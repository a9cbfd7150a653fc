/*
 * Calls PopulatePanel each time the component is enabled; PopulatePanel and OnDisable have empty
 * bodies, so no UI changes.
 */
using BelsaNex.ClientUnity.Localization;
using BelsaNex.ClientUnity.Localization.Translate;
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

public class DailyProgressPanel : MonoBehaviour
{
	public Slider progressSlider;
	public Text labelText;
	public Text progressText;

	public void OnEnable()
	{
		this.PopulatePanel ();
	}

	private void PopulatePanel()
	{
	}

	public void OnDisable()
	{
		
	}
}
