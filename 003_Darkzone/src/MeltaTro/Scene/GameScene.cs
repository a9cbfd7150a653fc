/*
 * Main game scene: it holds the controllers and planes wired in the inspector, a set of text
 * tables for game types, and an event listener tied to the scene's lifetime. On awake it creates
 * empty parent objects for city and world content under the two planes. On start it copies the UI
 * controller's resolution mode into the resolution adapter and enables the listener. On destroy it
 * disposes the city selection controller, clears activity listeners and disables the listener.
 * Static lookup helpers find the live scene through Get and read the matching table, so they need
 * the game scene to be current.
 */
using AssetBundles;
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Data;
using BelsaNex.ClientUnity.Scene;
using MeltaTro.Data;
using System;
using UnityEngine;

namespace MeltaTro.Scene {
    public class GameScene : AbstractScene {

        public CitySelectionController citySelectionController;
        public WorldSelectionController worldSelectionController;
        public CollectableSelectionController collectableSelectionController;
        public SlotController slotController;
        public UIController uiController;
        public CityAttackController cityAttackController;
        public WorldMapController worldMapController;
        public RegionController regionController;
        public GameObject cityPlane;
        public GameObject worldPlane;
        public UIResolutionAdaptation uiResolutionAdaptation;
        public AssetBundleController assetBundleController;

        /// <summary>
        /// Text tables built per scene instance with their default constructors; the static helpers
        /// read them through Get, so they can only be reached while this scene is the current one.
        /// </summary>
        public BuildingDescriptions buildingDescription = new BuildingDescriptions();
        public ResearchDescriptions researchDescription = new ResearchDescriptions();
        public SiloDescriptions siloDescription = new SiloDescriptions();
        public BuffNames buffName = new BuffNames();
        public BuffDescriptions buffDescription = new BuffDescriptions();
        public ItemDescriptions itemDescription = new ItemDescriptions();
        public DropshipDescriptions dropshipDescription = new DropshipDescriptions();
        public ItemCategoryDescriptions itemCategoryDescription = new ItemCategoryDescriptions();
        public DisplayDescriptions displayDescription = new DisplayDescriptions();
        public AttributeNames attributeNames = new AttributeNames();
        public AllianceDescriptions allianceDescription = new AllianceDescriptions();
        public UnitDescriptions unitDescription = new UnitDescriptions();
        public StatDescriptions statDescription = new StatDescriptions();
        public TitleDescriptions titleDescription = new TitleDescriptions();
        public TimerDescriptions timerDescriptions = new TimerDescriptions();

        /// <summary>
        /// Created in SceneAwake rather than assigned in the inspector, and marked NonSerialized so
        /// Unity does not store or restore them with the component.
        /// </summary>
        [NonSerialized]
        public GameObject cityObjectGroup;
        [NonSerialized]
        public GameObject worldObjectGroup;

        /// <summary>
        /// Enabled in SceneStart and disabled in SceneDestroy, so its subscriptions are tied to the
        /// scene's start and destroy calls.
        /// </summary>
        private SceneEventListener sceneEventListener = new SceneEventListener();

        public override SceneState GetState() {
            return SceneState.Game;
        }

        /// <summary>
        /// The groups are parented to cityPlane and worldPlane, so both planes must be assigned
        /// before awake or the transform access fails; anything placed under these groups follows
        /// its plane's transform.
        /// </summary>
        protected override void SceneAwake() {
            cityObjectGroup = new GameObject("City Objects");
            cityObjectGroup.transform.SetParent(cityPlane.transform);
            worldObjectGroup = new GameObject("World Objects");
            worldObjectGroup.transform.SetParent(worldPlane.transform);
        }

        protected override void SceneStart() {
            // The resolution mode comes from the shared UI controller, which must already exist
            // when the scene starts.
            uiResolutionAdaptation.SetTargetResolutionMode(UIController.GetUIController().GetResolutionMode());

            sceneEventListener.Enable();
        }

        /// <summary>
        /// Adapts the HUD layout for a notched screen: the casino panel is scaled to 85% in x and
        /// y, and each panel's anchored position is shifted by a fixed 10 to 30 units down, left or
        /// right. Offsets are added to the current position, so a second call moves every panel
        /// again; for example, a panel at y 100 lands at 80 after one call and at 60 after two. It
        /// returns early only when no UI controller exists.
        /// </summary>
        private void UpdateIPhoneXHud() {
            // Adjust HUD down and make smaller
            UIController controller = UIController.GetUIController();
            if (controller == null) {
                return;
            }
            PlatformSpecificHUD hud = controller.mainHudPanel.GetCurrentHUD();
            RectTransform panelRect = hud.casinoHUDPanel.gameObject.GetComponent<RectTransform>();
            // z scale stays 1 so only the on-screen size changes.
            panelRect.localScale = new Vector3(0.85f, 0.85f, 1.0f);
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 20.0f);
            panelRect = hud.buffsHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 30.0f);
            panelRect = hud.missileHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 20.0f);
            panelRect = hud.incomingUFO.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x - 20.0f, panelRect.anchoredPosition.y - 30.0f);
            panelRect = hud.missionHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 10.0f);
            panelRect = hud.allianceHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 10.0f);
            panelRect = hud.deploymentHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x, panelRect.anchoredPosition.y - 10.0f);
            panelRect = hud.cityCompass.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x - 20.0f, panelRect.anchoredPosition.y - 30.0f);
            panelRect = hud.notificationsHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x - 20.0f, panelRect.anchoredPosition.y);
            panelRect = hud.settingsHUDPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x + 20.0f, panelRect.anchoredPosition.y);
            panelRect = hud.allianceHelpPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x + 20.0f, panelRect.anchoredPosition.y);
            panelRect = hud.bookmarksPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x + 20.0f, panelRect.anchoredPosition.y);
            panelRect = hud.gotoPanel.gameObject.GetComponent<RectTransform>();
            panelRect.anchoredPosition = new Vector2(panelRect.anchoredPosition.x + 20.0f, panelRect.anchoredPosition.y);
        }

        protected override void SceneDestroy() {
            citySelectionController.Dispose();
            ActivityManager.GetActivityManager().ClearListeners();

            sceneEventListener.Disable();
        }

        /// <summary>
        /// Each static text helper calls Get, which returns null outside the game scene; the member
        /// access that follows then throws a NullReferenceException, so callers must use these
        /// helpers only while the game scene is current.
        /// </summary>
        public static string GetStructureDescription(StructureType structureType) {
            return GameScene.Get().buildingDescription.GetShortDescription(structureType);
        }

        public static string GetStructureLongDescription(StructureType structureType) {
            return GameScene.Get().buildingDescription.GetLongDescription(structureType);
        }

        public static string GetBuffName(BuffType buffType) {
            return GameScene.Get().buffName.Get(buffType);
        }

        public static string GetBuffDescription(BuffType buffType) {
            return GameScene.Get().buffDescription.Get(buffType);
        }

        public static string GetItemDescription(ItemType itemType) {
            return GameScene.Get().itemDescription.Get(itemType);
        }

        public static string GetDropshipDescription(CarrierType dropshipType) {
            return GameScene.Get().dropshipDescription.Get(dropshipType);
        }

        public static string GetResearchDescription(ResearchType researchType) {
            return GameScene.Get().researchDescription.Get(researchType);
        }

        public static string GetSiloDescription(SiloType siloType) {
            return GameScene.Get().siloDescription.Get(siloType);
        }

        public static string GetDisplayDescription(PlayerDisplayStatsType playerDisplayStatsType) {
            return GameScene.Get().displayDescription.Get(playerDisplayStatsType);
        }

        public static string GetAttributeNames(AttributeNameTypes attributeNameTypes) {
            return GameScene.Get().attributeNames.Get(attributeNameTypes);
        }

        /// <summary>
        /// Hero texts come from the HeroDescriptions singleton instead of a scene field, so these
        /// two helpers do not go through Get.
        /// </summary>
        public static string GetHeroDescription(HeroSkillType heroSkillType) {
            return HeroDescriptions.Instance.Get(heroSkillType);
        }

        public static string GetHeroRank(HeroRankType heroRankType) {
            return HeroDescriptions.Instance.GetHeroRank(heroRankType);
        }

        public static string GetItemCategoryDescription(ShopCategoryType shopCategoryType) {
            return GameScene.Get().itemCategoryDescription.GetItemCategory(shopCategoryType);
        }

        /// <summary>
        /// Unlike the other helpers, the stat lookup is keyed by a string rather than an enum.
        /// </summary>
        public static string GetStatDescription(string statType) {
            return GameScene.Get().statDescription.Get(statType);
        }

        public static string GetUnitDescription(UnitSpecificType unitType) {
            return GameScene.Get().unitDescription.Get(unitType);
        }

        /// <summary>
        /// Two overloads share the alliance table: one is keyed by setting, the other by status.
        /// </summary>
        public static string GetAllianceDescription(AllianceSetting allianceSetting) {
            return GameScene.Get().allianceDescription.Get(allianceSetting);
        }

        public static string GetAllianceDescription(AllianceStatus allianceStatus) {
            return GameScene.Get().allianceDescription.Get(allianceStatus);
        }

        public static string GetTitleDescription(TitleType titleType) {
            return GameScene.Get().titleDescription.Get(titleType);
        }

        /// <summary>
        /// Looks up the scene held by the game's scene manager and returns null when none is set or
        /// its state is not Game; the as cast also gives null if a scene that is not a GameScene
        /// reports the Game state.
        /// </summary>
        public static GameScene Get() {
            GameSceneManager gameSceneManager = GameManager.GetSceneManagerHelper();
            IScene scene = gameSceneManager.GetScene();
            if (scene == null || scene.GetState() != SceneState.Game) {
                return null;
            }
            return scene as GameScene;
        }
    }
}
