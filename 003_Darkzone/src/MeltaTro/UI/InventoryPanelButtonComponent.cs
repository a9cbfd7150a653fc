/*
 * Switches between an active and an inactive child object so that exactly one of them is shown.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MeltaTro.UI
{
	public class InventoryPanelButtonComponent : MonoBehaviour
	{

		public GameObject active;
		public GameObject inactive;
		public Button button;

		private void Start()
		{
		}

		public void UpdateStatus(bool isActive)
		{
			active.SetActive(isActive);
			inactive.SetActive(!isActive);
		}
	}
}
