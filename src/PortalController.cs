/*
 * Tracks portals in a voxel map and builds or tears down their block structure: a 3x3 base on one
 * layer with a 3x3, two-high column of PortalSpace blocks above it. Register and UnRegister keep
 * the list of known portal centres. TryCreate activates a centre after checking the frame, the
 * free space and one amethyst ore, Destroy reverses the block changes and deactivates the entry,
 * and OpenPortal maps a clicked block back to its centre before showing the UI. Each ring block
 * carries metadata i + 1, where i indexes flatDirections, and metadata 0 marks a ring block not
 * claimed by an active portal. CreateBossPortal builds the same shape in the boss stage without
 * adding a list entry.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class PortalController
{
    /// <summary>
    /// The eight horizontal neighbours of a centre block, all with y = 0. Their order matters: a
    /// ring block stores its index plus one as metadata, and subtracting flatDirections[metadata -
    /// 1] gives the centre. For example, metadata 3 means offset (-1,0,1), so a ring block at
    /// (10,5,21) belongs to the centre (11,5,20).
    /// </summary>
    static readonly Vector3i[] flatDirections = { new Vector3i(-1, 0, -1), new Vector3i(-1, 0, 0), new Vector3i(-1, 0, 1), new Vector3i(0, 0, -1), new Vector3i(0, 0, 1), new Vector3i(1, 0, -1), new Vector3i(1, 0, 0), new Vector3i(1, 0, 1) };

    List<PortalInfo> portalList;
    List<PortalInfo> dungeonList;
    Map map;
    ItemPackage itemPackage;
    /// <summary>
    /// Static, so it is shared by every instance and reset to zero each time the constructor runs.
    /// Register numbers new portal names from it, and because it only grows, names are not reused
    /// after UnRegister.
    /// </summary>
    static int totalCreatedPortalCount;

    /// <summary>
    /// Counts entries in portalList whose isActive is set, with a linear scan on every read.
    /// </summary>
    public int ActivedPortalCount
    {
        get
        {
            int count = 0;
            for (int i = 0; i < portalList.Count; i++)
            {
                if (portalList[i].isActive)
                {
                    count++;
                }
            }
            return count;
        }
    }

    /// <summary>
    /// Exposes the static name counter so it can be read and restored from outside; setting it
    /// changes the number the next Register appends.
    /// </summary>
    public int CreatedPortalCount
    {
        set { totalCreatedPortalCount = value; }
        get { return totalCreatedPortalCount; }
    }

    /// <summary>
    /// dungeonList is left null here and is only set through SetDungeonList.
    /// </summary>
    public PortalController(World world, Map map)
    {
        this.map = map;
        itemPackage = world.itemPackage;
        portalList = new List<PortalInfo>();
        totalCreatedPortalCount = 0;
    }

    /// <summary>
    /// Builds an already-active portal at the boss-stage spawn column and returns the y of its base
    /// layer. All base blocks become PortalBoss, and nothing is added to portalList.
    /// </summary>
    public int CreateBossPortal()
    {
        int posX = MathHelper.FastFloor(MonoInstance<World>.instance.playerSpawnPositionInBossStage.x);
        int posZ = MathHelper.FastFloor(MonoInstance<World>.instance.playerSpawnPositionInBossStage.z);
        // Starting value that also caps the result: the loop below only lowers posY, so the base
        // sits at the lowest precipitation height under the 3x3 footprint, but never above 128.
        int posY = 128;

        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                int tempY = map.GetPrecipitationHeightInBossStage(posX + i, posZ + j);
                if (tempY < posY)
                {
                    posY = tempY;
                }
            }
        }

        // All nine footprint blocks, centre included, are overwritten at the chosen height, so the
        // base is flat even on uneven ground.
        for (int i = -1; i < 2; i++)
        {
            for (int j = -1; j < 2; j++)
            {
                map.SetBlockType(posX + i, posY, posZ + j, BlockType.PortalBoss);
            }
        }

        // Ring metadata i + 1 lets Destroy and OpenPortal find the centre from any ring block.
        for (int i = 0; i < flatDirections.Length; i++)
        {
            map.SetBlockMetaData(posX + flatDirections[i].x, posY + flatDirections[i].y, posZ + flatDirections[i].z, i + 1);
        }

        // Two layers, y + 1 and y + 2, of PortalSpace fill the full 3x3 area above the base.
        for (int yOffset = 1; yOffset < 3; yOffset++)
        {
            for (int i = 0; i < flatDirections.Length; i++)
            {
                map.SetBlockType(posX + flatDirections[i].x, posY + flatDirections[i].y + yOffset, posZ + flatDirections[i].z, BlockType.PortalSpace);
            }

            map.SetBlockType(posX, posY + yOffset, posZ, BlockType.PortalSpace);
        }

        // The centre is not in flatDirections, so the centre base block and the space block above
        // it are tagged with metadata 1 separately.
        map.SetBlockMetaData(posX, posY + 1, posZ, 1);
        map.SetBlockMetaData(posX, posY, posZ, 1);

        return posY;
    }

    /// <summary>
    /// Undoes a portal's structure when one of its base blocks of type Portal or PortalBase is
    /// destroyed; other block types are ignored. A PortalBase position is taken as the centre
    /// directly, while a Portal ring block is mapped back to the centre through its metadata. The
    /// base blocks themselves keep their type here; only their metadata and the space above are
    /// cleared.
    /// </summary>
    public void Destroy(Vector3i pos, BlockType blockType)
    {
        if (blockType == BlockType.Portal || blockType == BlockType.PortalBase)
        {
            if (blockType == BlockType.Portal)
            {
                int metaData = map.GetBlockMetaData(pos.x, pos.y, pos.z);
                // Metadata 0 means the ring block is not part of an active portal, so there is
                // nothing to tear down.
                if (metaData <= 0)
                {
                    return;
                }

                int offsetIndex = metaData - 1;
                pos = new Vector3i(pos.x - flatDirections[offsetIndex].x,
                                   pos.y - flatDirections[offsetIndex].y,
                                   pos.z - flatDirections[offsetIndex].z);
            }

            PortalInfo tempPortal = null;

            for (int i = 0; i < portalList.Count; i++)
            {
                if (portalList[i].key == pos)
                {
                    tempPortal = portalList[i];
                    break;
                }
            }

            // Clears the ring metadata so TryCreate can claim these blocks again. The shift binds
            // after the addition, so the chunk column is (x + dx) >> 4 with 16-block chunks. For x
            // = 15 and dx = 1 that is chunk 1, not the centre's chunk 0, which is why each
            // neighbour's chunk is marked dirty.
            for (int i = 0; i < flatDirections.Length; i++)
            {
                map.SetBlockMetaData(pos.x + flatDirections[i].x, pos.y + flatDirections[i].y, pos.z + flatDirections[i].z, 0);
                map.GetChunk(pos.x + flatDirections[i].x >> 4, pos.z + flatDirections[i].z >> 4).isBlockDirty = true;
            }

            for (int yOffset = 1; yOffset < 3; yOffset++)
            {
                for (int i = 0; i < flatDirections.Length; i++)
                {
                    map.SetBlockType(pos.x + flatDirections[i].x, pos.y + flatDirections[i].y + yOffset,
                                     pos.z + flatDirections[i].z, BlockType.Air);
                }

                map.SetBlockType(pos.x, pos.y + yOffset, pos.z, BlockType.Air);
            }

            map.SetBlockMetaData(pos.x, pos.y + 1, pos.z, 0);
            map.SetBlockMetaData(pos.x, pos.y, pos.z, 0);

            // The portal light effect is keyed by the block one above the centre.
            MonoInstance<ParticleController>.instance.Recycle(ParticleType.PortalLight, new Vector3i(pos.x, pos.y + 1, pos.z));

            // The entry stays in portalList and is only made inactive, so the same centre can be
            // activated again with TryCreate.
            if (tempPortal != null)
            {
                tempPortal.isActive = false;
            }

            map.GetChunk(pos.x >> 4, pos.z >> 4).markedUpdate = true;
        }
    }

    /// <summary>
    /// Any type other than Main returns dungeonList, which is null until SetDungeonList has been
    /// called.
    /// </summary>
    public List<PortalInfo> GetPortalList(PortalType type)
    {
        if (type == PortalType.Main)
        {
            return portalList;
        }

        return dungeonList;
    }

    /// <summary>
    /// In the boss stage every call opens the boss portal UI without any block lookup. Otherwise
    /// the position is walked downward to a Portal or PortalBase block and resolved to the portal
    /// centre, which is passed to ShowPortalInterface. If no base is found, or the ring block has
    /// metadata 0, nothing is shown.
    /// </summary>
    public void OpenPortal(Vector3i pos)
    {
        if (MonoInstance<World>.instance.isInBossStage)
        {
            MonoInstance<GameSceneController>.instance.ShowPortalBossInterface();
        }
        else
        {
            BlockType blockType = map.GetBlockType(pos.x, pos.y, pos.z);
            int heightBackup = pos.y;
        
            // Reads the start height and up to three blocks below it, enough to reach the base
            // from either PortalSpace layer. Starting at y = 10, the heights 10, 9, 8 and 7 are
            // read, and the loop returns when 10 - 7 = 3 exceeds 2. It also never reads below y =
            // 1.
            while (blockType != BlockType.Portal && blockType != BlockType.PortalBase)
            {
                if (pos.y <= 1 || heightBackup - pos.y > 2)
                {
                    return;
                }

                pos.y--;
                blockType = map.GetBlockType(pos.x, pos.y, pos.z);
            }

            Vector3i centerBlockPos = pos;

            // A PortalBase hit is already the centre; a Portal hit is treated as a ring block and
            // shifted by its metadata offset.
            if (blockType != BlockType.PortalBase)
            {
                int metaData = map.GetBlockMetaData(pos.x, pos.y, pos.z);
                if (metaData <= 0)
                {
                    return;
                }

                int offsetIndex = metaData - 1;
                centerBlockPos = new Vector3i(pos.x - flatDirections[offsetIndex].x,
                                              pos.y - flatDirections[offsetIndex].y,
                                              pos.z - flatDirections[offsetIndex].z);
            }

            MonoInstance<GameSceneController>.instance.ShowPortalInterface(centerBlockPos);
        }
    }

    /// <summary>
    /// Adds an inactive entry for a portal centre unless one with the same key already exists; the
    /// duplicate check scans from the end of the list.
    /// </summary>
    public void Register(Vector3i key)
    {
        for (int i = portalList.Count - 1; i >= 0; i--)
        {
            if (portalList[i].key == key)
            {
                return;
            }
        }

        // Names run Portal1, Portal2 and so on from the static counter. With a count of 4, the new
        // entry is Portal5 and the count becomes 5.
        StringBuilder name = new StringBuilder(25);
        name.Append("Portal");
        name.Append(totalCreatedPortalCount + 1);

        portalList.Add(new PortalInfo(name, key));
        totalCreatedPortalCount++;
    }

    public void SetDungeonList(List<PortalInfo> dungeonList)
    {
        this.dungeonList = dungeonList;
    }

    /// <summary>
    /// Activates a registered, inactive portal centred at worldPos. It shows an error and stops if
    /// the player lacks one amethyst ore, if any ring block is missing, is not of type Portal or
    /// already carries metadata, or if any of the 18 positions in the two layers above is missing
    /// or not Air. Blocks change and the ore is removed only after every check passes, so a failed
    /// attempt leaves the map and the inventory untouched.
    /// </summary>
    public void TryCreate(Vector3i worldPos)
    {
        if (!itemPackage.IsItemEnough(Item.amethystOre.id, 1))
        {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_diamond"]);
            return;
        }

        PortalInfo tempPortal = null;

        for (int i = 0; i < portalList.Count; i++)
        {
            if (portalList[i].key == worldPos)
            {
                tempPortal = portalList[i];
                break;
            }
        }

        // Unregistered centres and already active portals are ignored without a message.
        if (tempPortal == null || tempPortal.isActive)
        {
            return;
        }

        // Non-zero metadata means the ring block already belongs to an active portal, so
        // neighbouring portals cannot share ring blocks.
        for (int i = 0; i < flatDirections.Length; i++)
        {
            if (!map.IsBlockExist(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y, worldPos.z + flatDirections[i].z)
                || map.GetBlockType(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y, worldPos.z + flatDirections[i].z) != BlockType.Portal
                || map.GetBlockMetaData(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y, worldPos.z + flatDirections[i].z) != 0)
            {
                MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_incomplete"]);
                return;
            }
        }

        // Both layers must be entirely Air, including the column above the centre; a position
        // where IsBlockExist is false fails the same way.
        for (int yOffset = 1; yOffset < 3; yOffset++)
        {
            for (int i = 0; i < flatDirections.Length; i++)
            {
                if (!map.IsBlockExist(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y + yOffset, worldPos.z + flatDirections[i].z))
                {
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_space"]);
                    return;
                }
                else if (map.GetBlockType(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y + yOffset, worldPos.z + flatDirections[i].z) != BlockType.Air)
                {
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_space"]);
                    return;
                }
            }
            
            if (!map.IsBlockExist(worldPos.x, worldPos.y + yOffset, worldPos.z))
            {
                MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_space"]);
                return;
            }
            else if (map.GetBlockType(worldPos.x, worldPos.y + yOffset, worldPos.z) != BlockType.Air)
            {
                MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_portal_space"]);
                return;
            }
        }

        // Same layout as CreateBossPortal: ring metadata i + 1, then PortalSpace in both layers,
        // then metadata 1 on the centre and on the block above it.
        for (int i = 0; i < flatDirections.Length; i++)
        {
            map.SetBlockMetaData(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y,
                                 worldPos.z + flatDirections[i].z, i + 1);
        }

        for (int yOffset = 1; yOffset < 3; yOffset++)
        {
            for (int i = 0; i < flatDirections.Length; i++)
            {
                map.SetBlockType(worldPos.x + flatDirections[i].x, worldPos.y + flatDirections[i].y + yOffset,
                                 worldPos.z + flatDirections[i].z, BlockType.PortalSpace);
            }

            map.SetBlockType(worldPos.x, worldPos.y + yOffset, worldPos.z, BlockType.PortalSpace);
        }

        map.SetBlockMetaData(worldPos.x, worldPos.y + 1, worldPos.z, 1);
        map.SetBlockMetaData(worldPos.x, worldPos.y, worldPos.z, 1);

        // The short package UI is refreshed because the ore was just removed from the inventory.
        tempPortal.isActive = true;
        itemPackage.RemoveItem(Item.amethystOre.id, 1);
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshShortPackage();
        map.GetChunk(worldPos.x >> 4, worldPos.z >> 4).markedUpdate = true;

        Platform.FlurryPortalCreate();
    }

    /// <summary>
    /// Removes the first entry with this key; a missing key is ignored, and the blocks in the map
    /// are not touched.
    /// </summary>
    public void UnRegister(Vector3i key)
    {
        for (int i = 0; i < portalList.Count; i++)
        {
            if (portalList[i].key == key)
            {
                portalList.RemoveAt(i);
                return;
            }
        }
    }

    /// <summary>
    /// Returns true only when the entry is a DungeonPortalInfo with dungeon data, the level read
    /// from the world is at least levelLimit, and the package holds enough of every consumable
    /// item. An empty consumableItems list passes the item check. Nothing is consumed here.
    /// </summary>
    public bool CheckDungeonPortalState(PortalInfo portalInfo)
    {
        DungeonPortalInfo dungeonPortalInfo = portalInfo as DungeonPortalInfo;

        if (dungeonPortalInfo == null)
        {
            return false;
        }

        DungeonInfo dungeoninfo = dungeonPortalInfo.dungeonInfo;

        if (dungeoninfo == null)
        {
            return false;
        }

        // A level equal to levelLimit passes.
        if (MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.Level < dungeoninfo.levelLimit)
        {
            return false;
        }

        for (int i = 0; i < dungeoninfo.consumableItems.Count; i++)
        {
            DungeonInfo.ItemUnion itemData = dungeoninfo.consumableItems[i];

            if (!itemPackage.IsItemEnough(itemData.id, dungeoninfo.consumableItems[i].count))
            {
                return false;
            }
        }

        return true;
    }
}

/// <summary>
/// One known portal: its display name, the centre position used as its key, and whether the
/// structure is currently built.
/// </summary>
public class PortalInfo
{
    public StringBuilder name;
    /// <summary>
    /// Position of the centre base block; every lookup in PortalController matches on it with ==.
    /// </summary>
    public Vector3i key;
    public bool isActive;

    public PortalInfo(StringBuilder name, Vector3i key)
    {
        this.name = name;
        this.key = key;
        this.isActive = false;
    }

    public PortalInfo(StringBuilder name, Vector3i key, bool isActive)
    {
        this.name = name;
        this.key = key;
        this.isActive = isActive;
    }
}
