/*
 * Lists craftable gear schematics for one armory slot as a scroll of ComponentGearSchematic cards,
 * and switches between a main view and a slot view. OpenSchematics stores the slot index, builds
 * the cards and shows the slot view with the back button. The back button returns to the main
 * view. When the panel is re-enabled while the slot view is still active, it rebuilds the cards
 * for the stored slot so counts and lock states match current data.
 */
using BelsaNex.ClientUnity.Activity;
using BelsaNex.ClientUnity.Core;
using BelsaNex.ClientUnity.UI.Panels;
using MeltaTro.Data;
using MeltaTro.Scene;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GearSchematicsPanel : Panel
{
    public Button backButton;
    public Image heroBackground;

    public Text schematicsDescription;

    public GameObject schematicScrollView;
    public GameObject schematicPrefab;
    private List<GameObject> spawnedPrefabs = new List<GameObject>();

    public GameObject mainSchematicsHolder;
    public GameObject specificGearSchematicHolder;

    /// <summary>
    /// Slot index from 0 to 3 (helmet, chest, weapon, boots), kept so PopulatePanel can rebuild on
    /// re-enable. Any other value builds nothing.
    /// </summary>
    private int gearSlot;

    public HeroArmoryInfoPanel armoryInfoPanel;
    public Button infoButton;

    public void Awake()
    {
        // The hero background is set once, from the current hero or else the captured hero. The
        // code assumes one of them exists.
        DisplayerHeroImage();
    }

    public void OnEnable()
    {
        backButton.onClick.AddListener(OnBackButtonClick);
        infoButton.onClick.AddListener(OnInfoButtonClick);

        // The slot holder keeps its active state across disable, so this tells whether a slot view
        // was open when the panel was last hidden.
        if (specificGearSchematicHolder.activeInHierarchy)
        {
            backButton.gameObject.SetActive(true);
            PopulatePanel();
        }
        else
        {
            mainSchematicsHolder.SetActive(true);
            specificGearSchematicHolder.SetActive(false);
        }
    }

    public void OnDisable()
    {
        backButton.gameObject.SetActive(false);
        backButton.onClick.RemoveListener(OnBackButtonClick);
        infoButton.onClick.RemoveListener(OnInfoButtonClick);
    }

    public void OpenSchematics(int gearSlot)
    {
        backButton.gameObject.SetActive(true);
        GetSchematics(gearSlot);
        mainSchematicsHolder.SetActive(false);
        specificGearSchematicHolder.SetActive(true);
    }

    private void GetSchematics(int gearSlot)
    {
        this.gearSlot = gearSlot;
        PopulatePanel();
    }

    public void PopulatePanel()
    {
        switch (gearSlot)
        {
            case 0:
                GetGearSchematics(HeroArmoryCategoryType.Helmet);
                break;

            case 1:
                GetGearSchematics(HeroArmoryCategoryType.Chest);
                break;

            case 2:
                GetGearSchematics(HeroArmoryCategoryType.Weapon);
                break;

            case 3:
                GetGearSchematics(HeroArmoryCategoryType.Boots);
                break;
        }
    }

    public void GetGearSchematics(HeroArmoryCategoryType gearCategoryType)
    {
        // Previous cards are destroyed first, so repeated builds do not stack.
        UnityUtils.ClearGameObjectList(spawnedPrefabs);

        List<Item> arr = new List<Item>();
        Shop shop = GameManager.Instance.InstanceManager.Shop;
        ShopCategoryType shopType = EnumUtils.GetShopType(gearCategoryType);

        // A null list from the shop is logged and treated as empty.
        List<Item> items = shop.GetItems(shopType);
        if (items != null)
        {
            arr.AddRange(items);
        }
        else
        {
            LogUtils.Log("No items in category: " + shopType);
        }

        for (int i = 0; i < arr.Count; i++)
        {
            Item gearItem = arr[i];

            // Shop items are narrowed to those whose slot subtype equals the gear slot for this
            // category.
            if (gearItem.Slot.Subtype == EnumUtils.GetGearSlot(gearCategoryType))
            {
                AddItem(gearItem);
            }
        }
    }

    private void AddItem(Item gearItem)
    {
        // Each card is tracked in spawnedPrefabs so the next build can clear it.
        GameObject schematicPrefabObject = UnityUtils.Instantiate(schematicPrefab, schematicScrollView);
        spawnedPrefabs.Add(schematicPrefabObject);
        ComponentGearSchematic schematic = schematicPrefabObject.GetComponent<ComponentGearSchematic>();
        schematic.SetGear(gearItem);
    }


    private void DisplayerHeroImage()
    {
        Player playerInfo = Player.GetCurrentPlayer();
        Hero hero = playerInfo.GetHero();
        if (hero == null)
        {
            hero = playerInfo.GetHeroCapturedByEnemy();
        }
        HeroAvatarType heroType = hero.GetAvatar();

        heroBackground.sprite = ResourceManager.GetHeroLargeSpriteResource(EnumUtils.GetHeroLargeAvatarSpriteName(heroType));
    }

    private void OnBackButtonClick()
    {
        backButton.gameObject.SetActive(false);
        mainSchematicsHolder.SetActive(true);
        specificGearSchematicHolder.SetActive(false);
    }

    private void OnInfoButtonClick()
    {
        ActivityManager.Show(armoryInfoPanel, PanelType.Popup, false);
    }
    public override bool BlockInput()
    {
        return false;
    }
}
