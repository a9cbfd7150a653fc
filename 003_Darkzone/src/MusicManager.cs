using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BelsaNex.ClientUnity.Core;

/// <summary>
/// MonoBehavior that manages game music levels and delegates ramping from one music selection to another.
/// Uses a lot of static persistence in order to glide from scene to scene. Uses several coroutines to
/// keep track of music transitions.
/// </summary>
public class MusicManager : MonoBehaviour
{
    /// <summary>
    /// Static references to the manager object.
    /// </summary>
    static MusicManager Manager = null;

    public AudioSource source;
    /// <summary>
    /// Starting sound that can be set.
    /// </summary>
    public MusicType startUpType = MusicType.None;
    /// <summary>
    /// Music resource options to load.
    /// </summary>
    static string[] LoadingMusicResources = { "music_loading" };
    static string[] FacilityMusicResources = { "music_city_1", "music_city_2", "music_city_3", "music_city_4" };
    static string[] WorldMusicResources = { "music_world_1", "music_world_2" };
    static string[] CombatMusicResources = { "music_combat" };
    /// <summary>
    /// Array tracks the current music resource, the current music index
    /// </summary>
    string[] currentMusicResources;
    string[] facilityMusicResources;
    /// <summary>
    /// Tracks the  current type of music;
    /// </summary>
    public MusicType currentType = MusicType.None;
    // tracks the current music resource index.
    int currentMusicIndex = 0;
    /// <summary>
    /// Tracks the current music start time
    /// </summary>
    float currentMusicStartTime = 0f;
    /// <summary>
    /// Tracks the previous world music played.
    /// </summary>
    int previousWorldMusicIndex = 0;
    /// <summary>
    /// Tracks the previous facility music played.
    /// </summary>
    int previousFacilityMusicIndex = 0;
    /// <summary>
    /// Tracks the previous facility music time played.
    /// </summary>
    float previousFacilityMusicTime = 0f;
    /// <summary>
    /// Flag to loop the current track.
    /// </summary>
    bool doLoop;
    /// <summary>
    /// Flag to crossfade the current track.
    /// </summary>
    bool doCrossfade;
    /// <summary>
    /// Flag to signal whether or not music is loading.
    /// </summary>
    bool isLoadingMusicAsync = false;

    public const float DefaultVolume = 0.5f;
    float volume = DefaultVolume;
    /// <summary>
    /// Bulk time that is used to crossfade tracks.
    /// </summary>
    static float CrossfadeTime = 1f;

    /// <summary>
    /// Volume setter that can be used in the settings menu.
    /// </summary>
    public float Volume
    {
        get
        {
            return volume;
        }
        set
        {
            volume = value;
            if (source != null)
            {
                // This applies immediately. Fades in progress still use the new value as their end
                // point.
                source.volume = volume;
            }
        }
    }

    /// <summary>
    /// MusicManager singleton.
    /// </summary>
    public static MusicManager Instance
    {
        get
        {
            // This is null until the first instance's Awake runs.
            return Manager;
        }
    }

    /// <summary>
    /// Type of music that can be set by a setter and used through the above coroutines.
    /// </summary>
    public enum MusicType
    {
        None,
        Loading,
        Facility,
        World,
        Combat
    };

    /// <summary>
    /// Awake functionality that will determine if the music should be reinstantiated or removed if the music has been
    /// loaded already. Configures the facility music manager so that the list can be randomized for play. Also gives the
    /// shuffled list a configured starting point. Sets the startup music once the game managers are initialized.
    /// </summary>
    void Awake()
    {
        Volume = PlayerPrefs.GetFloat(SettingsPanel.musicVolumePrefKey, DefaultVolume);

        // Setup the facility music manager.
        facilityMusicResources = ShuffleArray((string[])FacilityMusicResources.Clone());
        previousFacilityMusicIndex = UnityEngine.Random.Range(0, facilityMusicResources.Length - 1);

        // If the manager already exists, set this object to the new loading music type if it is loading.
        if (Manager != null && Manager != this)
        {
            SetMusicResource(startUpType);
            if (currentMusicResources != null && (Manager.currentMusicResources == null || !currentMusicResources[currentMusicIndex].Equals(Manager.currentMusicResources[Manager.currentMusicIndex])))
                Manager.SetMusic(startUpType);
            Destroy(gameObject);
            return;
        }

        // If this IS the manager, do nothing.
        if (Manager == this)
        {
            return;
        }

        // If there is no manager at all yet, then this IS the manager. Set up for persistence.
        Manager = this;
        // This keeps the manager and its AudioSource alive across scene loads, so music continues
        // between scenes.
        DontDestroyOnLoad(gameObject);

        // Startup music waits until the game managers are initialized.
        GameClient.OnManagerInit((IGameManager gameManager) => { SetMusic(startUpType); });
    }

    void Start()
    {

    }

    /// <summary>
    /// Saves off previous music data. 
    /// Types:
    /// Facility - Current music index and current music time are set to previous for an aquaduct.
    /// World - View worldmusicresources and save off the previous recent music.
    /// </summary>
    void SetPreviousMusicData()
    {
        switch (currentType)
        {
            case MusicType.Facility:
                previousFacilityMusicIndex = currentMusicIndex;
                // The facility position is saved so that returning to a facility resumes the same
                // track where it left off.
                previousFacilityMusicTime = source.time;
                break;
            case MusicType.World:
                previousWorldMusicIndex = currentMusicIndex;
                break;
        }
    }

    /// <summary>
    /// Gets the music data for the current music type
    /// Types:
    /// Facility - Current music index and current music time are set to previous for an aquaduct.
    /// World - View worldmusicresources and save off the previous recent music.
    /// </summary>
    void GetMusicData()
    {
        switch (currentType)
        {
            case MusicType.Facility:
                currentMusicIndex = previousFacilityMusicIndex;
                currentMusicStartTime = previousFacilityMusicTime;
                break;
            case MusicType.World:
                // World tracks rotate through the list. With 2 tracks, a previous index of 0 gives
                // 1 and a previous index of 1 gives 0. Because the saved index starts at 0, the
                // first world track played is index 1.
                currentMusicIndex = (previousWorldMusicIndex < currentMusicResources.Length - 1) ?
                    previousWorldMusicIndex + 1 : 0;
                currentMusicStartTime = 0f;
                break;
            default:
                currentMusicIndex = UnityEngine.Random.Range(0, currentMusicResources.Length - 1);
                currentMusicStartTime = 0f;
                break;
        }
    }

    /// <summary>
    /// Sets the current music resource array according to the incoming type.
    /// Also sets facilities and looping flags.
    /// </summary>
    /// <param name="musicType"></param>
    void SetMusicResource(MusicType musicType)
    {
        switch (musicType)
        {
            case MusicType.Loading:
                currentMusicResources = LoadingMusicResources;
                doLoop = true;
                doCrossfade = true;
                break;
            case MusicType.Facility:
                currentMusicResources = facilityMusicResources;
                // Facility music loops only when there is a single track. With more tracks,
                // QueueNextTrack moves to the next one.
                doLoop = (currentMusicResources != null && currentMusicResources.Length == 1);
                doCrossfade = true;
                break;
            case MusicType.World:
                currentMusicResources = WorldMusicResources;
                doLoop = false;
                doCrossfade = true;
                break;
            case MusicType.Combat:
                currentMusicResources = CombatMusicResources;
                doLoop = false;
                doCrossfade = false;
                break;
            case MusicType.None:
                // None leaves doLoop and doCrossfade unchanged. SetMusic then neither stops nor
                // changes the clip that is playing.
                currentMusicResources = null;
                break;
        }

        currentType = musicType;
    }

    /// <summary>
    /// Sets the music flags by calling the previous music setter, music resource setter and starting the LoadMusic function.
    /// </summary>
    /// <param name="musicType"></param>
    public void SetMusic(MusicType musicType)
    {
        // This must run before SetMusicResource, because it reads currentType, which is still the
        // outgoing type.
        SetPreviousMusicData();
        SetMusicResource(musicType);
        if (currentMusicResources != null)
        {
            GetMusicData();
            LoadMusic();
        }         
    }

    /// <summary>
    /// Starts the LoadMusic Coroutine
    /// </summary>
    void LoadMusic()
    {
        // This cancels any load, fade or QueueNextTrack in progress. For facility music,
        // DoLoadMusic starts a new queue.
        StopAllCoroutines();
        ResourceRequest request = Resources.LoadAsync("Music/" + currentMusicResources[currentMusicIndex]);
        StartCoroutine(DoLoadMusic(request));
    }

    /// <summary>
    /// Coroutine that takes a resourcerequest which searches the resources folder for music. Sets the volume, if the player 
    /// has already been playing a specific clip it will call a crossfade before playing the music and turning the volume back on.
    /// If there is a queue loaded when one of the queued tracks are up then the queue track will be started. Ends by playing the 
    /// new music selection.
    /// </summary>
    /// <param name="request"></param>
    /// <returns></returns>
    IEnumerator DoLoadMusic(ResourceRequest request)
    {
        isLoadingMusicAsync = true;

        while (!request.isDone)
        {
            yield return UnityUtils.WaitPointOneSecond;
        }

        if (request.asset == null)
        {
            LogUtils.LogError("Failed to load music");
            isLoadingMusicAsync = false;
            yield break;
        }

        AudioClip audioClip = request.asset as AudioClip;
        if (source == null || audioClip == null)
        {
            isLoadingMusicAsync = false;
            yield break;
        }

        // Check if the user has the music tuned on.
        if (!PlayerPrefs.HasKey(SettingsPanel.musicEnabledPrefKey) ||
            PlayerPrefs.GetInt(SettingsPanel.musicEnabledPrefKey) == 1)
        {
            // Start crossfade out...
            if (doCrossfade && source.isPlaying)
            {
                // Volume drops linearly over CrossfadeTime. With volume 0.5 and CrossfadeTime 1 s,
                // it is 0.25 after 0.5 s.
                float startTime = Time.time;
                while (Time.time - startTime <= CrossfadeTime)
                {
                    float progress = Mathf.Clamp((Time.time - startTime) / CrossfadeTime, 0.0f, 1.0f);
                    source.volume = Mathf.Lerp(volume, 0f, progress);
                    yield return null;
                }
            }

            // Play the new music...
            source.Stop();
            source.clip = audioClip;
            source.loop = doLoop;
            // A saved time at or past the clip's length would be invalid for this clip, so
            // playback starts from 0 instead.
            source.time = (currentMusicStartTime < audioClip.length) ? currentMusicStartTime : 0f;
            source.Play();

            // If we have more than one track for a facility and want to kick off the queue, do so now.
            // Once it's kicked off once, we don't need to call it anymore since it will wait through track boundaries
            // and trigger new tracks when it can.
            if (currentType == MusicType.Facility && currentMusicResources != null && currentMusicResources.Length > 1)
            {
                StartCoroutine(QueueNextTrack());
            }

            // Crossfade to the new music...
            if (doCrossfade && source.isPlaying)
            {
                float startTime = Time.time;
                while (Time.time - startTime <= CrossfadeTime)
                {
                    float progress = Mathf.Clamp((Time.time - startTime) / CrossfadeTime, 0.0f, 1.0f);
                    source.volume = Mathf.Lerp(0f, volume, progress);
                    yield return null;
                }
            }

            source.volume = volume;
            isLoadingMusicAsync = false;
        }
    }

    /// <summary>
    /// Coroutine that traverses the current music array while keeping track of the volume and whenever the music ends. 
    /// When the song is up it resets to the next index and set to load the next song. OnEnd that list's index is reset
    /// to 0.
    /// </summary>
    /// <returns></returns>
    IEnumerator QueueNextTrack()
    {
        while (true)
        {
            // Check if we're currently loading the music async.
            if (!isLoadingMusicAsync)
            {
                // Check if the user has the music tuned on.
                if (!PlayerPrefs.HasKey(SettingsPanel.musicEnabledPrefKey) || 
                    PlayerPrefs.GetInt(SettingsPanel.musicEnabledPrefKey) == 1)
                {
                    // Now check if the clip is done and load the next...
                    if (!source.isPlaying && currentMusicResources != null)
                    {
                        // The index wraps around. With 4 tracks, index 3 goes back to 0.
                        currentMusicIndex = 
                            (currentMusicIndex < currentMusicResources.Length - 1) ? 
                            currentMusicIndex + 1 : 0;
                        currentMusicStartTime = 0f;
                        // LoadMusic stops all coroutines, including this one, so each track's load
                        // starts a new queue.
                        LoadMusic();
                    }
                }
            }

            yield return UnityUtils.WaitPointTwoSecond;
        }
    }

    /// <summary>
    /// Pulic method that can be used to load the music
    /// </summary>
    public void Play()
    {
        LoadMusic();
    }

    /// <summary>
    /// Public method that stops all routines and stops the music.
    /// </summary>
    public void Stop()
    {
        StopAllCoroutines();
        source.Stop();
    }

    /// <summary>
    /// Randomizes an incoming string array.
    /// </summary>
    /// <param name="array"></param>
    /// <returns></returns>
    static string[] ShuffleArray(string[] array)
    {
        System.Random rng = new System.Random();

        // This is a Fisher-Yates shuffle. Each pass swaps a random element from the first n into
        // position n-1.
        for (int n = array.Length; n > 0; --n)
        {
            int k = rng.Next(n);
            string temp = array[k];
            array[k] = array[n - 1];
            array[n - 1] = temp;
        }

        return array;
    }
}
