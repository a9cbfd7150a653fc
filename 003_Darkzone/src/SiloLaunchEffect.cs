/*
 * Plays a nuke launch from the silo at given map coordinates to a target point; the class is not a
 * component, so its coroutines run on the WorldMapController. With tracking, it locks and zooms
 * the camera to the silo, polls for that silo's SiloController every half second and runs DoNuke
 * once it is found, while a 5 s timeout unlocks the camera if the silo never appears. Without
 * tracking, LaunchNukeNoTracking plays the sequence with no camera moves and spawns the nuke at
 * the target even when no silo controller is found. The controller found by WaitForSilo is kept in
 * a field that DoNuke reads.
 */
using System.Collections;
using UnityEngine;
using static UnityUtils;

public class SiloLaunchEffect
{
    public static readonly float NukeHeightOffset = 70f;

    /// <summary>
    /// Silo map coordinates, used both for the camera zoom and to find the silo's controller.
    /// </summary>
    int siloX, siloY;
    Vector3 targetLocation;
    readonly bool track;
    SiloController siloController;
    /// <summary>
    /// Handle to the running SiloTimeout so WaitForSilo can cancel it once the silo appears.
    /// </summary>
    Coroutine siloTimeoutRoutine;

    public SiloLaunchEffect(int siloX, int siloY, Vector3 targetLocation, bool track)
    {
        this.siloX = siloX;
        this.siloY = siloY;
        this.targetLocation = targetLocation;
        this.track = track;

        if (track)
        {
            WorldMapController worldMapController = WorldMapController.Get();
            // Timeout and polling start together; whichever finishes first decides whether
            // SiloTimeout or DoNuke unlocks the camera.
            siloTimeoutRoutine = worldMapController.StartCoroutine(SiloTimeout());
            worldMapController.StartCoroutine(WaitForSilo());

            WorldSelectionController selectionController = WorldSelectionController.GetSelectionController();
            // Selection is cleared and the camera locked before zooming; it stays locked until
            // SiloTimeout or DoNuke unlocks it.
            selectionController.selection.Deselect();
            CameraController cameraController = (CameraController)selectionController.GetCameraController();
            cameraController.LockCamera();
            worldMapController.ZoomToLocation(siloX, siloY);
        }
        else
        {
            WorldMapController worldMapController = WorldMapController.Get();
            worldMapController.StartCoroutine(LaunchNukeNoTracking());
        }
    }

    IEnumerator LaunchNukeNoTracking()
    {
        WorldMapController worldMapController = WorldMapController.Get();
        SiloController siloController = worldMapController.GetSiloLocation(siloX, siloY);
        SiloWorldResources siloResources = ResourceManager.GetSiloResources();
        // Door 1 or 2; the int Random.Range excludes its upper bound.
        int activeMissileDoor = UnityEngine.Random.Range(1, 3);

        // With no silo controller the warning lights, the launch and their 9 s of waits are
        // skipped, but the falling nuke and explosion still appear at the target.
        if (siloController != null)
        {
            if (track)
            {
                worldMapController.cameraController.SnapCameraPosition(siloController.GetPosition());
                worldMapController.TriggerWorldUpdate();
            }

            siloController.ToggleWarningLights(activeMissileDoor, true);
            yield return new WaitForSeconds(5);
            siloController.LaunchMissile(activeMissileDoor);
            yield return new WaitForSeconds(4f);
        }

        if (track)
        {
            worldMapController.cameraController.SnapCameraPosition(targetLocation);
            worldMapController.TriggerWorldUpdate();
            yield return new WaitForSeconds(1f);
        }

        if (siloController != null)
        {
            siloController.ToggleWarningLights(activeMissileDoor, false);
        }

        UnityEngine.Object.Instantiate(siloResources.fallingNukePrefab, targetLocation, Quaternion.identity);
        yield return new WaitForSeconds(1.1f);
        UnityEngine.Object.Instantiate(siloResources.nukeExplosionPrefab, targetLocation, Quaternion.identity);
    }

    IEnumerator SiloTimeout()
    {
        // Fires 5 s after construction unless WaitForSilo has already stopped it by finding the
        // silo.
        yield return new WaitForSeconds(5f);

        // One test for located is in destroyed state w null mapController
        WorldMapController worldMapController = WorldMapController.Get();
        if (worldMapController != null)
        {
            worldMapController.StopCoroutine(WaitForSilo());
            CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
            // Releases the camera locked by the constructor when the silo was not found in time.
            cameraController.UnlockCamera();
        }
    }

    public IEnumerator WaitForSilo()
    {
        // Polls every WaitHalfSecond until a controller exists at the silo's coordinates; the loop
        // ends once the field is set, right after DoNuke has been started.
        while (siloController == null)
        {
            WorldMapController worldMapController = WorldMapController.Get();
            if (worldMapController == null)
            {
                // Without a world map, polling stops and no launch happens.
                yield break;
            }
            siloController = worldMapController.GetSiloLocation(siloX, siloY);
            if (siloController != null)
            {
                if (siloTimeoutRoutine != null)
                {
                    // The silo was found, so the timeout must not unlock the camera in the middle
                    // of the sequence.
                    worldMapController.StopCoroutine(siloTimeoutRoutine);
                }
                worldMapController.StartCoroutine(DoNuke(targetLocation));
            }
            else
            {
                yield return WaitHalfSecond;
            }
        }
    }

    public IEnumerator DoNuke(Vector3 targetPos)
    {
        // Guards calls made before WaitForSilo has found the silo.
        if (siloController == null)
        {
            yield break;
        }

        SiloWorldResources siloResources = ResourceManager.GetSiloResources();
        int activeMissileDoor = UnityEngine.Random.Range(1, 3);
        WorldMapController worldMapController = WorldSelectionController.GetSelectionController().controller;
        worldMapController.cameraController.SnapCameraPosition(siloController.GetPosition());
        worldMapController.TriggerWorldUpdate();

        siloController.ToggleWarningLights(activeMissileDoor, true);
        yield return new WaitForSeconds(5);
        siloController.LaunchMissile(activeMissileDoor);
        yield return new WaitForSeconds(4f);
        worldMapController.cameraController.SnapCameraPosition(targetPos);
        worldMapController.TriggerWorldUpdate();
        CameraController cameraController = (CameraController)WorldSelectionController.GetSelectionController().GetCameraController();
        // The camera is unlocked as soon as the view reaches the target, before the falling nuke
        // and explosion spawn 1 s and 2.1 s later.
        cameraController.UnlockCamera();
        yield return new WaitForSeconds(1f);
        siloController.ToggleWarningLights(activeMissileDoor, false);
        UnityEngine.Object.Instantiate(siloResources.fallingNukePrefab, targetPos, Quaternion.identity);
        yield return new WaitForSeconds(1.1f);
        UnityEngine.Object.Instantiate(siloResources.nukeExplosionPrefab, targetPos, Quaternion.identity);
    }
}
