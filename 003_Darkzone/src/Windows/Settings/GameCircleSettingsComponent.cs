/*
 * Settings component whose button opens the achievements overlay through AGSAchievementsClient.
 * Awake destroys its own GameObject as soon as it loads.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Windows.Settings
{
	public class GameCircleSettingsComponent : MonoBehaviour
	{

		#region Data Members

		public Button achievementsButton;

		#endregion


		#region Methods

		private void Awake()
		{
			Destroy(gameObject);
		}

		public void OnAchievementsClicked()
		{
			AGSAchievementsClient.ShowAchievementsOverlay();
		}

		#endregion

	}
}
