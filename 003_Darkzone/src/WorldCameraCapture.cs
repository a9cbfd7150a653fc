/*
 * Drives a capture camera from keys read in Update. B, N and M start or stop a free-flying run
 * whose heading comes from random picks, from a looping list of fixed phases, or from the movement
 * axes. Comma starts or stops a timed replay of base upgrades. BeginCapture and EndCapture bracket
 * every run: the first disables the regular camera controller and hides the canvas, and the second
 * restores both and stops all coroutines. Coroutines write targetDirection or advance the replay
 * counter, while Update moves the transform each frame from currentHeading and
 * trackingCameraSpeed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MeltaTro.Data;
using UnityEngine;
using Random = UnityEngine.Random;

public class WorldCameraCapture : MonoBehaviour
{
    /// <summary>
    /// Either Idle or Capturing. ToggleCaptureState reads it to choose between BeginCapture and
    /// EndCapture, and the direction coroutines loop only while it is Capturing.
    /// </summary>
    public CaptureCameraState cameraState;
    /// <summary>
    /// Set by the key pressed just before each toggle, so during a run it names the running mode.
    /// None marks the upgrade replay.
    /// </summary>
    private CaptureCameraMode cameraMode;
    public CameraController worldCameraController;
    public GameObject canvasObject;
    /// <summary>
    /// Each phase supplies a direction and a duration in seconds, and Fixed mode applies them in
    /// list order.
    /// </summary>
    public List<CaptureCameraPhase> fixedCameraPhases;
    /// <summary>
    /// Index of the next phase to apply. It wraps after the last entry and EndCapture resets it to
    /// 0.
    /// </summary>
    private int nextPhaseID;

    /// <summary>
    /// Eased copies of the axis input, used only in Controlled mode.
    /// </summary>
    private float currentHorizontal;
    private float currentVertical;

    /// <summary>
    /// The value EndCapture copies back into trackingCameraSpeed.
    /// </summary>
    private float defaultCameraSpeed =80;
    /// <summary>
    /// Units per second for capture movement. Starting from 80, comma steps it down to 20 and
    /// period steps it up to 300.
    /// </summary>
    private float trackingCameraSpeed =80;
    /// <summary>
    /// The largest change per second that MoveTowards allows in currentHeading and in the eased
    /// axis values.
    /// </summary>
    public float cameraTurnSpeed = 10;
    public float minTravelTime = 1;
    public float maxTravelTime = 3;

    private Vector3 targetDirection = new Vector3(1, 0, -1);
    /// <summary>
    /// Not reset between runs. On the first run it starts at length about 1.41, so the camera moves
    /// faster than with a unit heading until MoveTowards pulls it onto the normalized target.
    /// </summary>
    private Vector3 currentHeading = new Vector3(1, 0, -1);

    /// <summary>
    /// Counts ticks of the upgrade replay. The replay stops when it reaches maxStructures. It is
    /// reset to 0 each time the replay begins.
    /// </summary>
    private int spawned; 
    /// <summary>
    /// Number of replay ticks, taken from the home's structure count in BeginCapture.
    /// </summary>
    private int maxStructures; 


    private void Start()
    {
        // Waits for one vertical blank per frame, which ties the frame rate to the display
        // refresh.
        QualitySettings.vSyncCount = 1;

    }

    void Update()
    {
        // Comma is read twice in the same frame: here it lowers the speed, and below it toggles
        // the upgrade replay only while idle or during that replay, so a camera capture keeps running.
        if (Input.GetKeyUp(KeyCode.Comma)){
            // The lowest speed reached is 20: at 30 the check passes and the speed drops to 20,
            // where it stops.
            if (trackingCameraSpeed > 21){
                trackingCameraSpeed -= 10;
            }
        }
        if (Input.GetKeyUp(KeyCode.Period))
        {
            // The highest speed is 300: at 290 the check passes and the speed rises to 300.
            if (trackingCameraSpeed < 300)
            {
                trackingCameraSpeed += 10;
            }
        }

        // Each key sets the mode before toggling. Pressing B, N or M while capturing ends the
        // capture, whatever mode was running; comma ends only the upgrade replay.
        if (Input.GetKeyUp(KeyCode.B))
        {
            cameraMode = CaptureCameraMode.Random;
            ToggleCaptureState();
        }

        else if (Input.GetKeyUp(KeyCode.N))
        {
            cameraMode = CaptureCameraMode.Fixed;
            ToggleCaptureState();
        }
        else if (Input.GetKeyUp(KeyCode.M))
        {
            cameraMode = CaptureCameraMode.Controlled;
            ToggleCaptureState();
        }
        else if (Input.GetKeyUp(KeyCode.Comma) && (cameraState == CaptureCameraState.Idle || cameraMode == CaptureCameraMode.None))
        {
            cameraMode = CaptureCameraMode.None;
            ToggleCaptureState();
        }

        // Random and Fixed differ only in which coroutine writes targetDirection. The replay mode
        // moves no camera here, because its coroutine does all of its work.
        if (cameraState == CaptureCameraState.Capturing)
        {
            switch (cameraMode)
            {
                case CaptureCameraMode.Random:
                case CaptureCameraMode.Fixed:
                    UpdateCapturing();
                    break;
                case CaptureCameraMode.Controlled:
                    UpdateCapturingControlled();
                    break;
            }
        }
    }

    /// <summary>
    /// Every key goes through this one switch, so pressing a key a second time ends the run it
    /// started.
    /// </summary>
    private void ToggleCaptureState()
    {
        if (cameraState == CaptureCameraState.Idle)
        {
            BeginCapture();   
        }
        else
        {
            EndCapture();
        }
    }

    private void BeginCapture()
    {
        // Capturing is set before any coroutine starts, because the direction coroutines loop only
        // while it holds.
        cameraState = CaptureCameraState.Capturing;
        // The controller and canvas stay off until EndCapture turns them back on.
        worldCameraController.enabled = false;
        canvasObject.SetActive(false);

        switch (cameraMode)
        {
            case CaptureCameraMode.Random:
                StartCoroutine(ChooseNewRandomDirection());
                break;
            case CaptureCameraMode.Fixed:
                StartCoroutine(GetNextPhaseDirection());
                break;
            case CaptureCameraMode.None:
                // Every structure in the current home is set to level 1 and respawned with
                // resource index 0, so the replay starts from a bare base. maxStructures and
                // spawned are set before the coroutine starts because it reads them at once.
                var structureList = Player.GetCurrentHome().GetStructureList();
                maxStructures = structureList.Count;
                spawned = 0;
                for (int i = 0; i < structureList.Count; i++)
                {
                    var structure = structureList[i];
                    var slotController = SlotController.GetSlotController();
                    var slot = slotController.Get(structure.Slot.Subtype, structure.Position);
                    structure.Level = 1;
                    slot.ClearConstruction();
                    var resources = ResourceManager.GetStructureResource(structure.StructureType);
                    slot.SpawnStructure(structure, resources.GetByIndex(0, true));
                }
                // StartCoroutine runs the body up to its first yield inside this call, so the
                // first upgrade tick happens in this same frame.
                StartCoroutine(PopAndUpgradeStructuresNonRows());
                break;
        }
    }

    /// <summary>
    /// Ticks 0 to 10 each raise one group of slots to resource index 6. Ticks 11 to 21 raise the
    /// same groups, in the same order, to index 21, with 0.8 seconds between ticks. The loop runs
    /// maxStructures ticks rather than 22: with 15 structures it stops after tick 14, so only the
    /// groups of ticks 11 to 14 reach index 21.
    /// </summary>
    IEnumerator PopAndUpgradeStructures()
    {
        //spawned is 0 based
        int levelSeven = 6;
        int levelTwentyTwo = 21;

        while (spawned < maxStructures)
        {
            if (spawned == 0)
            {
                LevelStructure(SlotType.Exterior, 23, levelSeven);
                LevelStructure(SlotType.Exterior, 13, levelSeven);
                LevelStructure(SlotType.Exterior, 12, levelSeven);
                LevelStructure(SlotType.Network, 0, levelSeven);
            }

            else if (spawned == 1)
            {
                LevelStructure(SlotType.Exterior, 22, levelSeven);
                LevelStructure(SlotType.Exterior, 15, levelSeven);
                LevelStructure(SlotType.Exterior, 14, levelSeven);
            }

            else if (spawned == 2)
            {
                LevelStructure(SlotType.Exterior, 11, levelSeven);
                LevelStructure(SlotType.Exterior, 10, levelSeven);
                LevelStructure(SlotType.Turrets, 0, levelSeven);
                LevelStructure(SlotType.Turrets, 3, levelSeven);
            }

            else if (spawned == 3)
            {
                LevelStructure(SlotType.Exterior, 16, levelSeven);
                LevelStructure(SlotType.Exterior, 8, levelSeven);
                LevelStructure(SlotType.Exterior, 9, levelSeven);
                LevelStructure(SlotType.Factory, 0, levelSeven);
                LevelStructure(SlotType.Factory, 1, levelSeven);
                LevelStructure(SlotType.Factory, 2, levelSeven);
            }

            else if (spawned == 4)
            {
                LevelStructure(SlotType.Exterior, 17, levelSeven);
                LevelStructure(SlotType.Wall, 0, levelSeven);
                LevelStructure(SlotType.Interior, 6, levelSeven);
                LevelStructure(SlotType.Interior, 7, levelSeven);
                LevelStructure(SlotType.Interior, 10, levelSeven);
                LevelStructure(SlotType.Interior, 11, levelSeven);
            }

            else if (spawned == 5)
            {
                LevelStructure(SlotType.Headquarters, 0, levelSeven);
                LevelStructure(SlotType.Interior, 5, levelSeven);
                LevelStructure(SlotType.Interior, 4, levelSeven);
                LevelStructure(SlotType.Interior, 8, levelSeven);
                LevelStructure(SlotType.Interior, 9, levelSeven);
            }

            else if (spawned == 6)
            {
                LevelStructure(SlotType.Exterior, 6, levelSeven);
                LevelStructure(SlotType.Exterior, 7, levelSeven);
                LevelStructure(SlotType.Exterior, 18, levelSeven);
                LevelStructure(SlotType.Exterior, 19, levelSeven);
                LevelStructure(SlotType.Interior, 1, levelSeven);
                LevelStructure(SlotType.Interior, 2, levelSeven);
                LevelStructure(SlotType.Barracks, 2, levelSeven);
            }

            else if (spawned == 7)
            {
                LevelStructure(SlotType.Barracks, 0, levelSeven);
                LevelStructure(SlotType.Barracks, 1, levelSeven);
                LevelStructure(SlotType.Exterior, 20, levelSeven);
                LevelStructure(SlotType.Exterior, 21, levelSeven);
                LevelStructure(SlotType.Interior, 0, levelSeven);
                LevelStructure(SlotType.Interior, 3, levelSeven);
            }

            else if (spawned == 8)
            {
                LevelStructure(SlotType.Turrets, 0, levelSeven);
                LevelStructure(SlotType.Turrets, 1, levelSeven);
                LevelStructure(SlotType.Airstrip, 0, levelSeven);
            }

            else if (spawned == 9)
            {
                LevelStructure(SlotType.Exterior, 5, levelSeven);
                LevelStructure(SlotType.Exterior, 4, levelSeven);
                LevelStructure(SlotType.Exterior, 2, levelSeven);
                LevelStructure(SlotType.Exterior, 0, levelSeven);
            }

            else if (spawned == 10)
            {
                LevelStructure(SlotType.Exterior, 1, levelSeven);
                LevelStructure(SlotType.Exterior, 3, levelSeven);
            }

            // This second half repeats the groups of ticks 0 to 10, so tick n and tick n plus 11
            // touch the same slots.
            if (spawned == 11)
            {
                LevelStructure(SlotType.Exterior, 23, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 13, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 12, levelTwentyTwo);
                LevelStructure(SlotType.Network, 0, levelTwentyTwo);
            }

            else if (spawned == 12)
            {
                LevelStructure(SlotType.Exterior, 22, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 15, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 14, levelTwentyTwo);
            }

            else if (spawned == 13)
            {
                LevelStructure(SlotType.Exterior, 11, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 10, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 0, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 3, levelTwentyTwo);
            }

            else if (spawned == 14)
            {
                LevelStructure(SlotType.Exterior, 16, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 8, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 9, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 0, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 1, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 2, levelTwentyTwo);
            }

            else if (spawned == 15)
            {
                LevelStructure(SlotType.Exterior, 17, levelTwentyTwo);
                LevelStructure(SlotType.Wall, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 6, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 7, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 10, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 11, levelTwentyTwo);
            }

            else if (spawned == 16)
            {
                LevelStructure(SlotType.Headquarters, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 5, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 4, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 8, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 9, levelTwentyTwo);
            }

            else if (spawned == 17)
            {
                LevelStructure(SlotType.Exterior, 6, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 7, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 18, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 19, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 1, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 2, levelTwentyTwo);
                LevelStructure(SlotType.Barracks, 2, levelTwentyTwo);
            }

            else if (spawned == 18)
            {
                LevelStructure(SlotType.Barracks, 0, levelTwentyTwo);
                LevelStructure(SlotType.Barracks, 1, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 20, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 21, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 3, levelTwentyTwo);
            }

            else if (spawned == 19)
            {
                LevelStructure(SlotType.Turrets, 0, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 1, levelTwentyTwo);
                LevelStructure(SlotType.Airstrip, 0, levelTwentyTwo);
            }

            else if (spawned == 20)
            {
                LevelStructure(SlotType.Exterior, 5, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 4, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 2, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 0, levelTwentyTwo);
            }

            else if (spawned == 21)
            {
                LevelStructure(SlotType.Exterior, 1, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 3, levelTwentyTwo);
            }
            spawned += 1;

            // Waits follow ticks 0 to 20 only. Any tick past 21 matches no branch and runs in the
            // same frame as the one before it.
            if (spawned < 22){
                yield return new WaitForSeconds(0.8f);
            }
        }
        EndCapture();
    }

    /// <summary>
    /// Uses the same group order as PopAndUpgradeStructures, but each tick raises every group at
    /// once: tick 0 to index 6, tick 1 to 13, tick 2 to 17 and tick 3 to 21. Reaching index 21
    /// needs maxStructures of at least 4; with 3 the replay ends at index 17.
    /// </summary>
    IEnumerator PopAndUpgradeStructuresNonRows()
    {
        //spawned is 0 based
        int levelSeven = 6;
        int levelFourteen = 13;
        int levelEighteen = 17;
        int levelTwentyTwo = 21;

        while (spawned < maxStructures)
        {
            if (spawned == 0)
            {
                LevelStructure(SlotType.Exterior, 23, levelSeven);
                LevelStructure(SlotType.Exterior, 13, levelSeven);
                LevelStructure(SlotType.Exterior, 12, levelSeven);
                LevelStructure(SlotType.Network, 0, levelSeven);

                LevelStructure(SlotType.Exterior, 22, levelSeven);
                LevelStructure(SlotType.Exterior, 15, levelSeven);
                LevelStructure(SlotType.Exterior, 14, levelSeven);

                LevelStructure(SlotType.Exterior, 11, levelSeven);
                LevelStructure(SlotType.Exterior, 10, levelSeven);
                LevelStructure(SlotType.Turrets, 0, levelSeven);
                LevelStructure(SlotType.Turrets, 3, levelSeven);

                LevelStructure(SlotType.Exterior, 16, levelSeven);
                LevelStructure(SlotType.Exterior, 8, levelSeven);
                LevelStructure(SlotType.Exterior, 9, levelSeven);
                LevelStructure(SlotType.Factory, 0, levelSeven);
                LevelStructure(SlotType.Factory, 1, levelSeven);
                LevelStructure(SlotType.Factory, 2, levelSeven);

                LevelStructure(SlotType.Exterior, 17, levelSeven);
                LevelStructure(SlotType.Wall, 0, levelSeven);
                LevelStructure(SlotType.Interior, 6, levelSeven);
                LevelStructure(SlotType.Interior, 7, levelSeven);
                LevelStructure(SlotType.Interior, 10, levelSeven);
                LevelStructure(SlotType.Interior, 11, levelSeven);

                LevelStructure(SlotType.Headquarters, 0, levelSeven);
                LevelStructure(SlotType.Interior, 5, levelSeven);
                LevelStructure(SlotType.Interior, 4, levelSeven);
                LevelStructure(SlotType.Interior, 8, levelSeven);
                LevelStructure(SlotType.Interior, 9, levelSeven);

                LevelStructure(SlotType.Exterior, 6, levelSeven);
                LevelStructure(SlotType.Exterior, 7, levelSeven);
                LevelStructure(SlotType.Exterior, 18, levelSeven);
                LevelStructure(SlotType.Exterior, 19, levelSeven);
                LevelStructure(SlotType.Interior, 1, levelSeven);
                LevelStructure(SlotType.Interior, 2, levelSeven);
                LevelStructure(SlotType.Barracks, 2, levelSeven);

                LevelStructure(SlotType.Barracks, 0, levelSeven);
                LevelStructure(SlotType.Barracks, 1, levelSeven);
                LevelStructure(SlotType.Exterior, 20, levelSeven);
                LevelStructure(SlotType.Exterior, 21, levelSeven);
                LevelStructure(SlotType.Interior, 0, levelSeven);
                LevelStructure(SlotType.Interior, 3, levelSeven);

                LevelStructure(SlotType.Turrets, 0, levelSeven);
                LevelStructure(SlotType.Turrets, 1, levelSeven);
                LevelStructure(SlotType.Airstrip, 0, levelSeven);

                LevelStructure(SlotType.Exterior, 5, levelSeven);
                LevelStructure(SlotType.Exterior, 4, levelSeven);
                LevelStructure(SlotType.Exterior, 2, levelSeven);
                LevelStructure(SlotType.Exterior, 0, levelSeven);

                LevelStructure(SlotType.Exterior, 1, levelSeven);
                LevelStructure(SlotType.Exterior, 3, levelSeven);
            }
            else if (spawned == 1)
            {
                LevelStructure(SlotType.Exterior, 23, levelFourteen);
                LevelStructure(SlotType.Exterior, 13, levelFourteen);
                LevelStructure(SlotType.Exterior, 12, levelFourteen);
                LevelStructure(SlotType.Network, 0, levelFourteen);

                LevelStructure(SlotType.Exterior, 22, levelFourteen);
                LevelStructure(SlotType.Exterior, 15, levelFourteen);
                LevelStructure(SlotType.Exterior, 14, levelFourteen);

                LevelStructure(SlotType.Exterior, 11, levelFourteen);
                LevelStructure(SlotType.Exterior, 10, levelFourteen);
                LevelStructure(SlotType.Turrets, 0, levelFourteen);
                LevelStructure(SlotType.Turrets, 3, levelFourteen);

                LevelStructure(SlotType.Exterior, 16, levelFourteen);
                LevelStructure(SlotType.Exterior, 8, levelFourteen);
                LevelStructure(SlotType.Exterior, 9, levelFourteen);
                LevelStructure(SlotType.Factory, 0, levelFourteen);
                LevelStructure(SlotType.Factory, 1, levelFourteen);
                LevelStructure(SlotType.Factory, 2, levelFourteen);

                LevelStructure(SlotType.Exterior, 17, levelFourteen);
                LevelStructure(SlotType.Wall, 0, levelFourteen);
                LevelStructure(SlotType.Interior, 6, levelFourteen);
                LevelStructure(SlotType.Interior, 7, levelFourteen);
                LevelStructure(SlotType.Interior, 10, levelFourteen);
                LevelStructure(SlotType.Interior, 11, levelFourteen);

                LevelStructure(SlotType.Headquarters, 0, levelFourteen);
                LevelStructure(SlotType.Interior, 5, levelFourteen);
                LevelStructure(SlotType.Interior, 4, levelFourteen);
                LevelStructure(SlotType.Interior, 8, levelFourteen);
                LevelStructure(SlotType.Interior, 9, levelFourteen);

                LevelStructure(SlotType.Exterior, 6, levelFourteen);
                LevelStructure(SlotType.Exterior, 7, levelFourteen);
                LevelStructure(SlotType.Exterior, 18, levelFourteen);
                LevelStructure(SlotType.Exterior, 19, levelFourteen);
                LevelStructure(SlotType.Interior, 1, levelFourteen);
                LevelStructure(SlotType.Interior, 2, levelFourteen);
                LevelStructure(SlotType.Barracks, 2, levelFourteen);

                LevelStructure(SlotType.Barracks, 0, levelFourteen);
                LevelStructure(SlotType.Barracks, 1, levelFourteen);
                LevelStructure(SlotType.Exterior, 20, levelFourteen);
                LevelStructure(SlotType.Exterior, 21, levelFourteen);
                LevelStructure(SlotType.Interior, 0, levelFourteen);
                LevelStructure(SlotType.Interior, 3, levelFourteen);

                LevelStructure(SlotType.Turrets, 0, levelFourteen);
                LevelStructure(SlotType.Turrets, 1, levelFourteen);
                LevelStructure(SlotType.Airstrip, 0, levelFourteen);

                LevelStructure(SlotType.Exterior, 5, levelFourteen);
                LevelStructure(SlotType.Exterior, 4, levelFourteen);
                LevelStructure(SlotType.Exterior, 2, levelFourteen);
                LevelStructure(SlotType.Exterior, 0, levelFourteen);

                LevelStructure(SlotType.Exterior, 1, levelFourteen);
                LevelStructure(SlotType.Exterior, 3, levelFourteen);
            }
            else if (spawned == 2)
            {
                LevelStructure(SlotType.Exterior, 23, levelEighteen);
                LevelStructure(SlotType.Exterior, 13, levelEighteen);
                LevelStructure(SlotType.Exterior, 12, levelEighteen);
                LevelStructure(SlotType.Network, 0, levelEighteen);

                LevelStructure(SlotType.Exterior, 22, levelEighteen);
                LevelStructure(SlotType.Exterior, 15, levelEighteen);
                LevelStructure(SlotType.Exterior, 14, levelEighteen);

                LevelStructure(SlotType.Exterior, 11, levelEighteen);
                LevelStructure(SlotType.Exterior, 10, levelEighteen);
                LevelStructure(SlotType.Turrets, 0, levelEighteen);
                LevelStructure(SlotType.Turrets, 3, levelEighteen);

                LevelStructure(SlotType.Exterior, 16, levelEighteen);
                LevelStructure(SlotType.Exterior, 8, levelEighteen);
                LevelStructure(SlotType.Exterior, 9, levelEighteen);
                LevelStructure(SlotType.Factory, 0, levelEighteen);
                LevelStructure(SlotType.Factory, 1, levelEighteen);
                LevelStructure(SlotType.Factory, 2, levelEighteen);

                LevelStructure(SlotType.Exterior, 17, levelEighteen);
                LevelStructure(SlotType.Wall, 0, levelEighteen);
                LevelStructure(SlotType.Interior, 6, levelEighteen);
                LevelStructure(SlotType.Interior, 7, levelEighteen);
                LevelStructure(SlotType.Interior, 10, levelEighteen);
                LevelStructure(SlotType.Interior, 11, levelEighteen);

                LevelStructure(SlotType.Headquarters, 0, levelEighteen);
                LevelStructure(SlotType.Interior, 5, levelEighteen);
                LevelStructure(SlotType.Interior, 4, levelEighteen);
                LevelStructure(SlotType.Interior, 8, levelEighteen);
                LevelStructure(SlotType.Interior, 9, levelEighteen);

                LevelStructure(SlotType.Exterior, 6, levelEighteen);
                LevelStructure(SlotType.Exterior, 7, levelEighteen);
                LevelStructure(SlotType.Exterior, 18, levelEighteen);
                LevelStructure(SlotType.Exterior, 19, levelEighteen);
                LevelStructure(SlotType.Interior, 1, levelEighteen);
                LevelStructure(SlotType.Interior, 2, levelEighteen);
                LevelStructure(SlotType.Barracks, 2, levelEighteen);

                LevelStructure(SlotType.Barracks, 0, levelEighteen);
                LevelStructure(SlotType.Barracks, 1, levelEighteen);
                LevelStructure(SlotType.Exterior, 20, levelEighteen);
                LevelStructure(SlotType.Exterior, 21, levelEighteen);
                LevelStructure(SlotType.Interior, 0, levelEighteen);
                LevelStructure(SlotType.Interior, 3, levelEighteen);

                LevelStructure(SlotType.Turrets, 0, levelEighteen);
                LevelStructure(SlotType.Turrets, 1, levelEighteen);
                LevelStructure(SlotType.Airstrip, 0, levelEighteen);

                LevelStructure(SlotType.Exterior, 5, levelEighteen);
                LevelStructure(SlotType.Exterior, 4, levelEighteen);
                LevelStructure(SlotType.Exterior, 2, levelEighteen);
                LevelStructure(SlotType.Exterior, 0, levelEighteen);

                LevelStructure(SlotType.Exterior, 1, levelEighteen);
                LevelStructure(SlotType.Exterior, 3, levelEighteen);
            }
            else if (spawned == 3)
            {
                LevelStructure(SlotType.Exterior, 23, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 13, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 12, levelTwentyTwo);
                LevelStructure(SlotType.Network, 0, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 22, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 15, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 14, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 11, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 10, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 0, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 3, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 16, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 8, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 9, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 0, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 1, levelTwentyTwo);
                LevelStructure(SlotType.Factory, 2, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 17, levelTwentyTwo);
                LevelStructure(SlotType.Wall, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 6, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 7, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 10, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 11, levelTwentyTwo);

                LevelStructure(SlotType.Headquarters, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 5, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 4, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 8, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 9, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 6, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 7, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 18, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 19, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 1, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 2, levelTwentyTwo);
                LevelStructure(SlotType.Barracks, 2, levelTwentyTwo);

                LevelStructure(SlotType.Barracks, 0, levelTwentyTwo);
                LevelStructure(SlotType.Barracks, 1, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 20, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 21, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 0, levelTwentyTwo);
                LevelStructure(SlotType.Interior, 3, levelTwentyTwo);

                LevelStructure(SlotType.Turrets, 0, levelTwentyTwo);
                LevelStructure(SlotType.Turrets, 1, levelTwentyTwo);
                LevelStructure(SlotType.Airstrip, 0, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 5, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 4, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 2, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 0, levelTwentyTwo);

                LevelStructure(SlotType.Exterior, 1, levelTwentyTwo);
                LevelStructure(SlotType.Exterior, 3, levelTwentyTwo);
            }
            spawned += 1;

            // Trace with 30 structures: ticks land 0.8 s apart, so the four upgrades finish by 2.4
            // s. Waits follow ticks 0 to 20, so tick 21 comes at 16.8 s, and ticks 22 to 29 follow
            // in that frame before EndCapture. With 10 structures there are 10 waits and the run
            // ends after 8 s.
            if (spawned < 22){
                yield return new WaitForSeconds(0.8f);
            }
        }
        // When maxStructures is 0 the loop never runs, so this call happens inside BeginCapture's
        // StartCoroutine call and the run starts and ends in one frame.
        EndCapture();
    }

    /// <summary>
    /// Looks up the slot by type and position and calls Poke on it. It then respawns the structure
    /// already in the slot with the resource at index level. The structure is read from
    /// slot.StructureObject, so every slot named in the replay needs a structure in it.
    /// </summary>
    private void LevelStructure(SlotType slotType, int position, int level)
    {
        var slotController = SlotController.GetSlotController();
        var slot = slotController.Get(slotType, position);
        slot.Poke();
        var structure = slot.StructureObject.GetStructure();
        var resources = ResourceManager.GetStructureResource(structure.StructureType);
        slot.SpawnStructure(structure, resources.GetByIndex(level, true));
    }

    private void EndCapture()
    {
        // Setting Idle alone would end the direction coroutines at their next check.
        // StopAllCoroutines halts them at once, along with the replay, even when the replay itself
        // calls this method.
        cameraState = CaptureCameraState.Idle;
        worldCameraController.enabled = true;
        canvasObject.SetActive(true);
        StopAllCoroutines();
        // The next Fixed run restarts from the first phase.
        nextPhaseID = 0;
        // Speed changes made with comma or period during a run last only until its end. Changes
        // made while idle carry into the next run and are dropped when it ends.
        trackingCameraSpeed = defaultCameraSpeed;
    }

    /// <summary>
    /// Applies one phase, moves the index on, then waits for that phase's duration, wrapping at the
    /// end: with three phases the order is 0, 1, 2, 0. The list must hold at least one entry, since
    /// index 0 is read as soon as the run begins.
    /// </summary>
    IEnumerator GetNextPhaseDirection()
    {
        while (cameraState == CaptureCameraState.Capturing)
        {
            targetDirection = fixedCameraPhases[nextPhaseID].direction;

            // The duration is read before the index moves, so it belongs to the phase just
            // applied.
            var phaseDuration = fixedCameraPhases[nextPhaseID].duration;
            if (nextPhaseID == fixedCameraPhases.Count - 1)
            {
                nextPhaseID = 0;
            }
            else
            {
                nextPhaseID += 1;
            }

            yield return new WaitForSeconds(phaseDuration);
        }
    }

    IEnumerator ChooseNewRandomDirection()
    {
        while (cameraState == CaptureCameraState.Capturing)
        {
            // Each horizontal axis is drawn from -1 to 1 with y fixed at 0, so the camera stays at
            // its height. The vector is not normalized here, because UpdateCapturing does that. A
            // new pick comes every minTravelTime to maxTravelTime seconds.
            targetDirection = new Vector3(Random.Range(-1.0f, 1.0f), 0, Random.Range(-1.0f, 1.0f));
            yield return new WaitForSeconds(Random.Range(minTravelTime, maxTravelTime));
        }
    }

    private void UpdateCapturing()
    {
        // Adding and then subtracting the position cancels out, which leaves the normalized
        // targetDirection.
        Vector3 targetHeading = Vector3.Normalize((transform.position + targetDirection) - transform.position);
        // The heading moves in a straight line toward the target by at most cameraTurnSpeed times
        // deltaTime per frame. At 10 and 0.016 that is 0.16, so a full reversal over a distance of
        // 2 takes about 13 frames. Midway through the turn the heading is shorter than 1, so the
        // camera slows.
        currentHeading = Vector3.MoveTowards(currentHeading, targetHeading, cameraTurnSpeed * Time.deltaTime);
        // At 80 units per second and a deltaTime of 0.016, a unit heading moves the camera 1.28
        // units per frame.
        transform.position += currentHeading * (trackingCameraSpeed * Time.deltaTime);

    }

    private void UpdateCapturingControlled()
    {
        // Input is eased at the same rate as the heading turn, so releasing or reversing a key
        // glides instead of snapping.
        currentHorizontal = Mathf.MoveTowards(currentHorizontal, Input.GetAxis("Horizontal"), cameraTurnSpeed * Time.deltaTime);
        // The vertical axis is halved, so at speed 80 the x movement tops out at 80 units per
        // second and the z movement at 40. Movement uses world x and z, not the camera's own
        // facing.
        currentVertical = Mathf.MoveTowards(currentVertical, Input.GetAxis("Vertical") * 0.5f, cameraTurnSpeed * Time.deltaTime);
        transform.position += new Vector3(currentHorizontal * trackingCameraSpeed * Time.deltaTime, 0, currentVertical * trackingCameraSpeed * Time.deltaTime);
    }
}
