/*
 * Drives the startup loading screen. A splash image fades in with a shine effect and then fades
 * out, and the splash background then fades away to reveal a progress display. Meanwhile, game
 * data, the world map cache and the next Unity scene load in the background. The next scene is
 * loaded with activation held back and is released only after both of two things have happened:
 * the game session reports LoadingCompleted, and the splash flow reaches the Loading state.
 * Whichever of the two comes second does the release. A key press or tap during the second splash
 * skips ahead, and rising particles play throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Scene;
using DG.Tweening;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientFramework.Threading.Messaging;
using BelsaNex.ClientUnity.Data.Event;
using UnityEngine.SceneManagement;
using BelsaNex.ClientUnity.Data.WorldMap;
using System.Collections;
using Darkzone.Game.Controllers;
using UnityEngine.EventSystems;

namespace Darkzone.Game.Scene
{
    public class LoadingScene : AbstractScene
    {
        /// <summary>
        /// Flow order: SceneStart jumps to Splash2, whose sequence completes into ToLoading, whose
        /// background fade ends in Loading.
        /// </summary>
        private enum LoadingState { Splash1 = 0, Splash2, ToLoading, Loading }
        /// <summary>
        /// Seconds from the start of a splash's fade-in to the end of its fade-out, not counting
        /// the delay before it.
        /// </summary>
        private static float SplashDuration = 1.5f;
        private static float SplashFadeTime = 0.4f;
        private static float SplashQuickFadeTime = 0.3f;
        private static float SplashShineTime = 0.4f;
        private static Color ClearWhite = new Color(1, 1, 1, 0);

        public string levelName;
        public GameObject splashPanel;
        public Image splash1Image;
        public Image splash2Image;
        public Image splashBackgroundImage;
        public DisplayLoadProgress loadingProgress;
        public Transform particleContainer;
        public Image particlePrefab;
        public SupportPanel supportPrefab;

        private AsyncOperation sceneLoadingOperation;
        private bool doParticles = false;
        private int previousSleepTimeout;

        private LoadingState loadingState = LoadingState.Splash1;
        private Sequence splashSequence;
        private bool loadComplete = false;

        protected override void SceneAwake()
        {
            InitSplash();
            // The delegate subscribes LoadingCompleted, which records completion and releases the
            // scene if the splash flow has already finished.
            GameClient.OnManagerInit(delegate(IGameManager gameManager)
            {
                //Start Game
                gameManager.StartGame();

                //Look for loading complete
                IGameSession gameSession = gameManager.GetGameSession();
                gameSession.GetLoadingManager().LoadingCompleted += LoadingCompleted;
            });
        }

        protected override void SceneStart()
        {
            // Game and scene loading is deferred through the message queue instead of running
            // inside SceneStart.
            MessageQueue.Invoke(DelayedStart);

            // Saved so SceneDestroy can restore the device sleep setting; until then the screen
            // never sleeps.
            previousSleepTimeout = Screen.sleepTimeout;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            SetLoadingState(LoadingState.Splash2);
            StartCoroutine(ParticleRoutine());
        }

        public void Update()
        {
            if (Input.anyKeyDown)
            {
                OnScreenPress();
            }
        }

        private void InitSplash()
        {
            doParticles = false;
            splash2Image.color = Color.clear;
            // The tweens work on a copy of the material, so the "_Sat" and "_Val" changes do not
            // affect the asset shared with other images.
            splash2Image.material = Object.Instantiate(splash2Image.material);
            splashSequence = DOTween.Sequence();
        }

        private void SetLoadingState(LoadingState newState)
        {
            loadingState = newState;

            switch (newState)
            {
                case LoadingState.Splash2:
                    // Splash2 waits 1 second before its fade-in starts.
                    SplashSequence(splash2Image, LoadingState.ToLoading, 1f);
                    break;
                case LoadingState.ToLoading:
                    // The background fade waits for the quick splash fade if one was started;
                    // otherwise it starts at once.
                    FadeOutBackground(HandlePreviousState(splash2Image));
                    break;
            }
        }

        /// <summary>
        /// Returns how long the caller should wait. That is SplashQuickFadeTime (0.3 s) when a
        /// running splash was cut short and faded, and 0 otherwise, with the image left as it is.
        /// </summary>
        private float HandlePreviousState(Image previousSplashImage)
        {
        	// If we are currently playing a splash animation, kill it and simply fade it out
        	if (splashSequence != null && splashSequence.IsPlaying())
        	{
        	    splashSequence.Kill(false);
        		previousSplashImage.DOColor(Color.clear, SplashQuickFadeTime);
        		return SplashQuickFadeTime;
        	}

        	return 0f;
        }

        /// <summary>
        /// Unlike the Image overload, this one always fades the image and always returns
        /// SplashQuickFadeTime. It stops the sequence first only if it is running.
        /// </summary>
        private float HandlePreviousState(RawImage previousSplashImage)
        {
            // If we are currently playing a splash animation, kill it and simply fade it out
            if (splashSequence != null && splashSequence.IsPlaying())
            {
                splashSequence.Kill(false);
            }

            previousSplashImage.DOColor(Color.clear, SplashQuickFadeTime);
            return SplashQuickFadeTime;
        }

        private void SplashSequence(Image splashImage, LoadingState nextState)
        {
            SplashSequence(splashImage, nextState, 0f);
        }

        /// <summary>
        /// Worked timeline with a delay of 1: wait 0–1 s, fade in 1–1.4 s, shine up 1.0–1.4 s,
        /// shine back 1.4–1.8 s, fade out 2.1–2.5 s. On completion, nextState is set.
        /// </summary>
        private void SplashSequence(Image splashImage, LoadingState nextState, float delay)
        {
            splashSequence = DOTween.Sequence();

            // Start with splash delay
            splashSequence.AppendInterval(delay);

            // Fade splash in
            splashSequence.Append(splashImage.DOColor(Color.white, SplashFadeTime));

            // Add shine effect
            splashSequence.Insert(delay + SplashFadeTime - SplashShineTime,
                splashImage.material.DOFloat(0.3f, "_Sat", SplashShineTime).SetEase(Ease.OutQuad));
            // Join starts this tween together with the inserted "_Sat" tween, so both properties
            // rise over the same 0.4 s.
            splashSequence.Join(
                splashImage.material.DOFloat(2.0f, "_Val", SplashShineTime).SetEase(Ease.OutQuad));
            // Append places this at the sequence's current end, which is where the fade-in and the
            // shine both finish.
            splashSequence.Append(
                splashImage.material.DOFloat(1f, "_Sat", SplashShineTime).SetEase(Ease.InCubic));
            splashSequence.Join(
                splashImage.material.DOFloat(1f, "_Val", SplashShineTime).SetEase(Ease.InCubic));

            // Fade splash out
            splashSequence.Insert(delay + SplashDuration - SplashFadeTime,
                splashImage.DOColor(Color.clear, SplashFadeTime));

            // Completion advances the state machine, so Splash2 moves on to ToLoading even without
            // a press.
            splashSequence.Play().OnComplete(() => { SetLoadingState(nextState); });
        }

        private void FadeOutBackground(float delay)
        {
            splashSequence = DOTween.Sequence();
            splashSequence.AppendInterval(delay);
            splashSequence.Append(splashBackgroundImage.DOColor(Color.clear, SplashFadeTime));
            splashSequence.Play().OnComplete(() =>
            {
                // From this point on, LoadingCompleted can release the scene by itself.
                loadingState = LoadingState.Loading;
                splashBackgroundImage.color = Color.clear;
                loadingProgress.SetShowProgress(true);

                // Handles the case where loading finished before the fade did; otherwise
                // LoadingCompleted does the release later.
                if (loadComplete)
                {
                    //Request to go to World Map scene
                    MessageQueue.Invoke(ActivateSceneDelayed);
                }
            });
        }

        private IEnumerator ParticleRoutine()
        {
            doParticles = true;
            RectTransform canvasTransform = GetUiCanvas().GetComponent<RectTransform>();
            // Spawns one particle every 0.1–0.6 s for as long as doParticles stays true.
            while (doParticles)
            {
                Image particle = UnityUtils.InstantiateFromPrefab<Image>(particlePrefab, particleContainer);
                float xPos = Random.Range(0f, canvasTransform.sizeDelta.x);
                float yPos = particle.rectTransform.anchoredPosition.y;
                // The target height is 20–60% of the canvas height and is reached by tweening the
                // anchored Y position.
                float yPosTarget = Random.Range(0.2f, 0.6f) * canvasTransform.sizeDelta.y;

                // About one particle in five is large, which makes it bigger, fainter and slower
                // than the rest.
                bool doLarge = Random.value > 0.8f;
                float scale = doLarge ? Random.Range(1f, 1.5f) : Random.Range(0.2f, 0.6f);
                float opacity = doLarge ? Random.Range(0.2f, 0.4f) : Random.Range(0.6f, 0.8f);
                float duration = doLarge ? Random.Range(2.5f, 4f) : Random.Range(1.5f, 2.5f);

                particle.rectTransform.anchoredPosition = new Vector2(xPos, yPos);
                particle.rectTransform.localScale = new Vector3(scale, scale, 1f);
                particle.color = ClearWhite;

                Sequence sequence = DOTween.Sequence();
                sequence.Append(particle.rectTransform.DOAnchorPosY(yPosTarget, duration));
                sequence.Join(particle.DOFade(opacity, duration * 0.3f));
                // The fade-in covers the first 30% of the rise and the fade-out the last 30%. For
                // a 2 s particle, that is 0–0.6 s and 1.4–2.0 s.
                sequence.Insert(duration * 0.7f, particle.DOFade(0f, duration * 0.3f));
                sequence.Play();

                yield return new WaitForSeconds(Random.Range(0.1f, 0.6f));
            }
        }

        public static LoadingScene Get()
        {
            GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
            IScene currentScene = sceneManager.GetScene();

            // Returns null unless the active scene reports the Loading state, and also when that
            // scene is not a LoadingScene.
            if (currentScene == null ||
                currentScene.GetState() != SceneState.Loading)
            {
                return null;
            }

            return currentScene as LoadingScene;
        }

        private void ActivateSceneDelayed(object sender, System.EventArgs e)
        {
            sceneLoadingOperation.allowSceneActivation = true;
        }

        private void DelayedStart(object sender, System.EventArgs e)
        {
            //Load game data
            GameManager.GetGameSessionHelper().LoadGame();

            //Load the map into cache
            WorldMapCache worldMapCache = ((InstanceManager)GameManager.Instance.InstanceManager).WorldMapCache;
            worldMapCache.LoadWorldMap();

            // Activation is held back, so the new scene cannot replace this one until
            // allowSceneActivation is set to true later.
            sceneLoadingOperation = SceneManager.LoadSceneAsync(levelName);
            sceneLoadingOperation.allowSceneActivation = false;
        }

        protected override void SceneDestroy()
        {
            //Restore sleep timeout
            Screen.sleepTimeout = previousSleepTimeout;
        }

        #region Custom Event Handlers
        private void LoadingCompleted(object sender, System.EventArgs e)
        {
            loadComplete = true;
            //Request to go to World Map scene
            if (loadingState == LoadingState.Loading)
            {
                // While the splash is still running, the completion of FadeOutBackground does this
                // instead, once it sees loadComplete.
                sceneLoadingOperation.allowSceneActivation = true;
            }

            LogUtils.Log("Loading Completed [" + levelName + "]");
        }

        #endregion

        public void OnScreenPress()
        {
            // Presses outside Splash2 are ignored, so skipping can happen at most once.
            switch (loadingState)
            {
                case LoadingState.Splash2:
                    SetLoadingState(LoadingState.ToLoading);
                    break;
            }
        }

        public override SceneState GetState()
        {
            return SceneState.Loading;
        }

    }
}
