/*
 * Shows or hides a HUD marker depending on whether the player's realm is shutting down, checked
 * once on Start. If the realm is not cached yet, it requests the realm and sets the marker from
 * the update event. The view button opens the region transfer info panel for the cached realm.
 */
using MeltaTro.Data;
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Scene;

using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework;
using BelsaNex.ClientFramework.Utils;

public class RegionMergeHUDPanel : MonoBehaviour
{
	public GameObject regionMergeObject;
	
	void Start()
	{
		CheckForRealmShutdown();
	}

	// Realm info button
	public void OnViewRegionsClick()
	{
		long realmUid = Player.GetCurrentPlayer().realmUID.GetUniqueId();
		RealmCache realmCache = RealmController.Get().GetRealmCache( realmUid );

		// Open region transfer panel
		UIController uiController = UIController.GetUIController();

		RegionTransferInfoPanel regionTransferPanel = uiController.mainHudPanel.regionTransferInfoPanel;
		regionTransferPanel.Init( realmCache.Realm );
		ActivityManager.Show( regionTransferPanel );
	}

	public void CheckForRealmShutdown()
	{
		Player player = Player.GetCurrentPlayer();

		// Without a realm id there is no merge to show, so the marker is hidden.
		if ( !player.realmUID.HasUniqueId() ) {
			regionMergeObject.SetActive( false );
			return;
		}

		long realmUid = player.realmUID.GetUniqueId();
		RealmCache realmCache = RealmController.Get().GetRealmCache( realmUid );

		var realm = realmCache.Realm;

		if ( realm != null ) {
			regionMergeObject.SetActive( realm.Shutdown );
		}
		else {
			if ( !realmCache.IsRequestingRealm() ) {
				realmCache.RequestRealm();
			}

			realmCache.RealmUpdateEvent += OnRealmInitialUpdate;
		}
	}

	private void OnRealmInitialUpdate( object sender, System.EventArgs e )
	{
		// The update can arrive after this component is destroyed, and then it must not touch the
		// marker.
		if ( this.IsDestroyed() ) {
			return;
		}

		RealmCache realmCache = sender as RealmCache;
		// Unsubscribing here makes the handler run only once for each pending request.
		if ( realmCache != null ) {
			realmCache.RealmUpdateEvent -= OnRealmInitialUpdate;
		}

		if ( realmCache == null || realmCache.Realm == null ) {
			LogUtils.LogError( "Unable to retrieve realm" );
			return;
		}

		if (regionMergeObject != null )
		{
			regionMergeObject.SetActive( realmCache.Realm.Shutdown );
		}
	}
}
