/*
 * Plays an intro video from the streaming assets folder before moving to the Login Scene, or goes
 * straight there when the stored intro preference is not 1. The video is prepared first and starts
 * playing from the prepare-completed callback. Reaching the end of the video or pressing any key
 * ends the intro and stores 0, so later launches skip it. A playback error loads the Login Scene
 * without changing the preference.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using MeltaTro.Scene;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.Core;

public class IntroScene : AbstractScene
{
    public VideoPlayer video;

    public IntroScene()
    {
    }

    protected override void SceneAwake()
    {
    }

    protected override void SceneStart()
    {
        if (SkipIntro())
        {
            SceneManager.LoadScene("Login Scene");
            return;
        }
        video.url = Application.streamingAssetsPath + "/IntroVideo.mp4";
        video.Prepare();
        video.prepareCompleted += OnPrepareCompleted;
        video.errorReceived += OnErrorReceived;
    }

    private void OnErrorReceived(VideoPlayer source, string message)
    {
        LogUtils.LogError("Video failed to play: " + message);
        SceneManager.LoadScene("Login Scene");
    }

    private bool SkipIntro()
    {
        // A missing key reads as 1, so a first launch plays the video; any other stored value,
        // such as the 0 written by EndIntro, skips it.
        if (PlayerPrefs.GetInt(SettingsPanel.introVideoPrefKey, 1) != 1)
        {
            // Don't play video
            return true;
        }
        return false;
    }

    private void OnPrepareCompleted(VideoPlayer source)
    {
        video.Play();
        video.loopPointReached += OnVideoEnd;
    }

    private void OnVideoEnd(VideoPlayer source)
    {
        EndIntro();
    }

    protected override void SceneDestroy()
    {
    }

    public void Update() {
        if (Input.anyKeyDown) {
            this.EndIntro();
        }
    }

    private void EndIntro() {
        SceneManager.LoadScene("Login Scene");
        PlayerPrefs.SetInt(SettingsPanel.introVideoPrefKey, 0);
    }

    public static IntroScene Get()
    {
        GameSceneManager gameSceneManager = GameManager.GetSceneManagerHelper();
        IScene scene = gameSceneManager.GetScene();
        if (scene == null || scene.GetState() != SceneState.Intro)
        {
            return null;
        }
        return scene as IntroScene;
    }

    public override SceneState GetState()
    {
        return SceneState.Intro;
    }
}
