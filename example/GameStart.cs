// The program's start, doing Unity's part for the first scene (the example's and the tests'): registers the
// scenes that the game loads by name with the engine stand-in, creates the first scene's root objects
// (UnityLoader, the purchasing, social, sound and music managers, the loading scene, the ad SDK's object
// with the ad manager) with their scene data, and makes the player's taps on the legal consent screen.
using System;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Activity.Panel;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ONE;
using MeltaTro.Data;
using MeltaTro.Scene;
using MeltaTro.UI;
using Scripts.Purchasing;
using SocialHandling;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class GameStart
{
	public const string GameSceneName = "Game";

	private static LegalConsentPanel tappedConsentPanel;

	/// <summary>
	/// managerMade runs once UnityLoader has made the game manager, before the loading scene wakes and
	/// starts the game.
	/// </summary>
	public static void Begin(Action<GameManager> managerMade)
	{
		Host.RegisterScene(GameSceneName, GameSceneData, typeof(GameScene), typeof(MusicManager), typeof(ToastEventHandler),
			typeof(NewsManager));
		Host.RegisterScene(UnityUtils.LoginSceneName, LoginSceneData, typeof(UnityLoader), typeof(PurchasingManager),
			typeof(SocialManager), typeof(SoundManager), typeof(MusicManager), typeof(LoadingScene), typeof(IronSourceEvents));

		Host.CreateSceneObject("UnityLoader", typeof(UnityLoader));
		GameObject assetBundles = Host.CreateSceneObject("AssetBundleInitialiser");
		assetBundles.SetActive(false);
		assetBundles.AddComponent<AssetBundles.AssetBundleInitialiser>().baseAssetBundleUrl = GameInformation.Get().GetServerEnvironment().GetNetworkDestination();
		assetBundles.SetActive(true);
		Host.CreateSceneObject("PurchasingManager", typeof(PurchasingManager));
		Host.CreateSceneObject("SocialManager", typeof(SocialManager));
		Host.CreateSceneObject("SoundManager", typeof(SoundManager));
		Host.CreateSceneObject("MusicManager", typeof(MusicManager));
		managerMade(GameManager.Instance);

		LoadingScene loadingScene = Host.CreateSceneObject("LoadingScene", typeof(LoadingScene)).GetComponent<LoadingScene>();
		loadingScene.levelName = GameSceneName;
		loadingScene.GetResourceManager().Add(AddNotificationResources(loadingScene));
		Host.CreateSceneObject("IronSourceEvents", typeof(IronSourceEvents), typeof(SupersonicManager));
	}

	/// <summary>
	/// The panel the player sees: the current panel of the current activity.
	/// </summary>
	public static IPanel ShownPanel()
	{
		IActivity activity = ActivityManager.GetActivityManager().GetActivity();
		return activity != null ? activity.GetCurrentPanel() : null;
	}

	/// <summary>
	/// The player's taps on the legal consent screen when it is shown: tick the box, then accept. True if
	/// it tapped.
	/// </summary>
	public static bool TapThroughConsent()
	{
		LegalConsentPanel consentPanel = ShownPanel() as LegalConsentPanel;
		if (consentPanel == null || consentPanel == tappedConsentPanel)
		{
			return false;
		}
		tappedConsentPanel = consentPanel;
		consentPanel.OnCheckBoxToggle();
		consentPanel.OnAcceptClicked();
		return true;
	}

	/// <summary>
	/// The first scene's data when UnityUtils.RestartGame loads it again (its roots are the ones Begin
	/// makes): the loading scene's next scene and notification box resources, the ad manager beside the
	/// ad SDK's object. The singletons among the roots keep the first ones.
	/// </summary>
	private static void LoginSceneData(GameObject root)
	{
		foreach (LoadingScene loadingScene in root.GetComponents<LoadingScene>())
		{
			loadingScene.levelName = GameSceneName;
			AddNotificationResources(loadingScene);
		}
		if (root.GetComponents<IronSourceEvents>().Length > 0)
		{
			root.AddComponent<SupersonicManager>();
		}
	}

	/// <summary>
	/// The game scene's data: its resource maps under the scene's resource manager (the notification box
	/// resources with blank sprites; the march, tile selection, structure, silo and effect resources, their
	/// prefabs blank placeholders; the march path prefab's sizes and its four materials, the world outpost prefab's
	/// two materials, the second for the outpost's type), the toast area's
	/// timing and the HUD layouts' timer strip (a TimerPanel; the expanded timer panel closed) as the HUD prefab
	/// has them, the city's plots, and the cameras: the world and city cameras are the
	/// objects of the world and city selections, and each of the world, region and city cameras holds the camera
	/// controller that moves it (the world map's, the region map's, the city's: the settings' scroll speed takes
	/// each camera's own, and the world selection follows a march with the world's); each holds its audio listener as a child,
	/// which the controller moves with the zoom.
	/// The maps wake with the scene's resource manager, before the objects that take their prefabs.
	/// </summary>
	private static void GameSceneData(GameObject root)
	{
		foreach (GameScene scene in root.GetComponents<GameScene>())
		{
			AddGameSceneData(scene);
		}
	}

	private static void AddGameSceneData(GameScene scene)
	{
		AddNotificationResources(scene);
		AddResourceMap<MarchResources>(scene, "march_resources");
		TileSelectionResources tileSelection = AddResourceMap<TileSelectionResources>(scene, "tile_info_panel_resources");
		MarchMesh marchPath = tileSelection.marchPrefab;
		marchPath.elementSize = 10f;
		marchPath.arrowDistance = 25f;
		marchPath.arrowWidth = 5f;
		marchPath.meshRenderer.materials = new[] { new Material((Shader)null), new Material((Shader)null), new Material((Shader)null), new Material((Shader)null) };
		tileSelection.sharedOutpostPrefab.meshRenderer.materials = new[] { new Material((Shader)null), new Material((Shader)null) };
		AddResourceMap<StructureUpgradeResource>(scene, "structure_resources");
		AddResourceMap<SiloWorldResources>(scene, "silo_world_resources");
		AddResourceMap<EffectMap>(scene, "effect_resources").effects = new[] { Resources.Load<GameObject>("HQ Upgrade Effect") };

		ToastAreaPanel toastArea = scene.uiController.mainHudPanel.toastAreaPanel;
		toastArea.displayTimeSeconds = 1f;
		toastArea.fadeInTimeFraction = 0.25f;
		toastArea.fadeOutTimeFraction = 0.25f;
		toastArea.slideInTimeFraction = 0.25f;
		toastArea.shortDisplayThreshold = 3;
		toastArea.shortDisplayTimeSeconds = 0.5f;

		AddCityPlots(scene);

		foreach (PlatformSpecificHUD layout in new[] { scene.uiController.mainHudPanel.standaloneHUD, scene.uiController.mainHudPanel.mobileHUD })
		{
			layout.timerPanel.GetComponent<TimerPanel>();
			layout.expandedTimerPanel.SetActive(false);
		}

		HudStateManager hud = scene.uiController.mainHudPanel.hudStateManager;
		hud.worldCamera = scene.worldSelectionController.GetComponent<Camera>();
		hud.cityCamera = scene.citySelectionController.GetComponent<Camera>();
		GameObject sharedCameraController = scene.worldMapController.cameraController.gameObject;
		scene.worldMapController.cameraController = hud.worldCamera.gameObject.AddComponent<CameraController>();
		scene.regionController.regionCamera = hud.regionCamera;
		scene.regionController.cameraController = hud.regionCamera.gameObject.AddComponent<CameraController>();
		UnityEngine.Object.Destroy(sharedCameraController);
		foreach (Camera camera in new[] { hud.worldCamera, hud.regionCamera, hud.cityCamera })
		{
			Host.CreateSceneObject("Audio Listener", typeof(AudioListener)).transform.SetParent(camera.transform, false);
		}
		CameraController cityCameraController = hud.cityCamera.gameObject.AddComponent<CameraController>();
		cityCameraController.cityBounds = new Rect(-2000f, -2000f, 4000f, 4000f);
		cityCameraController.defaultCityView = new Vector3(10f, 0f, 10f);

		AddCityScreens(scene);
		AddHeroScreens(scene);
		AddWorldScreens(scene);
		AddAllianceScreens(scene);
		AddHudScreens(scene);
	}

	// The screens' scene data, one file beside this one an area (GameStart.City.cs, GameStart.Hero.cs,
	// GameStart.World.cs, GameStart.Alliance.cs, GameStart.Hud.cs).
	static partial void AddCityScreens(GameScene scene);
	static partial void AddHeroScreens(GameScene scene);
	static partial void AddWorldScreens(GameScene scene);
	static partial void AddAllianceScreens(GameScene scene);
	static partial void AddHudScreens(GameScene scene);

	/// <summary>
	/// A button that the scene holds under the holder, with the listener that the scene file gives it, if any.
	/// </summary>
	private static Button AddButton(GameObject holder, string name, UnityAction onClick = null)
	{
		Button button = new GameObject(name, typeof(Button)).GetComponent<Button>();
		button.transform.SetParent(holder.transform, false);
		if (onClick != null)
		{
			Wire(button, onClick);
		}
		return button;
	}

	/// <summary>
	/// The listener that the scene file gives the button (a persistent one, as the editor wires it).
	/// </summary>
	private static void Wire(Button button, UnityAction onClick)
	{
		UnityEventTools.AddPersistentListener(button.onClick, onClick);
	}

	/// <summary>
	/// A listener with the int argument that the scene file gives it (the editor's int mode).
	/// </summary>
	private static void Wire(Button button, UnityAction<int> onClick, int argument)
	{
		UnityEventTools.AddIntPersistentListener(button.onClick, onClick, argument);
	}

	private static T AddResourceMap<T>(GameScene scene, string resourceName) where T : AbstractResourceMap
	{
		T map = Host.CreateSceneObject(typeof(T).Name, typeof(T)).GetComponent<T>();
		map.resourceName = resourceName;
		map.transform.SetParent(scene.GetResourceManager().transform);
		return map;
	}

	/// <summary>
	/// The city scene's plots: a SlotInstance under the scene's slot controller for each position of each
	/// slot of the player's home city (the scene has one plot for each place the city may build on).
	/// </summary>
	private static void AddCityPlots(GameScene scene)
	{
		Player player = Player.GetCurrentPlayer();
		if (player == null || player.GetHome() == null)
		{
			return;
		}
		foreach (Slot slot in player.GetHome().GetSlots())
		{
			foreach (SlotType type in Enum.GetValues(typeof(SlotType)))
			{
				for (int position = 0; EnumUtils.GetSlotKey(type) == slot.Subtype && position < slot.Quantity; position++)
				{
					SlotInstance plot = Host.CreateSceneObject(type + " Slot " + position, typeof(SlotInstance)).GetComponent<SlotInstance>();
					plot.slotType = type;
					plot.slotPosition = position;
					plot.slotController = scene.slotController;
					plot.transform.SetParent(scene.slotController.transform);
				}
			}
		}
	}

	/// <summary>
	/// A scene's notification box resources, as its scene file holds them under the scene's
	/// resource manager: the box prefab (a placeholder), a blank sprite and a colour for each
	/// NotificationStyle and a blank sprite for each button colour. The client's error boxes need them.
	/// A resource map registers itself when it wakes; one made after the scene woke is added by the caller.
	/// </summary>
	private static NotificationBoxResources AddNotificationResources(AbstractScene scene)
	{
		NotificationBoxResources resources = Host.CreateSceneObject("NotificationBoxResources", typeof(NotificationBoxResources)).GetComponent<NotificationBoxResources>();
		int styles = Enum.GetValues(typeof(NotificationStyle)).Length;
		resources.resourceName = "notification_panel_resources";
		resources.notificationBackgrounds = BlankSprites(styles);
		resources.notificationIcons = BlankSprites(styles);
		resources.notificationColors = new Color[styles];
		resources.buttonSprites = BlankSprites(Enum.GetValues(typeof(NotificationBoxButtonColor)).Length);
		resources.transform.SetParent(scene.GetResourceManager().transform);
		return resources;
	}

	private static Sprite[] BlankSprites(int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		}
		return sprites;
	}
}
