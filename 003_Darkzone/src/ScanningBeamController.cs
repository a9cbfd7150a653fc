/*
 * Animates a scanning effect. Each frame it scrolls the mesh's texture coordinates vertically and
 * moves two beam transforms toward random local targets. Start takes a snapshot of the mesh's
 * original UVs. Every frame the scrolled set is rebuilt from that snapshot, not from the previous
 * frame, so the offset stays a single value that wraps.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScanningBeamController : MonoBehaviour
{
    public SkinnedMeshRenderer meshRenderer;

    public Transform beamLeft;
    public Transform beamRight;

    public float uvScrollSpeed = 1f;

    /// <summary>
    /// This offset is added to every original v coordinate. ScrollUVs keeps it within (0, 1] by
    /// subtracting 1 once it passes 1.
    /// </summary>
    private float currentUVScrollPosition = 0.5f;

    private List<Vector2> originalUVs = new List<Vector2>();
    private List<Vector2> scrollUVs = new List<Vector2>();

    public float leftXMin = -10f;
    public float leftXMax = 20f;

    public float leftYMin = -50f;
    public float leftYMax = 100f;

    public float rightXMin = -10f;
    public float rightXMax = 20f;

    public float rightYMin = -50f;
    public float rightYMax = 100f;

    private Vector3 leftTargetPosition = Vector3.zero;
    private Vector3 rightTargetPosition = Vector3.zero;

    public float beamSpeed = 40f;

    void Start()
    {
        for (int i = 0; i < meshRenderer.sharedMesh.uv.Length; i++) {
            originalUVs.Add(meshRenderer.sharedMesh.uv[i]);
            scrollUVs.Add(meshRenderer.sharedMesh.uv[i]);
        }

        leftTargetPosition = beamLeft.transform.localPosition;
        rightTargetPosition = beamRight.transform.localPosition;
    }

    void Update()
    {
        ScrollUVs();
        MoveBeams();
    }

    private void ScrollUVs() {
        currentUVScrollPosition += uvScrollSpeed * Time.deltaTime;

        if (currentUVScrollPosition > 1f) {
            currentUVScrollPosition -= 1;
        }

        for (int i = 0; i < scrollUVs.Count; i++) {
            Vector2 original = originalUVs[i];
            original.y += currentUVScrollPosition;
            scrollUVs[i] = original;
        }

        // Assigns to sharedMesh, so the scroll applies to the mesh asset itself and therefore to
        // every renderer using that mesh.
        meshRenderer.sharedMesh.uv = scrollUVs.ToArray();
    }

    private void MoveBeams() {
        // Each beam moves beamSpeed units per second in a straight line. Once it is within one
        // frame's step of its target (e.g. 40 × 0.016 ≈ 0.64 units), it picks a new target without
        // snapping onto the old one.
        if (Vector3.Distance(beamLeft.transform.localPosition, leftTargetPosition) > (beamSpeed * Time.deltaTime)) {
            beamLeft.transform.localPosition += Vector3.Normalize(leftTargetPosition - beamLeft.transform.localPosition) * (beamSpeed * Time.deltaTime);
        }
        else {
            // Keeps the target's current y. The fields named YMin and YMax bound the z coordinate.
            leftTargetPosition = new Vector3(Random.Range(leftXMin, leftXMax), leftTargetPosition.y, Random.Range(leftYMin, leftYMax));
        }

        if (Vector3.Distance(beamRight.transform.localPosition, rightTargetPosition) > (beamSpeed * Time.deltaTime)) {
            beamRight.transform.localPosition += Vector3.Normalize(rightTargetPosition - beamRight.transform.localPosition) * (beamSpeed * Time.deltaTime);
        }
        else {
            rightTargetPosition = new Vector3(Random.Range(rightXMin, rightXMax), rightTargetPosition.y, Random.Range(rightYMin, rightYMax));
        }
    }
}
