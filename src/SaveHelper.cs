using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LibNbt;
using LibNbt.Tags;
using UnityEngine;

/// <summary>
/// Where the block world keeps its files: one folder per world under savePathRoot.
/// </summary>
public class SaveHelper
{
    public static string savePathRoot = "MyData/";

    public static void Init()
    {
        savePathRoot = Application.persistentDataPath + "/MyData/";
        Directory.CreateDirectory(savePathRoot);
    }

    private static string GetWorldFolder(int worldID)
    {
        return savePathRoot + "World" + worldID + "/";
    }

    public static void CreateWorldFolder(int worldID)
    {
        Directory.CreateDirectory(GetWorldFolder(worldID));
    }

    public static void DeleteWorldFolder(int worldID)
    {
        if (Directory.Exists(GetWorldFolder(worldID)))
        {
            Directory.Delete(GetWorldFolder(worldID), true);
        }
    }

    /// <summary>
    /// A tutorial course is never saved, and its world ID (the course's place in the list) can be
    /// a saved world's too, so it reads nothing.
    /// </summary>
    private static bool IsSaved(string file)
    {
        return !MonoInstance<World>.instance.isTutorial && File.Exists(file);
    }

    private static string GetWorldDataFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "World.dat";
    }

    private static string GetPlayerDataFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "Player.dat";
    }

    private static string GetTileEntitiesFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "TileEntities.dat";
    }

    /// <summary>
    /// The world's seed, time, whether its base camp stands, and where the player is (in world
    /// blocks).
    /// </summary>
    public static void SaveWorldData(World world)
    {
        using (BinaryWriter writer = new BinaryWriter(File.Create(GetWorldDataFile()))) {
            writer.Write(GlobalData.seed);
            writer.Write(world.timeTicks);
            writer.Write(world.cytarenVib_IsBaseBlockGenerated);
            Vector3 position = world.cytarenVib_Man.pos + (Vector3)world.centerAxis;
            writer.Write(position.x);
            writer.Write(position.y);
            writer.Write(position.z);
        }
    }

    /// <summary>
    /// A world saved before gets back its seed, time, base camp flag and the player's place; a new
    /// one keeps the values it starts with.
    /// </summary>
    public static void LoadWorldData(World world)
    {
        if (!IsSaved(GetWorldDataFile())) {
            return;
        }
        using (BinaryReader reader = new BinaryReader(File.OpenRead(GetWorldDataFile()))) {
            GlobalData.seed = reader.ReadInt32();
            world.timeTicks = reader.ReadInt32();
            world.cytarenVib_IsBaseBlockGenerated = reader.ReadBoolean();
            world.cytarenVib_PlayerSpawnPosition = new Vector3(reader.ReadSingle(), reader.ReadSingle(), reader.ReadSingle());
        }
    }

    private static string GetFlowerPackageFile()
    {
        return GetWorldFolder(GlobalData.worldID) + "FlowerPackage.dat";
    }

    /// <summary>
    /// The player (health, food, experience, skill points, magic, skills, tamed kinds), the item
    /// package (its capacity, every grid slot, and for each hotbar slot the grid slot it shows, -1
    /// for none) and the shop's sales.
    /// </summary>
    public static void SavePlayerData(S_EssePlayer player, ItemPackage package)
    {
        NbtFile nbtFile = new NbtFile();
        nbtFile.RootTag = new NbtCompound("player");
        nbtFile.RootTag.Tags.Add(new NbtFloat("health", player.GetHealth()));
        nbtFile.RootTag.Tags.Add(new NbtInt("food", player.hungerMgr.GetFoodLevel()));
        nbtFile.RootTag.Tags.Add(new NbtFloat("saturation", player.hungerMgr.GetFoodSaturationLevel()));
        nbtFile.RootTag.Tags.Add(new NbtFloat("exhaustion", player.hungerMgr.GetFoodExhuastionLevel()));
        nbtFile.RootTag.Tags.Add(new NbtInt("level", player.skillMgr_SM.Level));
        nbtFile.RootTag.Tags.Add(new NbtInt("experience", player.skillMgr_SM.ExpValue));
        nbtFile.RootTag.Tags.Add(new NbtInt("skillPoints", player.skillMgr_SM.SkillPoints));
        nbtFile.RootTag.Tags.Add(new NbtInt("magic", player.skillMgr_SM.MagicValue));
        nbtFile.RootTag.Tags.Add(new NbtInt("capacity", package.currentCapacity));
        NbtList items = new NbtList("items", new NbtCompound[0], NbtTagType.TAG_Compound);
        for (int i = ItemPackage.SHORT_PACKAGE_COUNT; i < package.currentCapacity; i++) {
            items.Tags.Add(GetEntryNbt(package.itemEntrys[i]));
        }
        nbtFile.RootTag.Tags.Add(items);
        for (int i = 0; i < ItemPackage.SHORT_PACKAGE_COUNT; i++) {
            nbtFile.RootTag.Tags.Add(new NbtInt("short" + i, Array.IndexOf(package.itemEntrys, package.itemEntrys[i], ItemPackage.SHORT_PACKAGE_COUNT)));
        }
        AddSkills(nbtFile.RootTag, player.skillMgr_SM);
        AddTamedEntities(nbtFile.RootTag, MonoInstance<World>.instance.tamedEntityManager);
        AddShop(nbtFile.RootTag, MonoInstance<World>.instance.shop);
        nbtFile.SaveFile(GetPlayerDataFile());
    }

    /// <summary>
    /// A new world has no saved player: the package keeps its start. A saved one gets back the
    /// player's values and the package's slots; World.InitShortPack then relinks the hotbar.
    /// </summary>
    public static void LoadPlayerData(S_EssePlayer player, ItemPackage package)
    {
        if (!IsSaved(GetPlayerDataFile())) {
            return;
        }
        NbtFile nbtFile = new NbtFile();
        nbtFile.LoadFile(GetPlayerDataFile());
        NbtCompound root = nbtFile.RootTag;
        player.SetHealth(root.Get<NbtFloat>("health").Value);
        player.hungerMgr.Reset(root.Get<NbtInt>("food").Value, root.Get<NbtFloat>("saturation").Value, root.Get<NbtFloat>("exhaustion").Value);
        player.skillMgr_SM.ResetExperience(root.Get<NbtInt>("level").Value, root.Get<NbtInt>("experience").Value);
        player.skillMgr_SM.SkillPoints = root.Get<NbtInt>("skillPoints").Value;
        player.skillMgr_SM.MagicValue = root.Get<NbtInt>("magic").Value;
        player.skillMgr_SM.RefreshUI();

        package.currentCapacity = root.Get<NbtInt>("capacity").Value;
        package.itemEntrys = new ItemPackageEntry[package.currentCapacity];
        Array.Clear(package.itemCountList, 0, package.itemCountList.Length);
        NbtList items = root.Get<NbtList>("items");
        for (int i = ItemPackage.SHORT_PACKAGE_COUNT; i < package.currentCapacity; i++) {
            ItemPackageEntry entry = GetEntry(items.Get<NbtCompound>(i - ItemPackage.SHORT_PACKAGE_COUNT));
            package.itemEntrys[i] = entry;
            if (entry.id >= 0) {
                package.itemCountList[entry.id] += entry.count;
            }
        }
        for (int i = 0; i < ItemPackage.SHORT_PACKAGE_COUNT; i++) {
            int slot = root.Get<NbtInt>("short" + i).Value;
            package.itemEntrys[i] = slot >= 0 ? package.itemEntrys[slot] : ItemPackageEntry.emptyPackageEntry;
        }
        GetSkills(root, player.skillMgr_SM);
        GetTamedEntities(root, MonoInstance<World>.instance.tamedEntityManager);
        GetShop(root, MonoInstance<World>.instance.shop);
    }

    /// <summary>
    /// The flower package's entries, in their order.
    /// </summary>
    public static void SavePlayerData(S_EssePlayer player, FlowerPackage package)
    {
        NbtFile nbtFile = new NbtFile();
        nbtFile.RootTag = new NbtCompound("flowers");
        NbtList flowers = new NbtList("entries", new NbtCompound[0], NbtTagType.TAG_Compound);
        for (int i = 0; i < package.flowerEntrys.Length; i++) {
            flowers.Tags.Add(GetEntryNbt(package.flowerEntrys[i]));
        }
        nbtFile.RootTag.Tags.Add(flowers);
        nbtFile.SaveFile(GetFlowerPackageFile());
    }

    public static void LoadPlayerData(S_EssePlayer player, FlowerPackage package)
    {
        if (!IsSaved(GetFlowerPackageFile())) {
            return;
        }
        NbtFile nbtFile = new NbtFile();
        nbtFile.LoadFile(GetFlowerPackageFile());
        NbtList flowers = nbtFile.RootTag.Get<NbtList>("entries");
        for (int i = 0; i < package.flowerEntrys.Length && i < flowers.Tags.Count; i++) {
            package.flowerEntrys[i] = GetEntry(flowers.Get<NbtCompound>(i));
        }
    }

    /// <summary>
    /// The furniture package holds nothing of its own (World counts placed furniture in
    /// PlayerPrefs), so there is nothing to write.
    /// </summary>
    public static void SavePlayerData(S_EssePlayer player, FurnaturePackage package)
    {
    }

    public static void LoadPlayerData(S_EssePlayer player, FurnaturePackage package)
    {
    }

    /// <summary>
    /// The tool package is the item package seen by the tool tab; that one is saved.
    /// </summary>
    public static void SavePlayerData(S_EssePlayer player, ToolPackage package)
    {
    }

    public static void LoadPlayerData(S_EssePlayer player, ToolPackage package)
    {
    }

    /// <summary>
    /// The food package holds nothing of its own (World counts placed food in PlayerPrefs), so
    /// there is nothing to write.
    /// </summary>
    public static void SavePlayerData(S_EssePlayer player, FoodPackage package)
    {
    }

    public static void LoadPlayerData(S_EssePlayer player, FoodPackage package)
    {
    }

    private static NbtCompound GetEntryNbt(ItemPackageEntry entry)
    {
        NbtCompound compound = new NbtCompound("entry");
        compound.Tags.Add(new NbtInt("id", entry.id));
        compound.Tags.Add(new NbtInt("count", entry.count));
        compound.Tags.Add(new NbtInt("durability", entry.durability));
        compound.Tags.Add(new NbtInt("maxDurability", entry.maxDurability));
        return compound;
    }

    private static ItemPackageEntry GetEntry(NbtCompound compound)
    {
        ItemPackageEntry entry = new ItemPackageEntry(compound.Get<NbtInt>("id").Value, compound.Get<NbtInt>("count").Value);
        entry.durability = compound.Get<NbtInt>("durability").Value;
        entry.maxDurability = compound.Get<NbtInt>("maxDurability").Value;
        return entry;
    }

    /// <summary>
    /// The level of each combat node (by route and column) and passive node, and the route chosen
    /// (-1 for none).
    /// </summary>
    private static void AddSkills(NbtCompound root, SkillManager skillManager)
    {
        SkillRoutes combatSkills = skillManager.skillTree.combatSkills;
        for (int i = 0; i < combatSkills.routes.Length; i++) {
            for (int j = 0; j < combatSkills.routes[i].Count; j++) {
                root.Tags.Add(new NbtInt("combat" + i + "_" + j, combatSkills.routes[i][j].level));
            }
        }
        for (int i = 0; i < skillManager.skillTree.passiveSkills.Count; i++) {
            root.Tags.Add(new NbtInt("passive" + i, skillManager.skillTree.passiveSkills[i].level));
        }
        root.Tags.Add(new NbtInt("route", combatSkills.selected));
    }

    /// <summary>
    /// The nodes get their levels back, and the learned columns of the chosen route set the
    /// enchant, magic and gain kinds, as SkillManager.LevelUpSkill does.
    /// </summary>
    private static void GetSkills(NbtCompound root, SkillManager skillManager)
    {
        SkillRoutes combatSkills = skillManager.skillTree.combatSkills;
        for (int i = 0; i < combatSkills.routes.Length; i++) {
            for (int j = 0; j < combatSkills.routes[i].Count; j++) {
                combatSkills.routes[i][j].level = root.Get<NbtInt>("combat" + i + "_" + j).Value;
                combatSkills.routes[i][j].ChangeExtraDescription();
            }
        }
        for (int i = 0; i < skillManager.skillTree.passiveSkills.Count; i++) {
            skillManager.skillTree.passiveSkills[i].level = root.Get<NbtInt>("passive" + i).Value;
        }
        combatSkills.selected = root.Get<NbtInt>("route").Value;
        if (combatSkills.selected >= 0) {
            List<NodeCombat> route = combatSkills.routes[combatSkills.selected];
            if (route[0].level > 0) {
                skillManager.enchantType = (EnchantType)(combatSkills.selected + 1);
            }
            if (route[1].level > 0) {
                skillManager.magicType = (ProjectileType)(combatSkills.selected + 1);
            }
            if (route[2].level > 0) {
                skillManager.gainType = (GainType)(combatSkills.selected + 1);
            }
        }
    }

    /// <summary>
    /// For each tamed index whether it is tamed and its summoning favour, and the kind selected in
    /// the mount tab (-1 for none).
    /// </summary>
    private static void AddTamedEntities(NbtCompound root, TamedEntityManager tamedEntityManager)
    {
        for (int i = 0; i < tamedEntityManager.entitiesCanBeTamed.Length; i++) {
            root.Tags.Add(new NbtInt("tamed" + i, tamedEntityManager.IsUnlocked(i) ? 1 : 0));
            root.Tags.Add(new NbtInt("favor" + i, tamedEntityManager.entitiesCanBeTamed[i].summoningFavorability));
        }
        root.Tags.Add(new NbtInt("selectedTamed", tamedEntityManager.selectedEntity));
    }

    private static void GetTamedEntities(NbtCompound root, TamedEntityManager tamedEntityManager)
    {
        for (int i = 0; i < tamedEntityManager.entitiesCanBeTamed.Length; i++) {
            if (root.Get<NbtInt>("tamed" + i).Value == 1) {
                tamedEntityManager.UnlockTamedEntity(i);
            }
            tamedEntityManager.entitiesCanBeTamed[i].summoningFavorability = root.Get<NbtInt>("favor" + i).Value;
        }
        tamedEntityManager.selectedEntity = root.Get<NbtInt>("selectedTamed").Value;
    }

    /// <summary>
    /// The sales shown (their ids in Shop_Sales), whether each is sold out, and the last refresh
    /// time (in ticks).
    /// </summary>
    private static void AddShop(NbtCompound root, Shop shop)
    {
        NbtList sales = new NbtList("sales", new NbtCompound[0], NbtTagType.TAG_Compound);
        for (int i = 0; i < Shop.GROUP_CAPACITY; i++) {
            NbtCompound compound = new NbtCompound("sale");
            compound.Tags.Add(new NbtInt("id", shop.foregroundSaleEntrys[i].id));
            compound.Tags.Add(new NbtInt("soldOut", shop.foregroundSaleEntrys[i].isSoldOut ? 1 : 0));
            sales.Tags.Add(compound);
        }
        root.Tags.Add(sales);
        root.Tags.Add(new NbtString("shopRefreshTime", shop.LastRefreshTime.Ticks.ToString()));
    }

    /// <summary>
    /// The sales picked on entering (Shop.Init, before the level was loaded) give way to the saved
    /// ones, which are the last shown for the next refresh; that refresh, when the saved time is a
    /// day old, picks with the loaded level.
    /// </summary>
    private static void GetShop(NbtCompound root, Shop shop)
    {
        NbtList sales = root.Get<NbtList>("sales");
        for (int i = 0; i < Shop.GROUP_CAPACITY; i++) {
            NbtCompound compound = sales.Get<NbtCompound>(i);
            shop.ResetSalesByID(i, compound.Get<NbtInt>("id").Value, compound.Get<NbtInt>("soldOut").Value == 1);
            shop.lastSaleEntrys[i] = shop.foregroundSaleEntrys[i];
        }
        shop.LastRefreshTime = new DateTime(long.Parse(root.Get<NbtString>("shopRefreshTime").Value));
    }

    /// <summary>
    /// The converters in use (position, fuel, progress and their queue of oven recipes, by index
    /// in CompundTable.converterCompounds), the portals (name, centre, active), with the count
    /// that names the next portal, and the chests (block and slots).
    /// </summary>
    public static void SaveTileEntities(ItemConverterController converterController, PortalController portalController)
    {
        NbtFile nbtFile = new NbtFile();
        nbtFile.RootTag = new NbtCompound("tileEntities");
        NbtList converters = new NbtList("converters", new NbtCompound[0], NbtTagType.TAG_Compound);
        foreach (ItemTimedConverter converter in converterController.GetConverters()) {
            if (!converter.IsConverterExist()) {
                continue;
            }
            NbtCompound compound = new NbtCompound("converter");
            AddPosition(compound, converter.GetPosition());
            compound.Tags.Add(new NbtInt("fuel", converter.GetFuel()));
            compound.Tags.Add(new NbtInt("progress", converter.GetProgress()));
            NbtList queue = new NbtList("queue", new NbtCompound[0], NbtTagType.TAG_Compound);
            int finished = 0;
            for (int i = 0; i < converter.GetQueue().Count; i++) {
                NbtCompound recipe = new NbtCompound("recipe");
                recipe.Tags.Add(new NbtInt("index", Array.IndexOf(CompundTable.converterCompounds, converter.GetQueue()[i])));
                queue.Tags.Add(recipe);
                if (converter.IsFinished(i)) {
                    finished++;
                }
            }
            compound.Tags.Add(new NbtInt("finished", finished));
            compound.Tags.Add(queue);
            converters.Tags.Add(compound);
        }
        nbtFile.RootTag.Tags.Add(converters);
        NbtList portals = new NbtList("portals", new NbtCompound[0], NbtTagType.TAG_Compound);
        foreach (PortalInfo portal in portalController.GetPortalList(PortalType.Main)) {
            NbtCompound compound = new NbtCompound("portal");
            compound.Tags.Add(new NbtString("name", portal.name.ToString()));
            AddPosition(compound, portal.key);
            compound.Tags.Add(new NbtInt("active", portal.isActive ? 1 : 0));
            portals.Tags.Add(compound);
        }
        nbtFile.RootTag.Tags.Add(portals);
        nbtFile.RootTag.Tags.Add(new NbtInt("createdPortals", portalController.CreatedPortalCount));
        NbtList chests = new NbtList("chests", new NbtCompound[0], NbtTagType.TAG_Compound);
        foreach (KeyValuePair<Vector3i, ItemPackageEntry[]> chest in MonoInstance<World>.instance.chestPackageController.GetChests()) {
            NbtCompound compound = new NbtCompound("chest");
            AddPosition(compound, chest.Key);
            NbtList slots = new NbtList("slots", new NbtCompound[0], NbtTagType.TAG_Compound);
            for (int i = 0; i < chest.Value.Length; i++) {
                slots.Tags.Add(GetEntryNbt(chest.Value[i]));
            }
            compound.Tags.Add(slots);
            chests.Tags.Add(compound);
        }
        nbtFile.RootTag.Tags.Add(chests);
        nbtFile.SaveFile(GetTileEntitiesFile());
    }

    /// <summary>
    /// A new world has no converters, portals or chests saved; a saved world gets its own back.
    /// </summary>
    public static void LoadTileEntities(ItemConverterController converterController, PortalController portalController)
    {
        if (!IsSaved(GetTileEntitiesFile())) {
            return;
        }
        NbtFile nbtFile = new NbtFile();
        nbtFile.LoadFile(GetTileEntitiesFile());
        NbtList converters = nbtFile.RootTag.Get<NbtList>("converters");
        for (int i = 0; i < converters.Tags.Count; i++) {
            NbtCompound compound = converters.Get<NbtCompound>(i);
            Vector3i position = GetPosition(compound);
            converterController.Register(position);
            ItemTimedConverter converter = converterController.GetItemConverterByPos(position);
            NbtList queue = compound.Get<NbtList>("queue");
            for (int j = 0; j < queue.Tags.Count; j++) {
                converter.GetQueue().Add(CompundTable.converterCompounds[queue.Get<NbtCompound>(j).Get<NbtInt>("index").Value]);
            }
            converter.SetState(compound.Get<NbtInt>("fuel").Value, compound.Get<NbtInt>("progress").Value, compound.Get<NbtInt>("finished").Value);
        }
        NbtList portals = nbtFile.RootTag.Get<NbtList>("portals");
        List<PortalInfo> portalList = portalController.GetPortalList(PortalType.Main);
        for (int i = 0; i < portals.Tags.Count; i++) {
            NbtCompound compound = portals.Get<NbtCompound>(i);
            portalList.Add(new PortalInfo(new StringBuilder(compound.Get<NbtString>("name").Value), GetPosition(compound), compound.Get<NbtInt>("active").Value == 1));
        }
        portalController.CreatedPortalCount = nbtFile.RootTag.Get<NbtInt>("createdPortals").Value;
        NbtList chests = nbtFile.RootTag.Get<NbtList>("chests");
        for (int i = 0; i < chests.Tags.Count; i++) {
            NbtCompound compound = chests.Get<NbtCompound>(i);
            ItemPackageEntry[] chest = MonoInstance<World>.instance.chestPackageController.GetChestPackage(GetPosition(compound));
            NbtList slots = compound.Get<NbtList>("slots");
            for (int j = 0; j < chest.Length; j++) {
                chest[j] = GetEntry(slots.Get<NbtCompound>(j));
            }
        }
    }

    private static void AddPosition(NbtCompound compound, Vector3i position)
    {
        compound.Tags.Add(new NbtInt("x", position.x));
        compound.Tags.Add(new NbtInt("y", position.y));
        compound.Tags.Add(new NbtInt("z", position.z));
    }

    private static Vector3i GetPosition(NbtCompound compound)
    {
        return new Vector3i(compound.Get<NbtInt>("x").Value, compound.Get<NbtInt>("y").Value, compound.Get<NbtInt>("z").Value);
    }

    /// <summary>
    /// A chunk's test data, in its own file beside the worlds.
    /// </summary>
    public static void SaveTestNbt(int chunkX, int chunkZ, byte[] data)
    {
        File.WriteAllBytes(savePathRoot + "Test_" + chunkX + "_" + chunkZ + ".dat", data);
    }
}
