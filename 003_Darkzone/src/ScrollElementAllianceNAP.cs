/*
 * Shows one alliance pact entry with the alliance's name and tag and how long ago it was added.
 * When the pact alliance is in a different realm from the player's home, the row also shows that
 * realm's name. An entry with an empty name or tag is treated as disbanded and shows only the
 * disbanded label and, if permitted, the remove button. When the realm name is not yet available,
 * the row subscribes to the realm cache's update event and unsubscribes in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Data.Utils;
using BelsaNex.ClientUnity.Localization;
using MeltaTro.Data;
using MeltaTro.Scene;

public class ScrollElementAllianceNap : MonoBehaviour
{

    public Text allianceName;
    public Text pactTime;
    public Button viewButton;
    public Button removeButton;

    public GameObject regionContainer;
    public Text regionName;

    public Text disbandedAllianceLabel;

    private NapAlliance napAlliance;

    private RealmCache subscribedRealmCache;

    public void Init(bool permissionToRemove, NapAlliance napAlliance)
    {
        this.napAlliance = napAlliance;

        if (IsAllianceDisbanded(napAlliance))
        {
            viewButton.gameObject.SetActive(false);
            removeButton.gameObject.SetActive(permissionToRemove);
            disbandedAllianceLabel.gameObject.SetActive(true);
            allianceName.gameObject.SetActive(false);
            pactTime.gameObject.SetActive(false);
        }
        else
        {
            if (!permissionToRemove)
            {
                // Without remove permission, the view button moves into the remove button's
                // position so no gap is left.
                viewButton.transform.position = removeButton.transform.position;
                removeButton.gameObject.SetActive(false);
            }

            allianceName.text = napAlliance.Name + " [" + napAlliance.Tag + "]";
            pactTime.text = string.Format(LanguageContext.GetScriptLanguageEntry("added_time_ago"), TimeUtils.GetTimeSince(napAlliance.AddedTime));

            HandleRegionDisplay();
        }
    }

    private void HandleRegionDisplay()
    {
        long playersRealmUID = Player.GetCurrentPlayer().HomeRealm;
        if(playersRealmUID != napAlliance.RealmUid)
        {
            regionContainer.SetActive(true);
            // Subscribes only when no name is available now; the "unknown" placeholder stays until
            // the event fires.
            if(!UpdateRealmName())
            {
                AddRealmNameListener();
            }
        }
        else
        {
            regionContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Returns whether a real name was found, so HandleRegionDisplay knows whether to wait for an
    /// update.
    /// </summary>
    private bool UpdateRealmName()
    {
        string realmName = GetRealmName();

        regionName.text = (realmName != null) ? realmName : LanguageContext.GetScriptLanguageEntry("unknown_text");

        return realmName != null;
    }

    private string GetRealmName()
    {
        GameScene gameScene = GameScene.Get();

        // Without a game scene there is no realm controller to ask, so the name counts as unknown.
        if (gameScene == null)
        {
            return null;
        }

        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(napAlliance.RealmUid);

        return (realmCache.Realm != null) ? realmCache.Realm.GetName() : null;
    }

    private void AddRealmNameListener()
    {
        GameScene gameScene = GameScene.Get();

        if (gameScene == null)
        {
            return;
        }

        RealmController realmController = RealmController.Get();
        RealmCache realmCache = realmController.GetRealmCache(napAlliance.RealmUid);

        // The subscription is removed when the row is destroyed.
        realmCache.RealmUpdateEvent += OnRealmNameRetrieved;
        // The cache is kept so OnDestroy unsubscribes from the same instance it subscribed to.
        subscribedRealmCache = realmCache;
    }

    private void OnRealmNameRetrieved(object sender, System.EventArgs e)
    {
        // The result is ignored; if the name is still missing, the placeholder remains and the row
        // stays subscribed.
        UpdateRealmName();
    }

    private void OnDestroy()
    {
        if (subscribedRealmCache != null)
        {
            subscribedRealmCache.RealmUpdateEvent -= OnRealmNameRetrieved;
            subscribedRealmCache = null;
        }
    }

    public void OnViewAllianceClick()
    {
        // The player's own alliance opens the information panel; any other alliance opens the join
        // panel.
        if (IsPlayersAlliance())
        {
            var allianceInformationPanel = UIController.GetUIController().mainHudPanel.allianceInformationPanel;
            allianceInformationPanel.SetAlliance(napAlliance.Alliance);

            BelsaNex.ClientUnity.Activity.ActivityManager.Show(allianceInformationPanel, false);
        }
        else
        {
            AllianceJoinPanel allianceJoinPanel = UIController.GetUIController().allianceJoinPanel.GetComponent<AllianceJoinPanel>();
            allianceJoinPanel.SetAlliance(napAlliance.Alliance);

            BelsaNex.ClientUnity.Activity.ActivityManager.Show(allianceJoinPanel, false);
        }
    }

    private bool IsPlayersAlliance()
    {
        Player player = Player.GetCurrentPlayer();
        if(player.HasAlliance() && player.allianceUID.GetUniqueId() == napAlliance.Alliance)
        {
            return true;
        }

        return false;
    }

    public void OnRemoveAllianceClick()
    {
        // The row removes itself only when the removal task reports success.
        AllianceNapRemoveTask task = new AllianceNapRemoveTask(napAlliance.Alliance);

        if (task.Execute())
        {
            Destroy(gameObject);
        }
    }

    private bool IsAllianceDisbanded(NapAlliance alliance)
    {
        return string.IsNullOrEmpty(alliance.Name) || string.IsNullOrEmpty(alliance.Tag);
    }
}
