/*
 * Runs the startup screen. A splash image fades in with a shine and fades out, the background
 * fades away, and then the progress display shows while the game and first level load. Loading
 * starts from a queued call after SceneStart, with scene activation held back. Activation is
 * released only once the splash has reached Loading and the loading manager has reported
 * completion, by whichever of the two handlers runs second. A key press or tap during the splash
 * skips ahead, and particles drift up the screen throughout.
 */
using BelsaNex.ClientFramework;
using BelsaNex.ClientUnity;
using DG.Tweening;
using BelsaNex.ClientFramework.Threading.Messaging;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using BelsaNex.ClientUnity.Scene;
using BelsaNex.ClientUnity.Core;
namespace MeltaTro.Scene
{
    public class LoadingScene : AbstractScene
    {
        public string levelName;

        public GameObject splashPanel;
        public Image splash1Image;
        public Image splash2Image;
        public Image splashBackgroundImage;
        public DisplayLoadProgress loadingProgress;

        public Transform particleContainer;
        public Image particlePrefab;

        public SupportPanel supportPrefab;

        /// <summary>
        /// Created in DelayedStart with activation off; both completion paths set
        /// allowSceneActivation to let the level take over.
        /// </summary>
        private AsyncOperation sceneLoadingOperation;

        private bool doParticles;

        private int previousSleepTimeout;

        private static float SplashDuration = 1.5f;
        private static float SplashFadeTime = 0.4f;
        private static float SplashQuickFadeTime = 0.3f;
        private static float SplashShineTime = 0.4f;
        private static Color ClearWhite = new Color(1, 1, 1, 0);

        private enum LoadingState { Splash1, Splash2, ToLoading, Loading }
        /// <summary>
        /// Starts at Splash1, becomes Splash2 in SceneStart and ToLoading when the splash ends or
        /// is skipped, then Loading when the background fade completes.
        /// </summary>
        private LoadingState loadingState = LoadingState.Splash1;
        private Sequence splashSequence;
        private bool loadComplete = false;

        protected override void SceneAwake()
        {
            InitSplash();

            GameClient.OnManagerInit((gameManager) =>
            {
                gameManager.StartGame();
                var gameSession = gameManager.GetGameSession();
                var loadingManager = gameSession.GetLoadingManager();
                loadingManager.LoadingCompleted += LoadingCompleted;
            });
        }

        protected override void SceneStart()
        {
            // Queued through the message queue rather than called directly, so loading starts
            // outside SceneStart.
            MessageQueue.Invoke(DelayedStart);
            // The old sleep timeout is saved so SceneDestroy can restore it; the screen stays on
            // during loading.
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
            // Gives this scene its own copy of the material, so tweening its _Sat and _Val floats
            // leaves the shared material asset unchanged.
            splash2Image.material = Instantiate(splash2Image.material);
            splashSequence = DOTween.Sequence();
        }

        private void SetLoadingState(LoadingState newState)
        {
            loadingState = newState;

            switch (newState)
            {
                case LoadingState.Splash2:
                    SplashSequence(splash2Image, LoadingState.ToLoading, 1f);
                    break;
                case LoadingState.ToLoading:
                    // After a skip, the still-playing splash is killed and quickly faded, and the
                    // background fade waits 0.3 s. If the splash already ended, the fade starts at
                    // once.
                    FadeOutBackground(HandlePreviousState(splash2Image));
                    break;
            }
        }

        private float HandlePreviousState(Image previousSplashImage)
        {
            // Killing without completing also drops the sequence's OnComplete, so a skipped splash
            // does not set ToLoading a second time.
            if (splashSequence != null && splashSequence.IsPlaying())
            {
                splashSequence.Kill();
                previousSplashImage.DOColor(Color.clear, SplashQuickFadeTime);

                return SplashQuickFadeTime;
            }

            return 0;
        }

        private float HandlePreviousState(RawImage previousSplashImage)
        {
            if (splashSequence != null && splashSequence.IsPlaying())
            {
                splashSequence.Kill();
            }

            previousSplashImage.DOColor(Color.clear, SplashQuickFadeTime);

            return SplashQuickFadeTime;
        }

        private void SplashSequence(Image splashImage, LoadingState nextState)
        {
            SplashSequence(splashImage, nextState, 0);
        }

        private void SplashSequence(Image splashImage, LoadingState nextState, float delay)
        {
            // Timeline with delay 1, as used for Splash2: fade-in and shine ramp both run 1.0–1.4
            // s and the shine settles 1.4–1.8 s. The fade-out is inserted at 1 + 1.5 − 0.4 = 2.1 s
            // and ends at 2.5 s, and then nextState is set.
            splashSequence = DOTween.Sequence();
            splashSequence.AppendInterval(delay);
            splashSequence.Append(splashImage.DOColor(Color.white, SplashFadeTime));
            //Init shine effect
            splashSequence.Insert(
                delay + SplashFadeTime - SplashShineTime,
                splashImage.material.DOFloat(0.3f, "_Sat", SplashShineTime).SetEase(Ease.InSine));
            splashSequence.Join(
                splashImage.material.DOFloat(2f, "_Val", SplashShineTime).SetEase(Ease.InSine));
            //Finish shine effect
            splashSequence.Append(
                splashImage.material.DOFloat(1f, "_Sat", SplashShineTime).SetEase(Ease.OutSine));
            splashSequence.Join(
                splashImage.material.DOFloat(1f, "_Val", SplashShineTime).SetEase(Ease.OutSine));
            //Fade splash out
            splashSequence.Insert(
                delay + SplashDuration - SplashFadeTime,
                splashImage.DOColor(Color.clear, SplashFadeTime));

            splashSequence.Play().OnComplete(() => SetLoadingState(nextState));
        }

        private void FadeOutBackground(float delay)
        {
            splashSequence = DOTween.Sequence();
            splashSequence.AppendInterval(delay);
            splashSequence.Append(
                splashBackgroundImage.DOColor(Color.clear, SplashFadeTime));
            splashSequence.Play().OnComplete(
                () =>
                {
                    // Set directly rather than through SetLoadingState, which has no case for
                    // Loading.
                    loadingState = LoadingState.Loading;
                    splashBackgroundImage.color = Color.clear;
                    loadingProgress.SetShowProgress(true);

                    //loading may complete really quickly
                    if (loadComplete)
                    {
                        // If LoadingCompleted already ran while the splash was showing, activation
                        // is released here; otherwise LoadingCompleted releases it.
                        MessageQueue.Invoke(ActivateSceneDelayed);
                    }
                });
        }

        private IEnumerator ParticleRoutine()
        {
            doParticles = true;
            var canvasTransform = GetUiCanvas().GetComponent<RectTransform>();
            while (doParticles)
            {
                var particle = UnityUtils.InstantiateFromPrefab(particlePrefab, particleContainer);
                float xPos = Random.Range(0, canvasTransform.sizeDelta.x);
                float yPos = particle.rectTransform.anchoredPosition.y;
                float yPosTarget = Random.Range(.2f, .6f) * canvasTransform.sizeDelta.y;
                // About one particle in five is large: scale 1–1.5, fainter at 0.2–0.4 opacity and
                // slower at 2.5–4 s. The rest have scale 0.2–0.6, opacity 0.6–0.8 and last 1.5–2.5
                // s.
                bool doLarge = Random.value > .8f;
                float scale = doLarge ? Random.Range(1f, 1.5f) : Random.Range(.2f, .6f);
                float opacity = doLarge ? Random.Range(0.2f, 0.4f) : Random.Range(0.6f, 0.8f);
                float duration = doLarge ? Random.Range(2.5f, 4f) : Random.Range(1.5f, 2.5f);

                particle.rectTransform.anchoredPosition = new Vector2(xPos, yPos);
                particle.rectTransform.localScale = new Vector3(scale, scale, 1);
                particle.color = ClearWhite;
                var sequence = DOTween.Sequence();
                sequence.Append(particle.rectTransform.DOAnchorPosY(yPosTarget, duration));
                // Fades in over the first 30% of the flight and out over the last 30%; a 2 s
                // particle fades in over 0–0.6 s and out over 1.4–2.0 s.
                sequence.Join(particle.DOFade(opacity, duration * .3f));
                sequence.Insert(
                    duration * .7f,
                    particle.DOFade(0, duration * .3f));
                sequence.Play();
                yield return new WaitForSeconds(Random.Range(.1f, .6f));
            }
        }

        private void ActivateSceneDelayed(object sender, System.EventArgs e)
        {
            sceneLoadingOperation.allowSceneActivation = true;
        }

        private void DelayedStart(object sender, System.EventArgs e)
        {
            GameManager.GetGameSessionHelper().LoadGame();
            var worldMapCache = GameManager.Instance.InstanceManager.WorldMapCache;
            worldMapCache.LoadWorldMap();
            // Activation is held off so the level loads without replacing this scene until both
            // the splash and loading are done.
            sceneLoadingOperation = SceneManager.LoadSceneAsync(levelName);
            sceneLoadingOperation.allowSceneActivation = false;
        }

        protected override void SceneDestroy()
        {
            Screen.sleepTimeout = previousSleepTimeout;
        }

        private void LoadingCompleted(object sender, System.EventArgs e)
        {
            loadComplete = true;

            // Releases activation only if the splash has already finished; otherwise the
            // background fade callback does it.
            if (loadingState == LoadingState.Loading)
            {
                sceneLoadingOperation.allowSceneActivation = true;
            }

            LogUtils.Log("Loading Completed [" + levelName + "]");
        }

        public void OnScreenPress()
        {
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

        public static LoadingScene Get()
        {
            var gameSceneManager = GameManager.GetSceneManagerHelper();
            var scene = gameSceneManager.GetScene();

            if (scene == null || scene.GetState() != SceneState.Loading)
                return null;

            return scene as LoadingScene;
        }
    }
}
