/*
 * Button that opens the mothership panel, shown only when the alliance passed to Init controls the
 * mothership. Init stores that alliance id, subscribes to the securable event and asks the
 * securable controller for data; the first event unsubscribes and sets the button's visibility. A
 * click finds the mothership in the current player's realm and uses the cached grid if it exists
 * and has not expired. Otherwise it requests the grid and shows a spinner until the response
 * arrives. It then updates the realm cache and opens the panel.
 */
using UnityEngine;
using UnityEngine.UI;

using MeltaTro.Data;
using Scripts.UI.Wonder;

public class AllianceMothershipButton : MonoBehaviour
{
    public Button button;
    public Image spinner;

    private long allianceUid;

    private void Start()
    {
        button.onClick.AddListener(OnMothershipButtonClick);
    }

    public void Init(long allianceUid)
    {
        this.allianceUid = allianceUid;

        PlayerEvents.HandlePlayerEvents(events => { events.SecurableEvent += OnMothershipEvent; });

        WorldMapSecurableController controller = WorldMapSecurableController.Get();
        controller.RequestSecurables();
    }

    private void OnMothershipButtonClick()
    {
        Player player = Player.GetCurrentPlayer();
        long realmUid = player.realmUID.GetUniqueId();

        RealmCache cache = RealmController.Get().GetRealmCache(realmUid);
        WorldMapSecurableController securableController = cache.GetSecurableController();

        Location mothership = securableController.GetMothership();
        if (mothership == null)
        {
            return;
        }

        RealmGridData mothershipGrid = cache.GetGridDataFromTile(mothership.GetX(), mothership.GetY());
        if (mothershipGrid == null || mothershipGrid.IsExpired())
        {
            // The request takes grid coordinates: tile coordinates divided by RealmGridSize with
            // integer division. For example, if RealmGridSize were 10, tile (57, 23) would request
            // grid (5, 2).
            RealmRetrieveGridTask task = new RealmRetrieveGridTask(realmUid, mothership.GetX() / RealmController.RealmGridSize,
                mothership.GetY() / RealmController.RealmGridSize);
            if (task.Execute())
            {
                task.GridResponseEvent += OnResponse;
                spinner.gameObject.SetActive(true);
            }
        }
        else
        {
            OnRealmGridRetrieval(mothershipGrid);
        }
    }

    private void OnResponse(object sender, System.EventArgs e)
    {
        RealmGridData response = sender as RealmGridData;

        // The spinner is hidden only when the sender is RealmGridData.
        if (response != null)
        {
            OnRealmGridRetrieval(response);
            spinner.gameObject.SetActive(false);
        }
    }

    private void OnRealmGridRetrieval(RealmGridData gridData)
    {
        RealmController realmController = RealmController.Get();
        if (realmController != null && gridData != null)
        {
            RealmCache cache = realmController.GetRealmCache(gridData.realmUid);
            // Storing the grid in the realm cache lets later clicks use it without a request until
            // it expires.
            cache.UpdateGridData(gridData);

            WonderUtils.ShowMothershipPanel(gridData.realmUid);
        }
    }

    private void OnMothershipEvent(object sender, System.EventArgs e)
    {
        // Unsubscribes on the first securable event, so visibility is computed once for each Init.
        PlayerEvents.HandlePlayerEvents(events => { events.SecurableEvent -= OnMothershipEvent; });

        HandleMothershipButton();
    }

    private void HandleMothershipButton()
    {
        Location mothership = WorldMapSecurableController.Get().GetMothership();
        if (mothership == null)
        {
            button.gameObject.SetActive(false);
            return;
        }
        
        var allianceControls = mothership.allianceControl;
        // Only the first entry of allianceControl is compared with the stored alliance id. A null
        // or empty list hides the button.
        bool allianceControlsMothership = allianceControls != null &&
                                          allianceControls.Count > 0 &&
                                          allianceControls[0].Alliance == allianceUid;

        button.gameObject.SetActive(allianceControlsMothership);
    }
}
