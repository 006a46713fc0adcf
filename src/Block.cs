/*
 * Block kinds live in a table of 256 shared instances indexed by block id. InitializeAllBlocks
 * first fills every id with a plain Block, then overwrites the kinds that have their own class.
 * InitBlockPropertys then derives each instance's flags from its type alone. That pass reads every
 * entry of blocks and casts the liquid entries, so it needs InitializeAllBlocks to have run first;
 * before then the entries are null. The virtual methods give the defaults a kind keeps unless its
 * class overrides them: a white tint, a crossed-plane mesh, a full box when solid or colliding,
 * and a drop of itself once.
 */
using System;
using UnityEngine;

/// <summary>
/// A block kind: one shared instance per BlockType in blocks[], with the behaviour the map, the
/// mesher, the digger and the placer ask of it.
/// </summary>
public class Block
{
    /// <summary>
    /// Indexed by blockID, the type cast to a byte, so after InitializeAllBlocks every byte value
    /// from 0 to 255 has an instance.
    /// </summary>
    public static Block[] blocks = new Block[256];

    /// <summary>
    /// The six neighbour offsets, in the order up, down, -x, +z, +x, -z.
    /// </summary>
    public static Vector3i[] directions = new Vector3i[]
    {
        new Vector3i(0, 1, 0), new Vector3i(0, -1, 0), new Vector3i(-1, 0, 0),
        new Vector3i(0, 0, 1), new Vector3i(1, 0, 0), new Vector3i(0, 0, -1),
    };

    /// <summary>
    /// These shortcuts are set at the end of InitializeAllBlocks and stay null until then.
    /// </summary>
    public static Block stone;
    public static Block woodPlank;

    // A full cube on the whole block, as GetAABBOffset gives it (min x, y, z, max x, y, z).
    private static readonly float[] fullAABBOffset = new float[] { 0f, 0f, 0f, 1f, 1f, 1f };

    public BlockType type;
    /// <summary>
    /// The type as a byte, used as this block's index in blocks and as the item id it drops.
    /// </summary>
    public byte blockID;
    public DiggingType material;
    public BlockProperty blockProperty;

    // Set by InitBlockPropertys.
    private bool isSolid;
    /// <summary>
    /// Set equal to isSolid by InitBlockPropertys; every flag here is false until that pass runs.
    /// </summary>
    private bool isNormalBlock;
    private bool isReplaceable;
    private bool canDigging;
    private bool hasFrontFace;

    /// <summary>
    /// A kind with no digging material.
    /// </summary>
    public Block(BlockType type) : this(type, DiggingType.None)
    {
    }

    public Block(BlockType type, DiggingType material)
    {
        this.type = type;
        this.blockID = (byte)type;
        this.material = material;
        // Each instance gets its own BlockProperty, so setting isCollideWithEntity for one kind
        // does not touch another.
        this.blockProperty = new BlockProperty();
    }

    /// <summary>
    /// One instance for every block id, of the Block class that gives that kind its behaviour.
    /// Ids with no kind of their own are plain blocks.
    /// </summary>
    public static void InitializeAllBlocks()
    {
        // Ids with no named BlockType still get a plain Block here, so no entry is left null; the
        // Add calls below replace entries by id.
        for (int i = 0; i < 256; i++) {
            blocks[i] = new Block((BlockType)i, DiggingType.None);
        }
        Add(new Block(BlockType.Stone, DiggingType.Stone));
        Add(new BlockDirt(BlockType.Dirt, DiggingType.Dirt));
        Add(new BlockWood(BlockType.Wood, DiggingType.Wood));
        Add(new BlockWater(BlockType.Water));
        Add(new BlockLeaves(BlockType.Leaves, DiggingType.Leaves));
        Add(new BlockSand(BlockType.Sand, DiggingType.Dirt));
        Add(new Block(BlockType.Snow, DiggingType.Dirt));
        Add(new Block(BlockType.Cactus, DiggingType.Leaves));
        Add(new Block(BlockType.Fence, DiggingType.Wood));
        Add(new BlockTorch(BlockType.Torch));
        Add(new BlockCrops(BlockType.Wheat));
        Add(new BlockCrops(BlockType.Sugarbeet));
        Add(new BlockLadder(BlockType.Ladder, DiggingType.Wood));
        Add(new BlockWaterFlow(BlockType.WaterFlow));
        Add(new BlockWaterStill(BlockType.WaterStill));
        Add(new BlockGlass(BlockType.Glass, DiggingType.Stone));
        Add(new BlockLavaFlow(BlockType.LavaFlow));
        Add(new BlockLavaStill(BlockType.LavaStill));
        Add(new Block(BlockType.BedRock));
        Add(new Block(BlockType.SandStone, DiggingType.Stone));
        Add(new Block(BlockType.Ice, DiggingType.Stone));
        Add(new BlockGrassLand(BlockType.GrassLand, DiggingType.Dirt));
        Add(new BlockGrass(BlockType.Grass));
        Add(new BlockWaterLilyPad(BlockType.WaterLilyPad));
        Add(new BlockVine(BlockType.Vine));
        Add(new BlockFarmLand(BlockType.FarmLand, DiggingType.Dirt));
        Add(new BlockOre(BlockType.MagicCrystal, Item.magicCrystal));
        Add(new BlockOre(BlockType.DarkIron, Item.darkIronOre));
        Add(new Block(BlockType.Gold, DiggingType.Stone));
        Add(new BlockOre(BlockType.Amethyst, Item.amethystOre));
        Add(new Block(BlockType.WoodPlank, DiggingType.Wood));
        Add(new Block(BlockType.SolidSnow, DiggingType.Dirt));
        Add(new Block(BlockType.RedBrick, DiggingType.Stone));
        Add(new Block(BlockType.CorrodedDirtLight, DiggingType.Dirt));
        Add(new BlockSurfaceCorrodedDirt(BlockType.CorrodedDirtSurface, DiggingType.Dirt));
        Add(new BlockCorrodedLeaves(BlockType.CorrodedLeaves));
        Add(new Block(BlockType.CorrodedDirt, DiggingType.Dirt));
        Add(new BlockBerryTree(BlockType.BerryTree));
        // The range is inclusive and follows the enum's numeric order, so every BlockType value
        // from WhiteWood to OrangeWood becomes a BlockColorWood.
        for (int i = (int)BlockType.WhiteWood; i <= (int)BlockType.OrangeWood; i++) {
            Add(new BlockColorWood((BlockType)i));
        }
        Add(new BlockBedFeet(BlockType.NEW_BED_01_FEET, DiggingType.Wood));
        Add(new BlockBedHead(BlockType.NEW_BED_01_HEAD, DiggingType.Wood));
        Add(new BlockBedFeet(BlockType.NEW_BED_02_FEET, DiggingType.Wood));
        Add(new BlockBedHead(BlockType.NEW_BED_02_HEAD, DiggingType.Wood));
        // Likewise every value from New_Wood_5 to New_Wood_128 becomes a plain wood-dug block.
        for (int i = (int)BlockType.New_Wood_5; i <= (int)BlockType.New_Wood_128; i++) {
            Add(new Block((BlockType)i, DiggingType.Wood));
        }
        Add(new BlockChair(BlockType.Chair, DiggingType.Wood));
        Add(new BlockPhoto(BlockType.Photo, DiggingType.Wood));
        Add(new Block(BlockType.GreyBrick, DiggingType.Stone));
        Add(new BlockPortalBoss(BlockType.PortalBoss));
        Add(new BlockDoorTop(BlockType.IronDoorTop));
        Add(new BlockDoorBottom(BlockType.IronDoor));
        Add(new BlockOven(BlockType.Oven, DiggingType.Stone));
        Add(new BlockChest(BlockType.Chest, DiggingType.Wood));
        Add(new BlockBedHead(BlockType.BedHead, DiggingType.Wood));
        Add(new BlockBedFeet(BlockType.BedFeet, DiggingType.Wood));
        Add(new Block(BlockType.FenceGate, DiggingType.Wood));
        Add(new BlockDoorTop(BlockType.WoodDoorTop));
        Add(new BlockDoorBottom(BlockType.WoodDoor));
        Add(new BlockPortalBase(BlockType.PortalBase, DiggingType.Stone));
        Add(new BlockPortalSpace(BlockType.PortalSpace));
        Add(new BlockPortal(BlockType.Portal, DiggingType.Stone));
        Add(new Block(BlockType.Furnance, DiggingType.Stone));
        Add(new BlockCraftingTable(BlockType.CraftingTable));
        // Read after all the Adds, so they point at the final instances and not at the
        // placeholders from the first loop.
        stone = blocks[(int)BlockType.Stone];
        woodPlank = blocks[(int)BlockType.WoodPlank];
    }

    private static void Add(Block block)
    {
        // A later Add for the same id replaces the earlier entry, as each one here replaces the
        // plain Block from the first loop.
        blocks[block.blockID] = block;
    }

    /// <summary>
    /// The flags of each kind: what is a solid cube (stops light and flow), what the mesher
    /// draws as a cube, what a placed block replaces, what can be dug, what entities collide
    /// with.
    /// </summary>
    public static void InitBlockPropertys()
    {
        // Flags come from the type, not from the Block subclass, so a kind's class and its flags
        // are set independently.
        for (int i = 0; i < 256; i++) {
            Block block = blocks[i];
            BlockType t = block.type;
            bool liquid = t == BlockType.Water || t == BlockType.WaterFlow || t == BlockType.WaterStill || t == BlockType.LavaFlow || t == BlockType.LavaStill;
            bool plant = t == BlockType.Flower || t == BlockType.Mushroom || t == BlockType.WaterLily || t == BlockType.Sapling
                || t == BlockType.Sunflower || t == BlockType.Rose || t == BlockType.Clove || t == BlockType.Carnation
                || t == BlockType.Reed || t == BlockType.LightFlower || t == BlockType.Wheat || t == BlockType.Sugarbeet
                || t == BlockType.BerryTree || (t >= BlockType.Nature && t <= BlockType.Nature19);
            bool shaped = t == BlockType.Torch || t == BlockType.Ladder || t == BlockType.Vine || t == BlockType.Photo
                || t == BlockType.Fence || t == BlockType.FenceGate || t == BlockType.Chair || t == BlockType.Glass
                || t == BlockType.WaterLilyPad || t == BlockType.Fire || t == BlockType.Cactus
                || t == BlockType.WoodDoor || t == BlockType.WoodDoorTop || t == BlockType.IronDoor || t == BlockType.IronDoorTop
                || t == BlockType.BedFeet || t == BlockType.BedHead
                || (t >= BlockType.NEW_BED_01_FEET && t <= BlockType.NEW_BED_02_HEAD)
                || (t >= BlockType.Table && t <= BlockType.Furinature13)
                || (t >= BlockType.Boli1 && t <= BlockType.Boli9)
                || t == BlockType.PortalSpace || t == BlockType.PortalBoss || t == BlockType.Grass;
            // An id with no named BlockType counts as empty: not solid, replaceable and not
            // diggable.
            bool known = Enum.IsDefined(typeof(BlockType), t);
            bool empty = t == BlockType.Air || !known;
            // For example, Stone is solid; Torch is shaped, so it is not; AirWall is not solid but
            // still collides through isCollideWithEntity below.
            block.isSolid = !empty && !liquid && !plant && !shaped && t != BlockType.AirWall;
            block.isNormalBlock = block.isSolid;
            // Replaceable kinds are Air, unnamed ids, the five liquids, Grass and Fire, so placing
            // a block over one of them overwrites it.
            block.isReplaceable = empty || liquid || t == BlockType.Grass || t == BlockType.Fire;
            // Plants and shaped kinds stay diggable; only empty ids, liquids, BedRock, AirWall,
            // PortalSpace and Fire are excluded.
            block.canDigging = !empty && !liquid && t != BlockType.BedRock && t != BlockType.AirWall && t != BlockType.PortalSpace && t != BlockType.Fire;
            // Placed facing the player: doors, beds and chairs too (a door opens, a bed's head lies
            // beyond its feet and a chair turns by this facing).
            block.hasFrontFace = t == BlockType.Oven || t == BlockType.Furnance || t == BlockType.Chest
                || t == BlockType.WoodDoor || t == BlockType.IronDoor || t == BlockType.BedFeet || t == BlockType.NEW_BED_01_FEET
                || t == BlockType.NEW_BED_02_FEET || t == BlockType.Furinature6 || t == BlockType.Furinature8 || t == BlockType.Chair;
            // Because && binds tighter than ||, this reads as (shaped and not one of the
            // pass-through kinds) or AirWall. So Fence gives true, Torch gives false and AirWall
            // gives true.
            block.blockProperty.isCollideWithEntity = shaped && t != BlockType.Torch && t != BlockType.Vine && t != BlockType.Photo
                && t != BlockType.WaterLilyPad && t != BlockType.Fire && t != BlockType.PortalSpace && t != BlockType.Grass
                || t == BlockType.AirWall;
        }
        ((BlockWaterStill)blocks[(int)BlockType.WaterStill]).maxDecay = 7;
        ((BlockWaterStill)blocks[(int)BlockType.WaterFlow]).maxDecay = 7;
        ((BlockLavaStill)blocks[(int)BlockType.LavaStill]).maxDecay = 4;
        ((BlockLavaStill)blocks[(int)BlockType.LavaFlow]).maxDecay = 4;
    }

    /// <summary>
    /// The default applies no biome tint.
    /// </summary>
    public virtual Color ColorMultiplier(Biome biome, BlockType type)
    {
        return Color.white;
    }

    [Obsolete]
    public virtual Color ColorMultiplier(Map map, int worldX, int worldY, int worldZ)
    {
        return Color.white;
    }

    /// <summary>
    /// By default a block can be placed against any block from any side.
    /// </summary>
    public virtual bool CanPlaceBlockAt(Block attachBlock, BlockFromDirection direction)
    {
        return true;
    }

    /// <summary>
    /// By default digging next to this block changes nothing about it.
    /// </summary>
    public virtual DiggingConvertType ConvertAfterDiggingAround(BlockFromDirection direction, int metaData)
    {
        return DiggingConvertType.None;
    }

    /// <summary>
    /// Kinds that are not cubes and have no shape of their own are drawn as crossed planes.
    /// </summary>
    public virtual void GenBlockMesh(MeshGenerator meshGenerator, Map map, int blockX, int blockY, int blockZ, Chunk chunk, int x, int y, int z, byte blockLight)
    {
        // The metadata is read from the chunk with the chunk-local x, y, z, while the mesher also
        // receives blockX, blockY, blockZ.
        meshGenerator.AddCrossFace(chunk, type, blockX, blockY, blockZ, x, y, z, blockLight, chunk.GetBlockMetaData(x, y, z));
    }

    /// <summary>
    /// The box entities collide with, offsets in the block; null when they pass through.
    /// </summary>
    public virtual float[] GetAABBOffset(int metaData)
    {
        // Solid kinds and colliding kinds, AirWall among them, get the box from 0 to 1 on each
        // axis, whatever the metadata.
        if (isSolid || blockProperty.isCollideWithEntity) {
            return fullAABBOffset;
        }
        return null;
    }

    /// <summary>
    /// The item a dug block gives: the block itself (ids below 256 are the block types).
    /// </summary>
    public virtual int GetDropItem(int metaData)
    {
        // The metadata is ignored here, so every state of the block drops the same item.
        return blockID;
    }

    /// <summary>
    /// How many of the drop item fall: one, unless the kind drops a random number.
    /// </summary>
    public virtual int GetDropCount(int metaData)
    {
        return 1;
    }

    /// <summary>
    /// A random count from min to most; while a tutorial's digging step sets fullDropProbability,
    /// always the most.
    /// </summary>
    protected static int RandomDropCount(int min, int most)
    {
        // In a tutorial, fullDropProbability on TutorialManager forces the highest count; outside
        // a tutorial, TutorialManager is not consulted at all.
        if (MonoInstance<World>.instance.isTutorial && MonoInstance<TutorialManager>.instance.fullDropProbability)
        {
            return most;
        }
        // Unity's integer Range excludes its maximum, hence most + 1. For example, (1, 3) gives 1,
        // 2 or 3.
        return UnityEngine.Random.Range(min, most + 1);
    }

    public virtual int GetExtraDropItem(int metaData)
    {
        // By default there is no extra drop, and the value returned is -1.
        return -1;
    }

    public virtual bool OnHit(AABB hitAABB)
    {
        return false;
    }

    public virtual void OnBlockAdd(World world, int worldX, int worldY, int worldZ)
    {
    }

    public virtual void OnBlockDestroy(World world, int worldX, int worldY, int worldZ)
    {
    }

    public virtual bool NeedUpdate()
    {
        // By default a block takes no scheduled updates.
        return false;
    }

    public virtual bool NeedRandomUpdate()
    {
        // By default a block takes no random updates either.
        return false;
    }

    public virtual void UpdateTick(World world, Chunk chunk, int x, int y, int z)
    {
    }

    public virtual bool IsDirectional()
    {
        return false;
    }

    public bool IsSolid()
    {
        return isSolid;
    }

    public bool CanDigging()
    {
        return canDigging;
    }

    public bool IsReplaceable()
    {
        return isReplaceable;
    }

    public bool HasFrontFace()
    {
        return hasFrontFace;
    }

    public bool RenderAsNormalBlock()
    {
        return isNormalBlock;
    }

    public bool IsWater()
    {
        // Lava is left out here, though InitBlockPropertys treats it as a liquid along with water.
        return type == BlockType.Water || type == BlockType.WaterFlow || type == BlockType.WaterStill;
    }
}
