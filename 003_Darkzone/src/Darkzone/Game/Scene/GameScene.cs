/*
 * Unity game scene that creates city and world object containers, sets the UI resolution mode on
 * start, and disposes selection and activity listeners on destroy. It also holds the description
 * tables and exposes static lookups that reach them through Get(). Those lookups need a GameScene
 * to be the registered scene in the Game state; the hero lookups instead use
 * HeroDescriptions.Instance and do not depend on the scene.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.Scene;
using UnityEngine;
using AssetBundles;
using Darkzone.Game.Data;

namespace Darkzone.Game.Scene
{
    public class GameScene : AbstractScene
    {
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
        /// Unity does not serialize these; SceneAwake creates them, so they stay null until the
        /// scene's awake callback has run.
        /// </summary>
        [System.NonSerialized]
        public GameObject cityObjectGroup;

        [System.NonSerialized]
        public GameObject worldObjectGroup;

        /// <summary>
        /// Each table is created along with the scene component; the static lookups below read them
        /// only through Get().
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
        public AllianceDescriptions allianceDescription = new AllianceDescriptions();
        public UnitDescriptions unitDescription = new UnitDescriptions();
        public StatDescriptions statDescription = new StatDescriptions();
        public TitleDescriptions titleDescription = new TitleDescriptions();
        

        public override SceneState GetState()
        {
            return SceneState.Game;
        }

        protected override void SceneAwake()
        {
            // cityPlane and worldPlane must be assigned in the scene, because each new container
            // is parented to one of their transforms.
            cityObjectGroup = new GameObject("City Objects");
            cityObjectGroup.transform.SetParent(cityPlane.transform);

            worldObjectGroup = new GameObject("World Objects");
            worldObjectGroup.transform.SetParent(worldPlane.transform);
        }

        protected override void SceneStart()
        {
            // Copies the resolution mode from UIController.GetUIController() into the adaptation
            // component once the scene starts.
            uiResolutionAdaptation.SetTargetResolutionMode(UIController.GetUIController().GetResolutionMode());
        }

        protected override void SceneDestroy()
        {
            // Disposes the city selection controller first, then clears the activity manager's
            // listeners.
            citySelectionController.Dispose();
            ActivityManager.GetActivityManager().ClearListeners();
        }

        /// <summary>
        /// When no game scene is active, Get() returns null and this lookup, like every other
        /// Get()-based one, throws NullReferenceException.
        /// </summary>
        public static string GetStructureDescription(StructureType structureType)
        {
            return Get().buildingDescription.GetShortDescription(structureType);
        }

        public static string GetStructureLongDescription(StructureType structureType)
        {
            return Get().buildingDescription.GetLongDescription(structureType);
        }

        public static string GetBuffName(BuffType buffType)
        {
            return Get().buffName.Get(buffType);
        }

        public static string GetBuffDescription(BuffType buffType)
        {
            return Get().buffDescription.Get(buffType);
        }

        public static string GetItemDescription(ItemType itemType)
        {
            return Get().itemDescription.Get(itemType);
        }

        public static string GetDropshipDescription(CarrierType dropshipType)
        {
            return Get().dropshipDescription.Get(dropshipType);
        }

        public static string GetResearchDescription(ResearchType researchType)
        {
            return Get().researchDescription.Get(researchType);
        }

        public static string GetSiloDescription(SiloType siloType)
        {
            return Get().siloDescription.Get(siloType);
        }

        public static string GetDisplayDescription(PlayerDisplayStatsType playerDisplayStatsType)
        {
            return Get().displayDescription.Get(playerDisplayStatsType);
        }

        /// <summary>
        /// The hero lookups go through HeroDescriptions.Instance instead of Get(), so they work
        /// whatever scene is registered.
        /// </summary>
        public static string GetHeroDescription(HeroSkillType heroSkillType)
        {
            return HeroDescriptions.Instance.Get(heroSkillType);
        }

        public static string GetHeroRank(HeroRankType heroRankType)
        {
            return HeroDescriptions.Instance.GetHeroRank(heroRankType);
        }

        public static string GetItemCategoryDescription(ShopCategoryType shopCategoryType)
        {
            return Get().itemCategoryDescription.GetItemCategory(shopCategoryType);
        }

        public static string GetStatDescription(StatType statType)
        {
            return Get().statDescription.Get(statType);
        }

        public static string GetUnitDescription(UnitSpecificType unitType)
        {
            return Get().unitDescription.Get(unitType);
        }

        public static string GetAllianceDescription(AllianceSetting allianceSetting)
        {
            return Get().allianceDescription.Get(allianceSetting);
        }

        /// <summary>
        /// This overload takes status values; both alliance overloads read the same
        /// allianceDescription table.
        /// </summary>
        public static string GetAllianceDescription(AllianceStatus allianceStatus)
        {
            return Get().allianceDescription.Get(allianceStatus);
        }

        public static string GetTitleDescription(TitleType titleType)
        {
            return Get().titleDescription.Get(titleType);
        }

        /// <summary>
        /// Returns null when the helper has no scene or its state is not Game, and the "as" cast
        /// also gives null if a Game-state scene is not a GameScene. For example, while a scene
        /// whose GetState returns another value is registered, every Get()-based lookup above
        /// fails.
        /// </summary>
        public static GameScene Get()
        {
            GameSceneManager sceneManager = GameManager.GetSceneManagerHelper();
            IScene scene = sceneManager.GetScene();
            if (scene == null || scene.GetState() != SceneState.Game)
            {
                return null;
            }

            return scene as GameScene;
        }
    }
}
