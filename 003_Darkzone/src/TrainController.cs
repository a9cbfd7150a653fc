/*
 * Runs the home scene's decorative train. Its car meshes follow the Global Network structure's
 * level. A run of arriving, waiting 3 to 7 s and departing is started by delivery marches,
 * received-delivery notifications, or a Global Network upgrade while the train is idle. Event
 * subscriptions are added in OnEnable and removed in OnDisable. Update turns the one-frame Arrive
 * and Depart states into DOTween sequences, whose completion callbacks move trainState on to Wait
 * and Idle. Each run fades the train sound in and out, and the arrival also sounds the horn.
 */
using DG.Tweening;
using MeltaTro.Data;
using System;
using UnityEngine;

public class TrainController : MonoBehaviour
{
    /// <summary>
    /// Bounds in seconds of the random stop at the station between arriving and departing.
    /// </summary>
    private static float WaitMin = 3.0f;
    private static float WaitMax = 7.0f;

    private static float SoundTriggerPoint = 0.25f; // As percentage, play noise on station when at quarter way between
    /// <summary>
    /// Fade length at the station end: fade-out near arrival and fade-in on departure.
    /// </summary>
    private static float SoundStationFadeTime = 2.0f;
    /// <summary>
    /// Fade length at the tunnel end: fade-in at the start of arrival and fade-out at the end of
    /// departure.
    /// </summary>
    private static float SoundTunnelFadeTime = 0.3f;

    public TrainState trainState;

    public MeshFilter trainOne;
    public MeshFilter trainTwo;
    public MeshFilter trainThree;

    public MeshRenderer trainOneRenderer;

    public Mesh engineOne;
    public Mesh carOne;
    public Mesh carTen;
    public Mesh carFifteen;
    public Mesh trainTwentyTwo;

    public Material buildingsFour;

    public Vector3 departedPosition = new Vector3(-470f, 395f, -6f);
    public Vector3 arrivedPosition = new Vector3(30f, 145f, -6f);

    public float speed = 50f;

    public AudioSource trainSound;

    private float waitTime;
    private float fullDistance;

    private void Awake()
    {
        // With the default positions this is sqrt(500² + 250²) ≈ 559 units; it is computed once
        // here, so the journey time uses the positions as they are at Awake.
        fullDistance = Vector3.Distance(departedPosition, arrivedPosition);
    }

    private void OnEnable()
    {
        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null)
        {
            gameSession.NetworkEventHandler.NotificationEvents += OnNotificationEvent;
        }

        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent += OnStructureEvent;
            playerEvents.MarchEvent += OnMarchEvent;
        }

        Player player = Player.GetCurrentPlayer();
        // Initial setup needs a player with a home city and a Global Network structure; otherwise
        // the state stays as it is until a construction event arrives.
        if (player != null && player.Controller != null)
        {
            City city = player.GetHome();
            if (city != null)
            {
                Structure root = city.GetStructureByBuildingType(StructureType.GlobalNetwork);
                if (root != null)
                {
                    SetupTrain(root.GetLevel());
                }
            }
        }
    }

    private void OnDisable()
    {
        PlayerEvents playerEvents = PlayerEvents.Get();
        if (playerEvents != null)
        {
            playerEvents.StructureEvent -= OnStructureEvent;
            playerEvents.MarchEvent -= OnMarchEvent;
        }

        GameSession gameSession = GameSession.GetCurrentSession();
        if (gameSession != null)
        {
            gameSession.NetworkEventHandler.NotificationEvents -= OnNotificationEvent;
        }

    }

    private void OnStructureEvent(object sender, EventArgs e)
    {
        StructureEventArgs args = e as StructureEventArgs;
        if (args != null)
        {
            StructureEventType structureEventType = args.EventType;
            // Only a completed construction of the Global Network restyles the train, using its
            // new level.
            if (args.Structure.StructureType == StructureType.GlobalNetwork)
            {
                if (structureEventType == StructureEventType.StructureConstructionCompleted)
                {
                    SetupTrain(args.Structure.GetLevel());
                }
            }
        }
    }

    private void OnMarchEvent(object sender, EventArgs e)
    {
        MarchEventArgs args = e as MarchEventArgs;

        // Only the start of a delivery march sends a train.
        if (args.EventType == MarchEventArgs.MarchEventType.MarchStart && args.March.Intent == MarchIntent.Delivery)
        {
            TriggerTrain();
        }
    }

    private void OnNotificationEvent(object sender, EventArgs e)
    {
        NetworkNotificationEvent notificationEvent = e as NetworkNotificationEvent;

        if (notificationEvent != null && notificationEvent.BaseNotification != null)
        {
            if (notificationEvent.BaseNotification.source == NotificationSource.ReceivedDelivery)
            {
                TriggerTrain();
            }
        }
    }

    private void TriggerTrain()
    {
        // Triggers are dropped unless the train is idle, so extra deliveries during a run start no
        // second run.
        if (trainState == TrainState.Idle)
        {
            trainState = TrainState.Arrive;
        }
    }

    private void SetupTrain(int globalNetworkLevel)
    {
        // Levels above 21 use one combined mesh with its own material and clear the other two
        // cars; 15 to 21 use three carFifteen cars; 10 to 14 use three carTen; 9 or below use an
        // engine and two carOne cars.
        if (globalNetworkLevel > 21)
        {
            trainOne.mesh = trainTwentyTwo;
            trainTwo.mesh = null;
            trainThree.mesh = null;

            trainOneRenderer.material = buildingsFour;
        }
        else if (globalNetworkLevel > 14)
        {
            trainOne.mesh = carFifteen;
            trainTwo.mesh = carFifteen;
            trainThree.mesh = carFifteen;
        }
        else if (globalNetworkLevel > 9)
        {
            trainOne.mesh = carTen;
            trainTwo.mesh = carTen;
            trainThree.mesh = carTen;
        }
        else
        {
            trainOne.mesh = engineOne;
            trainTwo.mesh = carOne;
            trainThree.mesh = carOne;
        }

        // The first setup only makes the train idle; a later setup while idle starts a run, and a
        // train already moving or waiting keeps its state.
        if (trainState == TrainState.None)
        {
            trainState = TrainState.Idle;
        }
        else if (trainState == TrainState.Idle)
        {
            trainState = TrainState.Arrive;
        }
    }

    private void Update()
    {
        switch (trainState)
        {
            case TrainState.Arrive:
                // Arrive and Depart last one frame each; moving to Arriving or Departing before
                // the tween starts keeps it from being started again on the next frame.
                trainState = TrainState.Arriving;
                DoArrive();
                break;
            case TrainState.Wait:
                if (Time.time > waitTime)
                {
                    trainState = TrainState.Depart;
                }
                break;
            case TrainState.Depart:
                trainState = TrainState.Departing;
                DoDepart();
                break;
        }
    }

    private void DoArrive()
    {
        // With the defaults, 559 / 50 ≈ 11.2 s, so the horn sounds at ≈ 2.8 s and the station
        // fade-out starts at ≈ 9.2 s.
        float journeyTime = fullDistance / speed;
        float moveTimeToTrigger = journeyTime * SoundTriggerPoint;

        // Move 
        Sequence trainArrive = DOTween.Sequence();
        trainArrive.Append(transform.DOLocalMove(arrivedPosition, journeyTime, false).SetEase(Ease.OutSine).OnComplete(() =>
        {
            // The wait deadline counts from the moment the move ends, not from when it started.
            waitTime = Time.time + UnityEngine.Random.Range(WaitMin, WaitMax);
            trainState = TrainState.Wait;
            trainSound.Stop();
        }));

        //Fade sound
        trainArrive.Join(trainSound.DOFade(1f, SoundTunnelFadeTime).SetEase(Ease.InSine));
        trainArrive.Insert(journeyTime - SoundStationFadeTime, trainSound.DOFade(0f, SoundStationFadeTime).SetEase(Ease.OutSine));
        trainArrive.InsertCallback(moveTimeToTrigger, DoSound);
        trainArrive.Play();

        trainSound.Play();
    }

    private void DoDepart()
    {
        float journeyTime = fullDistance / speed;

        Sequence trainDepart = DOTween.Sequence();
        trainDepart.Append(transform.DOLocalMove(departedPosition, journeyTime, false).SetEase(Ease.InSine).OnComplete(() =>
        {
            trainState = TrainState.Idle;
            trainSound.Stop();
        }));
        trainDepart.Join(trainSound.DOFade(1f, SoundStationFadeTime).SetEase(Ease.InSine));
        // Departure reverses the fades: a 2 s fade-in at the station and a 0.3 s fade-out just
        // before the move ends; no horn is played.
        trainDepart.Insert(journeyTime - SoundTunnelFadeTime, trainSound.DOFade(0f, SoundTunnelFadeTime).SetEase(Ease.OutSine));
        trainDepart.Play();

        trainSound.Play();
    }

    void DoSound()
    {
        SoundManager.instance.PlayTrainHornSFX();
    }
}
