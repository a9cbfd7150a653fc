/*
 * Plays a dropship fly-over when the network reports that one of the current player's fortress
 * cities was scouted. Start subscribes to the session's notification events and OnDestroy
 * unsubscribes. The handler filters for scouted march notifications, looks up the target city,
 * sets the dropship sprite for the carrier and calls BeginScoutEffect. Update then moves the
 * object in a straight line from startPosition toward endPosition. EndScoutEffect turns the
 * scanning beams off and puts the object back at the start.
 */
using UnityEngine;
using UnityEngine.UI;
using MeltaTro.Data;
using Assets.Scripts.Utils;

public class ScoutEffectController : MonoBehaviour
{
    public Image dropshipSprite;
    public ScanningBeamController scanningBeamController;

    ScoutEffectState scoutState;

    public float traverseSpeed = 30f;

    public Vector3 startPosition = new Vector3(-1800, 950, 945);
    public Vector3 endPosition = new Vector3(700, -650, 945);

    public void Start() {
        GameSession session = GameSession.GetCurrentSession();

        if (session != null) {
            // If there is no session at Start, nothing is subscribed, so this instance never
            // reacts to scouting.
            session.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
        }
    }

    public void OnDestroy() {
        GameSession session = GameSession.GetCurrentSession();
        if (session != null) {
            session.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
        }
    }

    private void OnNotificationEvent(object sender, System.EventArgs e) {
        NetworkNotificationEvent notificationEvent = e as NetworkNotificationEvent;
        if (notificationEvent != null
            && notificationEvent.BaseNotification.NotificationType == NotificationType.March 
            && notificationEvent.BaseNotification.source == NotificationSource.Scouted) {

            // The cast depends on the type and source checks above to pick out scouted
            // notifications.
            ScoutedNotification scoutedNotification = (ScoutedNotification)notificationEvent.BaseNotification;

            Player player = Player.GetCurrentPlayer();
            if (player == null) {
                return;
            }

            City city = player.GetCity(scoutedNotification.destinationX, scoutedNotification.destinationY);
            if (city == null) {
                LogUtils.LogWarning("Enemy Scout sent to invalid city.");
                return;
            }

            // Scouting of any city type other than FORTRESS is ignored without a warning.
            CityType cityType = EnumUtils.GetCityType(city.Subtype);
            if (cityType != CityType.FORTRESS) {
                return;
            }

            CarrierType carrierType = EnumUtils.GetCarrierType(scoutedNotification.carrierSubtype);
            dropshipSprite.sprite = ResourceManager.GetDropshipSpriteResource(carrierType, scoutedNotification.carrierLevel, true);
            BeginScoutEffect();
        }
    }

    public void BeginScoutEffect() {
        // A second scouting report during a fly-over only swaps the sprite, because the sprite is
        // set before this check. The current run carries on from where it is.
        if (scoutState != ScoutEffectState.Scouting) {
            scanningBeamController.enabled = true;
            scoutState = ScoutEffectState.Scouting;
            transform.localPosition = startPosition;
        }
    }

    public void Update() {
        switch (scoutState) {
            case ScoutEffectState.Scouting:
                // The direction is fixed by the two endpoints, not by the current position. With
                // the defaults the path is 2500 by -1600 units, about 2968 long, so at 30 units
                // per second a run takes about 99 seconds.
                Vector3 toTarget = (endPosition - startPosition);
                Vector3 direction = Vector3.Normalize(toTarget);

                Vector3 movement = direction * traverseSpeed * Time.deltaTime;
                transform.localPosition += movement;

                // The tolerance is two frames of movement, e.g. 1 unit at 60 frames per second.
                // Either check ends the run.
                float closeDist = traverseSpeed * 2 * Time.deltaTime;
                if (UnityMathUtils.IsBeyondEnd(startPosition, endPosition, transform.localPosition)) {
                    EndScoutEffect();
                }
                else if(UnityMathUtils.IsInRadius(transform.localPosition, endPosition, closeDist)) {
                    EndScoutEffect();
                }

                break;
        }
    }

    public void EndScoutEffect() {
        scanningBeamController.enabled = false;
        scoutState = ScoutEffectState.Idle;
        transform.localPosition = startPosition;
    }
}
