/*
 * Shows either a region's name and population or a generic region map label. ShowRegion by id uses
 * cached realm data when present. Otherwise it hides all labels, requests the realm if no request
 * is already running, and listens on that cache until data arrives. It then unsubscribes and
 * displays the region.
 */
using BelsaNex.ClientUnity.Localization;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RegionInformationHUDPanel : MonoBehaviour
{
    public Text regionName;
    public Text populationLabel;
    public Text regionMapLabel;

    /// <summary>
    /// At most one cache is listened to; StopListeningForRealm clears it before each new
    /// subscription and on destroy.
    /// </summary>
    private RealmCache subscribedRealmCache;

    public void ShowRegionMap()
    {
        regionName.enabled = false;
        populationLabel.enabled = false;
        regionMapLabel.enabled = true;
    }

    public void ShowRegion(long realmUid)
    {
        RealmController realmController = RealmController.Get();
        if(realmController == null)
        {
            ShowRegionMap();
            return;
        }

        RealmCache realmCache = realmController.GetRealmCache(realmUid);
        MeltaTro.Data.Realm realm = realmCache.Realm;
        if(realm != null)
        {
            ShowRegion(realm);
        }
        else
        {
            regionName.enabled = false;
            populationLabel.enabled = false;
            regionMapLabel.enabled = false;

            if(!realmCache.IsRequestingRealm())
            {
                realmCache.RequestRealm();
            }
            StopListeningForRealm();
            subscribedRealmCache = realmCache;
            realmCache.RealmUpdateEvent += OnRealmUpdate;
        }
    }

    private void OnRealmUpdate(object sender, System.EventArgs e)
    {
        var realmCache = sender as RealmCache;
        // An update without realm data is logged and the subscription is kept, so a later update
        // can still display the region.
        if (realmCache == null || realmCache.Realm == null) // something went wrong
        {
            LogUtils.LogError("Unable to retrieve realm");
            return;
        }
        StopListeningForRealm();
        ShowRegion(realmCache.Realm);
    }

    private void OnDestroy()
    {
        StopListeningForRealm();
    }

    private void StopListeningForRealm()
    {
        if (subscribedRealmCache != null)
        {
            subscribedRealmCache.RealmUpdateEvent -= OnRealmUpdate;
            subscribedRealmCache = null;
        }
    }

    public void ShowRegion(MeltaTro.Data.Realm realm)
    {
        // Each label joins a localized prefix, a space and the value.
        regionName.text = LanguageContext.GetScriptLanguageEntry("region_colon") + " " + realm.GetName();
        populationLabel.text = LanguageContext.GetScriptLanguageEntry("region_population") +
            " " + RegionUtils.GetPopulationTranslatedEntry(realm.Population);

        regionName.enabled = true;
        populationLabel.enabled = true;
        regionMapLabel.enabled = false;
    }
}
