/*
 * Serializable item record holding an item's gameplay numbers, type enums, FMOD sound paths,
 * localization texts, visual prefabs and crafting ingredients. Items are copied field by field.
 * The copy constructor and CopyValuesFrom(BIItem) take almost every field from another item, while
 * CopyValuesFrom(JItemData) fills an item from loaded data and turns asset path strings into
 * loaded sprites and prefabs. Reference fields such as the ingredient array and the prefabs end up
 * shared between source and copy, not duplicated. Clear puts an item back to blank values.
 */
using System;
using UnityEngine;

[Serializable]
public class BIItem
{
    /// <summary>
    /// Key that every lookup in BIItemCollection matches on.
    /// </summary>
    public  int                     id;                                     //id

    /// <summary>
    /// For a recipe, BIItemCollection's Awake finds the output item by this id and copies its names
    /// and descriptions into the recipe.
    /// </summary>
    public int                      idCraft;                                //id предмета, получаемого при крафте
    public string                   name = string.Empty;                    //имя предмета
    public int                      count;                                  //количество

    /// <summary>
    /// BIItemCollection sets this to 1000 on every recipe.
    /// </summary>
    public int                      stackMaxSize;                           //Максимальный размер стека...
    public float                    healAmount;                             //Здоровья
    public float                    foodAmount;                             //Еды
    public float                    waterAmount;                            //Жажды
    public float                    damageGathering;                        //Урон при добыче ресурса
    public float                    damageFight;                            //Урон в рукопашной
    public bool                     backstabAllowed;                        //Разрешен ли бэкстаб
    /// <summary>
    /// Defaults to 2, and Clear also puts it back to 2.
    /// </summary>
    public float                    backstabMultiplyer = 2.0f;              //Множитель урона
    public int                      ammoID;                                 //ID патрона для оружия
    public float                    durability;                             //Прочность
    /// <summary>
    /// Hidden from the Inspector but still a public field. BIItemCollection's weapon lookup resets
    /// it to durability.
    /// </summary>
    [HideInInspector]
    public float                    durabilityCurrent;                      //Текущая прочность оружия
    public float                    attackDistanceMultiplyer = 1.0f;        //Длина атаки
    public EBIItemType              itemType;                               //Тип предмета
    public EBIItemType              recipeType;                             //Тип предмета рецепта
    public EBIItemGatheringGroup    itemGatheringGroup;                     //Группа добычи ресурсов
    /// <summary>
    /// Defaults to 1, and Clear restores 1, as it does for animationSpeed.
    /// </summary>
    public float                    attackSpeed = 1.0f;                     //Скорость атаки
    public float                    animationSpeed = 1.0f;                  //Скорость анимации
    public EBIItemAttackAnimationType itemAttackAnimation;                  //Анимация атаки
    public ZPlayerWeaponType        weaponType;                             //Тип оружия
    public EBIItemTechType          techType;                               //Технологический тип
    /// <summary>
    /// Starts at -1 on a new item, but Clear sets it to 0.
    /// </summary>
    public int                      itemSpawnAfterEat = -1;                 //id предмета, появляющегося после употребления
    // AUDIO
    [FMODUnity.EventRef]
    public string                   FMODEvent_sound;                        //Ссылка на звук предмета.
    /// <summary>
    /// The EventRef attribute makes the Inspector pick this string as an FMOD event path, as it
    /// does for the first sound.
    /// </summary>
    [FMODUnity.EventRef]
    public string                   FMODEvent_sound2;                       //Вторая ссылка на звук предмета.

    // ЛОКАЛИЗАЦИЯ
    public string                   localizedName = string.Empty;           //Имя предмета для локализации
    /// <summary>
    /// Like localizedName, this is overwritten on recipes with the text of their output item.
    /// </summary>
    public string                   localizedDescription = string.Empty;    //Описание предмета для локализации


    // ВИЗУАЛ
    public Sprite                   cellSprite;                             //Иконка предмета
    /// <summary>
    /// BIItemCollection loads this prefab and the hands, building and craft prefabs from Resources
    /// path strings when data comes from JSON.
    /// </summary>
    public GameObject               worldRepresentationPrefab;              //Префаб 3д-модельки в мире
    public GameObject               handsRepresentationPrefab;              //Префаб 3д-модельки в руках
    public GameObject               buildingRepresentationPrefab;           //Префаб 3д-модельки-объекта для строительства
    public GameObject               craftRepresentationPrefab;              //Префаб изображения рецепта предмета крафта
    /// <summary>
    /// Copied by the BIItem overload of CopyValuesFrom; the JItemData overload leaves it as the
    /// target held it.
    /// </summary>
    public string                   textNote = string.Empty;                //Заметка предмета

    // КРАФТ
    [SerializeField]
    public BIItemIngridient[]       craftingIngridients;                    //Предметы для крафта
    /// <summary>
    /// Neither CopyValuesFrom overload nor Clear touches this array, so it keeps whatever the
    /// target already held.
    /// </summary>
    public int[]                    craftingIngridients2;

    /// <summary>
    /// Field initializers run before this body, and durability has no initializer, so
    /// durabilityCurrent starts at 0.
    /// </summary>
    public BIItem()
    {
        durabilityCurrent = durability;
    }

    /// <summary>
    /// The item first takes its field initializer values, then the source's values; a null source
    /// leaves the initializer values in place.
    /// </summary>
    public BIItem(BIItem item)
    {
        CopyValuesFrom(item);
    }

   /// <summary>
   /// A null source returns with nothing changed. durabilityCurrent is taken from the source as
   /// well, so a copied worn item keeps its wear.
   /// </summary>
   public void CopyValuesFrom(BIItem item)
    {
        if (item == null)
        {
            return;
        }

        durability                      = item.durability;
        durabilityCurrent               = item.durabilityCurrent;
        id                              = item.id;
        idCraft                         = item.idCraft;
        name                            = item.name;
        count                           = item.count;
        stackMaxSize                    = item.stackMaxSize;
        cellSprite                      = item.cellSprite;
        localizedName                   = item.localizedName;
        localizedDescription            = item.localizedDescription;
        worldRepresentationPrefab       = item.worldRepresentationPrefab;
        handsRepresentationPrefab       = item.handsRepresentationPrefab;
        buildingRepresentationPrefab    = item.buildingRepresentationPrefab;
        healAmount                      = item.healAmount;
        damageGathering                 = item.damageGathering;
        damageFight                     = item.damageFight;
        itemType                        = item.itemType;
        recipeType                      = item.recipeType;
        itemGatheringGroup              = item.itemGatheringGroup;
        // Only the array reference is copied, so editing an ingredient entry changes both items.
        craftingIngridients             = item.craftingIngridients;
        itemAttackAnimation             = item.itemAttackAnimation;
        attackDistanceMultiplyer        = item.attackDistanceMultiplyer;
        waterAmount                     = item.waterAmount;
        foodAmount                      = item.foodAmount;
        backstabMultiplyer              = item.backstabMultiplyer;
        backstabAllowed                 = item.backstabAllowed;
        weaponType                      = item.weaponType;
        FMODEvent_sound                 = item.FMODEvent_sound;
        FMODEvent_sound2                = item.FMODEvent_sound2;
        ammoID                          = item.ammoID;
        textNote                        = item.textNote;
        techType                        = item.techType;
        craftRepresentationPrefab       = item.craftRepresentationPrefab;
        itemSpawnAfterEat               = item.itemSpawnAfterEat;
        attackSpeed                     = item.attackSpeed;
        animationSpeed                  = item.animationSpeed;
    }

    /// <summary>
    /// Copies only a subset. Sounds, weapon fields, speeds and the other unlisted fields keep what
    /// the target already held. A null data argument throws.
    /// </summary>
    public void CopyValuesFrom(JItemData data)
    {
        id                              = data.id;
        idCraft                         = data.idCraft;
        name                            = data.name;
        count                           = data.count;
        stackMaxSize                    = data.stackMaxSize;
        // Resources.Load treats the string as a path under a Resources folder and returns null
        // when no asset of that type is found, which leaves the item without an icon.
        cellSprite                      = Resources.Load<Sprite>(data.cellSprite);
        localizedName                   = data.localizedName;
        localizedDescription            = data.localizedDescription;
        worldRepresentationPrefab       = Resources.Load<GameObject>(data.worldRepresentationPrefab);
        handsRepresentationPrefab       = Resources.Load<GameObject>(data.handsRepresentationPrefab);
        healAmount                      = data.healAmount;
        foodAmount                      = data.foodAmount;
        waterAmount                     = data.waterAmount;
        // Only durability is set here; durabilityCurrent keeps the target's value until the weapon
        // lookup in BIItemCollection copies durability into it.
        durability                      = data.durability;
        damageGathering                 = data.damageGathering;
        damageFight                     = data.damageFight;
        itemType                        = data.itemType;
        itemGatheringGroup              = data.itemGatheringGroup;
        // The item shares the data record's ingredient array rather than getting its own copy.
        craftingIngridients             = data.craftingIngridients;
        // What building recipes and buildings need: the recipe's kind, the tech it needs, and the
        // marker's preview and the placed building.
        recipeType                      = data.recipeType;
        techType                        = data.techType;
        buildingRepresentationPrefab    = Resources.Load<GameObject>(data.buildingRepresentationPrefab);
        craftRepresentationPrefab       = Resources.Load<GameObject>(data.craftRepresentationPrefab);
    }

    /// <summary>
    /// Numbers go to 0, strings to empty and references, including the ingredient array, to null,
    /// while each enum goes to one fixed member. attackDistanceMultiplyer, backstabMultiplyer and
    /// both speeds return to their initializer values of 1, 2 and 1.
    /// </summary>
    public void Clear()
    {
        foodAmount = 0;
        waterAmount = 0;
        durabilityCurrent = 0;
        durability = 0;
		id                              = 0;
        idCraft                         = 0;
        name                            = string.Empty;
        count                           = 0;
        stackMaxSize                    = 0;
        cellSprite                      = null;
        localizedName                   = string.Empty;
        localizedDescription            = string.Empty;
        worldRepresentationPrefab       = null;
        handsRepresentationPrefab       = null;
        buildingRepresentationPrefab    = null;
        craftRepresentationPrefab       = null;
        healAmount                      = 0;
        damageGathering                 = 0;
        damageFight                     = 0;
        itemType                        = EBIItemType.Resource;
        recipeType                      = EBIItemType.Any;
        itemGatheringGroup              = EBIItemGatheringGroup.Any;
        craftingIngridients             = null;
        itemAttackAnimation             = EBIItemAttackAnimationType.HighRightHandSwing;
        attackDistanceMultiplyer        = 1.0f;
        backstabMultiplyer              = 2.0f;
        backstabAllowed                 = false;
        weaponType                      = ZPlayerWeaponType.melee;
        FMODEvent_sound                 = string.Empty;
        FMODEvent_sound2                = string.Empty;
        ammoID                          = 0;
        textNote                        = string.Empty;
        techType                        = EBIItemTechType.none;
        itemSpawnAfterEat               = 0;
        attackSpeed                     = 1f;
        animationSpeed                  = 1f;
    }
}
