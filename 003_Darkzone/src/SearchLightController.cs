/*
 * Moves a searchlight spot between waypoints and keeps a beam stretched from sourcePosition to it.
 * A coroutine uses DOTween to move the local position to a waypoint, waits for the tween plus a
 * random pause, and then picks a random waypoint. Update re-aims and rescales the beam container
 * whenever the world position changes. ExecuteInEditMode makes this run in the editor as well.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

[ExecuteInEditMode]
public class SearchLightController : MonoBehaviour
{
    public SpriteRenderer beamSprite;
    public SpriteRenderer spotSprite;

    public GameObject beamContainer;

    public Vector3 sourcePosition;

    public Vector3[] waypoints;

    public float movementSpeed = 40;

    private static float ScaleFactor = 2.5f;
    private static float DistanceAddon = 15f;
    private static float MovementWaitMin = 1f;
    private static float MovementWaitMax = 5f;

    void Start() {
        StartCoroutine(MovementCoroutine());
    }

    private IEnumerator MovementCoroutine() {
        int currentIndex = 0;

        while (true) {
            // With no waypoints it just yields each frame and checks again.
            if (waypoints != null && currentIndex < waypoints.Length) {
                float distance = Vector3.Distance(waypoints[currentIndex], transform.localPosition);
                float duration = distance / movementSpeed;

                transform.DOLocalMove(waypoints[currentIndex], duration)
                    .SetEase(Ease.InOutQuad);

                // The next index is random and can repeat the current one. In that case the move
                // has zero length and only the pause follows.
                currentIndex = Random.Range(0, waypoints.Length);

                yield return new WaitForSeconds(duration + Random.Range(MovementWaitMin, MovementWaitMax));
            }
            else {
                yield return null;
            }
        }
    }

    private Vector3 lastPosition;

    private void Update() {
        UpdatePosition();
    }

    private void UpdatePosition() {
        if(transform.position != lastPosition) {
            lastPosition = transform.position;

            Vector3 difference = sourcePosition - transform.localPosition;
            beamContainer.transform.localPosition = new Vector3(difference.x, difference.y, 0);

            float distance = Vector3.Distance(sourcePosition, transform.localPosition) + DistanceAddon;
            // Scales the beam to span the distance plus 15 units. For example, distance 35 with a
            // beam scale y of 2 gives 50 / 5 = 10.
            float yScale = distance / (beamSprite.transform.localScale.y * ScaleFactor);
            beamContainer.transform.localScale = new Vector3(1, yScale, 1);

            // Subtracting 90 degrees points the container's local up axis along the difference. A
            // difference of (0, 10) gives atan2 of 90 and a z angle of 0.
            float zAngle = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg - 90;
            beamContainer.transform.localRotation = Quaternion.Euler(0, 0, zAngle);
        }
    }
}
