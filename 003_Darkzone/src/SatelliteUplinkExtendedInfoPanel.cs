/*
 * Shows the satellite uplink's extended panel as a scrolling list of radar bands. Each time the
 * panel is enabled, it finds the player's highest-level home uplink, maps its level to a band
 * through bandData, and snaps the scroll view to that band after the frame ends. The list rows are
 * built only the first time the panel is enabled and are reused on later openings.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Localization;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;

public class SatelliteUplinkExtendedInfoPanel : WindowPanel {
	public GameObject scrollingElement;
	public RectTransform scrollView;
	public ScrollRect scrollRect;
	/// <summary>
	/// The number of bands and list rows. It matches bandData's eight entries.
	/// </summary>
	private static int numberOfRadarLevels = 8;
	private List<GameObject> scrollElements;

	/// <summary>
	/// Maps levels to band indexes in groups of three, except the last band, which holds only level
	/// 22. For example, level 14 falls in band 4.
	/// </summary>
	public int[][] bandData = new int[][]{new int[]{1,2,3},new int[]{4,5,6}, new int[]{7,8,9}, new int[]{10,11,12}, new int[]{13,14,15},
					    new int[]{16,17,18}, new int[]{19,20,21}, new int[]{22}};

	void OnEnable() {
		City city = Player.GetCurrentHome();
		Structure satelliteUplink = city.GetHighestLevelStructureByBuildingType(StructureType.SatelliteUplink);
		// The index stays 0 when there is no uplink or its level is not found in bandData.
		int index = 0;

		if (satelliteUplink != null) {
			int level = satelliteUplink.GetLevel();

			for (int i = 0; i < bandData.Length; i++){
				// Array.IndexOf returns -1 when the level is absent from a band, so only a match
				// sets the index.
				int pos = Array.IndexOf(bandData[i],level);
				if (pos > -1) {
					index = i;
					break;
				}
			}
		}

		// Rows are created only when the list is null. Later enables reuse them and skip this
		// block.
		if (scrollElements == null){
			bool alternateColor = true;
			scrollElements = new List<GameObject>();

			for (int i = 0; i < numberOfRadarLevels; i++) {
				GameObject go = UnityUtils.InstantiateFromPrefab (this.scrollingElement, this.scrollView);
				var scrollElement = go.GetComponent<ScrollElement>();
				scrollElements.Add(go);
				// Row colors alternate, starting with the even color on the first row.
				SetBackgroundColor(go, alternateColor);
				alternateColor = !alternateColor;

				scrollElement.levelField.text = BuildingLevelDescriptionsSatelliteUplink.levelHeaders[i];
				// Level descriptions are fetched 1-based while the headers are 0-based, so row i
				// shows level i+1.
				scrollElement.dataFields[0].text = BuildingLevelDescriptionsSatelliteUplink.GetLevelDescription(i+1);

				// The current-band marker is activated only while the rows are being created.
				if (scrollElement.atLevelImage != null && index == i) {
					scrollElement.atLevelImage.gameObject.SetActive(true);
				}
			}
		}
		StartCoroutine (SnapScrollRect (index));
	}

	IEnumerator SnapScrollRect(int band) {
		// Waiting for the end of the frame lets the newly added rows lay out before the scroll
		// position is set.
		yield return UnityUtils.WaitEndOfFrame;

		if (scrollRect != null) {
			// For example, band 4 gives y = 4/8 = 0.5 and sets the position to 0.5. Bands 0 and 1
			// snap to the top, where 1 is the top.
			if (band > 1) {
				float y = (float)band / numberOfRadarLevels;
				var pos = new Vector2();
				pos.y = 1f - y;
				scrollRect.normalizedPosition = pos;
			} else {
				scrollRect.normalizedPosition = Vector2.one;
			}
		}

	}

	private void SetBackgroundColor(GameObject gameObject, bool alternateColor){
		gameObject.GetComponent<Image>().color = alternateColor ? TextUtils.evenColor : TextUtils.oddColor;
	}

	public void OnExtendedInfoButtonBackClick()
	{
		ActivityManager.Back();
	}

	public override bool BlockInput ()
	{
		return true;
	}

}
