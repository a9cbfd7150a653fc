/*
 * Drives the mothership UI from two sources of state: the location held in the realm grid cache
 * and the location held by the securables controller. Grid state is copied and merged into the
 * securable location (lock times and alliance control entries), and the grid state then chooses
 * which of three panels to open. Alliance entries that lack names are filled in from realm grid
 * data, the alliance cache, the current player's own alliance, or a march by that alliance. Grid
 * data and securables for the realm must already be loaded before the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

using BelsaNex.ClientUnity.Data;
using MeltaTro.Data;
using MeltaTro.Utils;
using BelsaNex.ClientUnity.Activity;


namespace Scripts.UI.Wonder
{
	/// <summary>
	/// This is collection of common util functions for handling wonder states and ui between panels
	/// </summary>
	public static class WonderUtils
	{
		/// <summary>
		/// The merge into the securable location runs before any panel is initialised, so each
		/// panel receives the updated location. Missing grid data or securables raise a
		/// NullReferenceException, but a missing UI controller only causes an early return after
		/// the merge has already taken place.
		/// </summary>
		public static void ShowMothershipPanel(long realmUid)
		{
			// Support only one mothership now
			RealmController realmController = RealmController.Get();
			RealmCache realmCache = realmController.GetRealmCache(realmUid);

			TileMold mothershipTile = GetMothershipTile();
			RealmGridData gridData = realmCache.GetGridDataFromTile(mothershipTile.x, mothershipTile.y);
			Location secureLocation = WorldMapSecurableController.Get(realmUid).GetMothership();

			if (gridData == null) {
				throw new System.NullReferenceException("Request grid data before showing mothership panel");
			}
			if (secureLocation == null) {
				throw new System.NullReferenceException("Request securables before showing mothership panel");
			}

			// When the grid holds no location at the mothership tile, nothing is copied or merged
			// and the securable location is passed to the panel unchanged.
			Location motherShiptLocationState = gridData.GetLocationAt(mothershipTile.x, mothershipTile.y);
			if (motherShiptLocationState != null) {
				WonderUtils.CopyLocationState(motherShiptLocationState, secureLocation);
				WonderUtils.MergeAllianceControl(realmUid, motherShiptLocationState, secureLocation);
			}

			UIController uiController = UIController.GetUIController();
			if (uiController == null) {
				return;
			}

			// The panel is chosen from the grid-side location rather than from the merged
			// securable location. Secured opens the secured panel with the realm id; NoneSecured
			// opens the contested panel with the grid data.
			MothershipStatusType status = AllianceUtils.GetMothershipState(motherShiptLocationState);
			if (status == MothershipStatusType.Secured) {
				GameObject securedPanelRoot = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.securedWonderPanel);
				WonderSecuredPanel securedPanel = securedPanelRoot.GetComponent<WonderSecuredPanel>();
				if (securedPanel != null) {
					securedPanel.Init(realmUid, secureLocation);
					ActivityManager.Show(securedPanel, true);
				}
				else {
					LogUtils.LogWarning("Unable to show secured panel");
				}
			}
			else if (status == MothershipStatusType.NoneSecured)
			{
				GameObject contestedPanelRoot = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.contestedWonderPanel);
				WonderContestedPanel contestedPanel = contestedPanelRoot.GetComponent<WonderContestedPanel>();
				if (contestedPanel != null) {
					contestedPanel.Init(secureLocation, gridData);
					ActivityManager.Show(contestedPanel, true);
				}
				else {
					LogUtils.LogWarning("Unable to show contested panel");
				}
			}
			else {
				// Any status other than Secured or NoneSecured opens the controlled panel.
				GameObject controlledPanelRoot = uiController.wonderPanelContainer.GetObject(uiController.wonderPanelContainer.controlledWonderPanel);
				WonderControlledPanel controlledPanel = controlledPanelRoot.GetComponent<WonderControlledPanel>();
				if (controlledPanel != null) {
					controlledPanel.Init(secureLocation, gridData);
					ActivityManager.Show(controlledPanel, true);
				}
				else {
					LogUtils.LogWarning("Unable to show controlled panel");
				}
			}
		}

		/// <summary>
		/// Copies wonder state fields from source to target
		/// </summary>
		public static void CopyLocationState(Location source, Location target)
		{
			// Null on either side is ignored silently. Only the two time fields are copied, and
			// the alliance control list is left untouched.
			if (source == null || target == null) {
				return;
			}

			target.LockTime = source.LockTime;
			target.LastActivateTime = source.LastActivateTime;
		}

		/// <summary>
		/// Copies silo state fields from source to target
		/// </summary>
		public static void CopySiloState(Location source, Location target, long realmUid)
		{
			// Compared with CopyLocationState, this also copies ExpireTime and the alliance
			// control entries, and a null argument is logged as an error rather than ignored.
			if (source == null || target == null) {
				LogUtils.LogError("Invalid silo state");
				return;
			}

			target.LockTime = source.LockTime;
			target.LastActivateTime = source.LastActivateTime;
			target.ExpireTime = source.ExpireTime;

			// Entries are matched by alliance id. An unmatched source entry is appended to the end
			// of the target list, whereas MergeAllianceControl inserts at the source index. An
			// existing entry only has its points updated, and target entries that are absent from
			// the source are kept.
			foreach (AllianceControl sourceAllianceControl in source.allianceControl) {
				AllianceControl targetAllianceControl = target.GetAllianceControl(sourceAllianceControl.Alliance);
				if (targetAllianceControl == null) {
					AllianceControl newAllianceControl = new AllianceControl("alliance_control", "alliance_control");
					newAllianceControl.Points = sourceAllianceControl.Points;
					newAllianceControl.Alliance = sourceAllianceControl.Alliance;
					newAllianceControl.networkAllianceIcon = sourceAllianceControl.networkAllianceIcon;
					newAllianceControl.networkAllianceName = sourceAllianceControl.networkAllianceName;
					newAllianceControl.networkAllianceTag = sourceAllianceControl.networkAllianceTag;

					// If the source entry already carried a name, PopulateAllianceControl returns
					// at once, so it only fills copies whose name is still null.
					PopulateAllianceControl(newAllianceControl, realmUid, target.X, target.Y);

					target.allianceControl.Add(newAllianceControl);
				}
				else if (targetAllianceControl.Points != sourceAllianceControl.Points) {
					targetAllianceControl.Points = sourceAllianceControl.Points;
				}
			}
		}

		/// <summary>
		/// Looks up the alliance in this order: the realm grid cell that contains the location,
		/// then the alliance system cache without a network lookup, then the current player's own
		/// alliance. If all three fail, it falls back to any march by that alliance. The march path
		/// sets only the name and the tag, not the icon, and if nothing is found the fields stay
		/// null.
		/// </summary>
		private static void PopulateAllianceControl(AllianceControl allianceControl, long realmUid, int locationX, int locationY)
		{
			if (allianceControl.networkAllianceName != null) {
				return;
			}

			RealmController realmController = RealmController.Get();
			// GetGrid converts the location's coordinates into the grid cell coordinates that
			// GetGridData expects.
			RealmVectorStruct realmVector = realmController.GetGrid(locationX, locationY);

			RealmCache cache = realmController.GetRealmCache(realmUid);
			RealmGridData realmGridData = cache.GetGridData(realmVector.x, realmVector.y);

			Alliance alliance = null;
			if (realmGridData != null) {
				alliance = realmGridData.GetAlliance(allianceControl.Alliance);
			}

			if (alliance == null) {
				//if not in realm data, look for alliance from cache
				GameSession session = GameSession.GetCurrentSession();
				AllianceContainer container = session.GetAllianceSystemCache().GetContainer(allianceControl.Alliance);
				alliance = container.GetCachedAllianceWithoutLookup();

				Player player = Player.GetCurrentPlayer();
				// The player's alliance is used only when its unique id equals the entry's
				// alliance id and the cache had no record.
				if (alliance == null && player != null && player.allianceUID.GetUniqueId() == allianceControl.Alliance) {
					//if not found, see if its the players alliance id and then pull data from logged in player data
					alliance = player.NetworkAlliance;
				}
			}

			if (alliance != null) {
				allianceControl.networkAllianceIcon = alliance.Icon;
				allianceControl.networkAllianceName = alliance.Name;
				allianceControl.networkAllianceTag = alliance.Tag;
			}
			else {
				//try to find ownership by checking marches
				RealmMarchCache realmMarchCache = cache.GetMarchCache();
				RealmMarch realmMarch = realmMarchCache.GetMarchByAlliance(allianceControl.Alliance);
				// A march counts only if it carries a non-null alliance name.
				if (realmMarch != null && realmMarch.march.NetworkAllianceName != null) {
					allianceControl.networkAllianceName = realmMarch.march.NetworkAllianceName;
					allianceControl.networkAllianceTag = realmMarch.march.NetworkAllianceTag;
				}
			}
		}

		/// <summary>
		/// Does nothing when there is no location or no current player. Otherwise it fills every
		/// entry of the location's list in place.
		/// </summary>
		public static void PopulateAllianceControl(Location location, long realmUid)
		{
			if (location == null) {
				return;
			}

			var player = Player.GetCurrentPlayer();
			if (player == null) {
				return;
			}

			foreach (AllianceControl allianceControl in location.allianceControl) {
				PopulateAllianceControl(allianceControl, realmUid, location.X, location.Y);
			}
		}

		/// <summary>
		/// Merges source to target by updating and copying missing fields.
		/// </summary>
		public static void MergeAllianceControl(long realmUid, Location source, Location target)
		{
			if (source == null || target == null) {
				return;
			}

			// Known alliances get their points updated. An unknown one is added only if realm grid
			// data knows it, at its place in the source list, whose first entry is the leading
			// alliance; entries absent from the source stay.
			foreach (AllianceControl sourceAllianceControl in source.allianceControl) {
				AllianceControl targetAllianceControl = target.GetAllianceControl(sourceAllianceControl.Alliance);
				if (targetAllianceControl != null) {
					//update alliance state
					if (sourceAllianceControl.Points != targetAllianceControl.Points) {
						targetAllianceControl.Points = sourceAllianceControl.Points;
					}
				}
				else {
					//populate alliance control fields
					RealmController realmController = RealmController.Get();
					// The grid cell is looked up again for each alliance missing from the target,
					// always from the source location's coordinates.
					RealmVectorStruct realmVector = realmController.GetGrid(source.X, source.Y);

					RealmCache cache = realmController.GetRealmCache(realmUid);
					RealmGridData realmGridData = cache.GetGridData(realmVector.x, realmVector.y);
					if (realmGridData != null) {
						Alliance allianceData = realmGridData.GetAlliance(sourceAllianceControl.Alliance);
						if (allianceData != null) {
							// Create new allianceControl based on info from realmGridData
							AllianceControl newAllianceControl = new AllianceControl("alliance_control", "alliance_control");
							newAllianceControl.Points = sourceAllianceControl.Points;
							newAllianceControl.Alliance = sourceAllianceControl.Alliance;
							newAllianceControl.networkAllianceIcon = allianceData.Icon;
							newAllianceControl.networkAllianceName = allianceData.Name;
							newAllianceControl.networkAllianceTag = allianceData.Tag;

							// Example: with source [A, B, C] and target [B], A is inserted at
							// index 0, giving [A, B]. B then has its points updated. C has index 2
							// and the target count is 2, so min(2, 2) = 2 appends it, giving [A,
							// B, C]. The clamp keeps the index from ever exceeding Count, which
							// would make Insert throw.
							target.allianceControl.Insert(Mathf.Min(source.allianceControl.IndexOf(sourceAllianceControl), target.allianceControl.Count), newAllianceControl);
						}
					}
				}
			}
		}

		/// <summary>
		/// Reads only the grid-side location and returns null, instead of throwing, when there is
		/// no realm controller or no cached grid data for the tile.
		/// </summary>
		public static Location GetMotherShipFromCache(long realmUid)
		{
			TileMold mothershipTile = GetMothershipTile();

			RealmController realmController = RealmController.Get();
			if (realmController == null) {
				return null;
			}

			RealmCache cache = realmController.GetRealmCache(realmUid);
			RealmGridData gridData = cache.GetGridDataFromTile(mothershipTile.x, mothershipTile.y);
			return (gridData != null) ? gridData.GetLocationAt(mothershipTile.x, mothershipTile.y) : null;
		}

		/// <summary>
		/// The mothership position is the first valid tile of the "mothership" location mold. The
		/// method returns null when the mold lists no tiles.
		/// </summary>
		public static TileMold GetMothershipTile()
		{
			LocationMold locMold = MoldManager.Get().GetMold<LocationMold>("mothership");
			TileMold[] tiles = locMold.valid_tiles;
			if (tiles == null || tiles.Length == 0) {
				return null;
			}
			return tiles[0];
		}

		/// <summary>
		/// Treats entry 0 as the leading alliance, so the list must contain at least one entry. A
		/// tag of "ABC" is shown as "(ABC)", coloured according to its relation to the current
		/// player.
		/// </summary>
		public static void UpdateLeadingAllianceInfo(Location mothership, Text allianceName, Text allianceTag)
		{
			AllianceControl allianceControl = mothership.allianceControl[0];
			allianceName.text = allianceControl.networkAllianceName;
			allianceTag.text = "(" + allianceControl.networkAllianceTag + ")";
			allianceTag.color = AllianceUtils.AllianceColor(Player.GetCurrentPlayer(), allianceControl.networkAllianceTag);
		}

		/// <summary>
		/// The "title_lock" value is read as seconds by the cooldown panel. 3600 is passed as the
		/// default to GetInteger and is also returned when there is no server config.
		/// </summary>
		public static int GetTitleLockTime()
		{
			BelsaNex.ClientUnity.Config.Server.ServerConfig serverConfig = GameSession.GetCurrentServerConfig();
			return serverConfig != null ? serverConfig.GetInteger("title_lock", 3600) : 3600;
		}
	}
}
