/*
 * Runs the block world scene as a Unity singleton: Awake loads the item, block and text tables and
 * builds the inventories, Start calls Init to load saved data and begin the GenerateWorld
 * coroutine, and Update then drives time, monster spawning, ticks and the streaming of chunks
 * around the player. The map keeps a fixed-size rectangle of chunk objects; when the player's
 * chunk drifts from its centre, the rectangle is shifted, chunks that fall out are saved if dirty
 * and reused at new coordinates, and terrain, population, lighting and meshing are rerun on them.
 * That rerun happens either in a coroutine (AsyncGenereteTerrain) or on one background thread
 * (TestDynamicCreateTearrain2), and finished chunks are turned into scene meshes when the main
 * thread drains cytarenVib_Map.chunksNeedToMesh. Scene positions are world block coordinates minus
 * centerAxis, a 512-aligned origin. Boss stages swap the loaded area for a generated arena, and
 * leaving one regenerates the whole rectangle.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine.Serialization;

/// <summary>
/// World.instance, which comes from the MonoInstance&lt;World&gt; base, is used throughout this
/// class, including inside its own methods, in place of this.
/// </summary>
public class World : MonoInstance<World>
{
    /// <summary>
    /// Describes one rectangle shift in whole chunks, measured from the rectangle's centre chunk to
    /// the player's chunk, plus whether interior chunks must be relit and remeshed as well.
    /// </summary>
    public struct DeltaData {
	    public int deltaX;
	    public int deltaZ;
        public bool needUpdateLight;
	    public DeltaData(int x, int z, bool needUpdateLight) {
		    deltaX = x;
		    deltaZ = z;
            this.needUpdateLight = needUpdateLight;
	    }
    }

	/// <summary>
	/// Grid size, in blocks, that centerAxis snaps to; the origin is only moved once the player
	/// would be at least this far from it on x or z.
	/// </summary>
	public const int AXIS_INTERNAL = 512;
	[FormerlySerializedAs("chunkPrefab")]
	public Transform cytarenVib_ChunkPre;
	[FormerlySerializedAs("chunksParent")]
	public Transform cytarenVib_ParentChunks;
	[FormerlySerializedAs("entities")]
	public List<Entity> cytarenVib_Esses;
	[FormerlySerializedAs("player")]
	public S_EssePlayer cytarenVib_Man;
	public S_EssePlayer obleTro_Man => cytarenVib_Man;
	[FormerlySerializedAs("boss")]
	public EntityBoss cytarenVib_BossEsse;
	[FormerlySerializedAs("worldPlayerSpawnPosition")]
	public Vector3 cytarenVib_PlayerSpawnPosition;
	[FormerlySerializedAs("worldTutorialPlayerSpawnPosition")]
	public Vector3 cytarenVib_TutorialPlayerSpawnPosition;
	[FormerlySerializedAs("playerSpawnPosition")]
	public Vector3 cytarenVib_PlayerPosition;
	[FormerlySerializedAs("playerInChunkX")]
	public int cytarenVib_PlayerInChunkX;
	[FormerlySerializedAs("playerInChunkZ")]
	public int cytarenVib_PlayerInChunkZ;
	[FormerlySerializedAs("map")]
	public Map cytarenVib_Map;
	public Map obleTro_Map => cytarenVib_Map;
	[FormerlySerializedAs("mapSize")]
	public int cytarenVib_MapSize = 16;
	public ITerrainGenerator terrainGenerator;
	public LightProcessor lightProcessor;
	public IMeshGenerator meshGenerator;
	/// <summary>
	/// Second mesh generator, used only by the background thread, so that it never shares a
	/// BatchProcessor with meshGenerator on the main thread.
	/// </summary>
	private IMeshGenerator asyncMeshGenerator;
	public BaseCampGenerator baseCampGenerator;
	public static bool isUseMultiThread;
	[FormerlySerializedAs("isBaseCampGenerated")]
	public bool cytarenVib_IsBaseBlockGenerated;
	public Shop shop;
	public BlockRemover blockRemover;
	public BlockAdder blockAdder;
	public ItemPackage itemPackage;
	public FlowerPackage flowerPackage;
	public FurnaturePackage furnaturePackage;
	public ToolPackage toolPackage;
	public FoodPackage foodPackage;
	public ChestPackageController chestPackageController;
	public ItemConverter itemConverter;
	public ItemConverterController itemConverterCtrl;
	public PortalController portalController;
	public HandHolder handHolder;
	/// <summary>
	/// Item id in the hand; -1 means nothing is held, and ids below 256 are also used as a block
	/// type by OnSetItemSelect.
	/// </summary>
	public int currentHoldItemId = -1;
	/// <summary>
	/// Game time in ticks; it advances once per timeTicker interval outside the tutorial and boss
	/// stages, and GetSurvivedDays divides it by ticks per day.
	/// </summary>
	public int timeTicks;
	public TamedEntityManager tamedEntityManager;
	public ItemMeshGenerator itemMeshGenerator;
	/// <summary>
	/// Sixteen brightness levels indexed by light value; these literals are overwritten in Awake by
	/// a quadratic curve.
	/// </summary>
	public static float[] lightValue = new float[]
	{
		0.25f, 0.3f, 0.35f, 0.4f, 0.45f, 0.5f, 0.55f, 0.6f, 0.65f, 0.7f, 0.75f, 0.8f, 0.85f, 0.9f, 0.95f, 1.0f
	};
	private Thread thread;
	public System.Random worldRandom;
	public bool isTutorial;
    public bool isInBossStage;
    public Vector3 playerSpawnPositionInBossStage;
    public Vector3 bossSpawnPosition;
    public int bossStageSeed;
    public DungeonInfo bossDungeonInfo;
    public int dungeonIndex;
	/// <summary>
	/// Gates the once-per-interval work in Update; it is built with 1.0f and is asked each frame
	/// with Time.deltaTime.
	/// </summary>
	private Regulator timeTicker = new Regulator(1.0f);
	public bool isLoaded;
	/// <summary>
	/// Fraction shown on the loading bar while isLoaded is false; generation coroutines raise it
	/// step by step and Update passes it to the UI.
	/// </summary>
	float loadedProgress;
	public bool needRespawn = false;
	/// <summary>
	/// World block offset subtracted from every scene position; a chunk at chunkX is drawn at
	/// chunkX * 16 - centerAxis.x.
	/// </summary>
	public Vector3i centerAxis;
	/// <summary>
	/// centerAxis as it was when the last generation finished; the generation coroutines write it
	/// and this file never reads it.
	/// </summary>
	public Vector3i oldCenterAxis;
	/// <summary>
	/// 512-aligned offset of the starting position, set once by ResetCenterAxisOnStart and used by
	/// InitPlayerPos to turn the saved position into scene coordinates.
	/// </summary>
	Vector3i diffAxis;
    /// <summary>
    /// Scratch grids the size of the chunk rectangle; during a shift they mark which old slots and
    /// which new slots overlap, and both the coroutine and the thread reuse these two arrays.
    /// </summary>
    bool[,] oldGridIntersectionFlags;
    bool[,] newGridIntersectionFlags;
	/// <summary>
	/// Set after a chunk mesh is uploaded and cleared on the next frame, so Update uploads at most
	/// one chunk every other frame.
	/// </summary>
	bool isLastFrameToMesh = false;
	/// <summary>
	/// Throttle counters used while isDynamicBuild is true; timeFlag counts seconds and both are
	/// reset to zero once it passes 1.
	/// </summary>
	float timeFlag = 0;
	float genTimeFlag = 0;
	/// <summary>
	/// Becomes true the first time a background rebuild is requested, and enables the upload
	/// throttle in Update.
	/// </summary>
	public bool isDynamicBuild = false;

	// Use this for initialization
	void Awake()
	{
        // The world seed comes from a System.Random seeded with the current millisecond; Init
        // later feeds it to LCG, the terrain generator and the base camp generator.
        GlobalData.seed = new System.Random(DateTime.Now.Millisecond).Next();
		// Each table loader returns false on failure, and any failure asks the application to
		// quit.
		if (!AchievementFileReader.SetAchievementAttribute ()) {
			Application.Quit ();
		}
        if (!MoneyFileReader.SetConsumableMoney())
        {
            Application.Quit();
        }
        if (!ItemFileReader.SetItemDrawing()) {
			Application.Quit ();
		}
        if (!GlobalStringManager.Initialize())
        {
            Application.Quit();
        }

		base.Awake();
		// Rebuilds the light table as 0.15 + v * v * 0.85 with v = (i + 1) / 16, so level 0 gives
		// about 0.153, level 7 gives 0.3625 and level 15 gives exactly 1.0.
		for (int i = 0; i < lightValue.Length; i++) {
			float v = (i + 1f) / lightValue.Length;
			lightValue [i] = 0.15f + v * v * 0.85f;
		}
		Block.InitializeAllBlocks ();
		isTutorial = GlobalData.isTutorial;
		isInBossStage = false;
		// Picks the chunk count: 6 in the tutorial, otherwise mapSizeLevel 1 gives (1 + 2) * 4 =
		// 12.
		if (isTutorial) {
			cytarenVib_MapSize = 6;
		}
		else {
			cytarenVib_MapSize = (GlobalData.mapSizeLevel + 2) * 4;
		}
		Block.InitBlockPropertys ();

		// The Map is built here with fixed arguments, before the flag grids below read its
		// chunkRectWidthX and chunkRectWidthZ.
		cytarenVib_Map = new Map (16, 16);
		Item.Init ();
		itemPackage = new ItemPackage();
        flowerPackage = new FlowerPackage();
        furnaturePackage = new FurnaturePackage();
        toolPackage = new ToolPackage();
        foodPackage = new FoodPackage();
		itemConverter = new ItemConverter (itemPackage);
		itemConverterCtrl = new ItemConverterController ();
		chestPackageController = new ChestPackageController ();
		CompundTable.Init ();
		shop = new Shop();
		// The tutorial gets its own tamed entity manager subclass; in both cases Initialize runs
		// right after construction.
		if (isTutorial) {
			tamedEntityManager = new TamedEntityManagerInTutorial();
		}
		else {
			tamedEntityManager = new TamedEntityManager();
		}
		tamedEntityManager.Initialize();
		// Unity takes one cull distance per layer, 32 in all; entries left at 0 fall back to the
		// camera's far clip plane, so only the three named layers are culled early.
		float[] distances = new float[32];
		distances[LayerMask.NameToLayer("Particle_TorchFire")] = 30;
		distances[LayerMask.NameToLayer("Living")] = 45;
		distances[LayerMask.NameToLayer("Cutout")] = 40;
		Camera.main.layerCullDistances = distances;
		itemMeshGenerator = new ItemMeshGenerator();
        SaveHelper.Init();
        SaveHelper.CreateWorldFolder(GlobalData.worldID);
        GlobalDataFile.Init();

        // Both grids must match the map's rectangle size, because every shift indexes them by
        // local chunk x and z.
        oldGridIntersectionFlags = new bool[cytarenVib_Map.chunkRectWidthX, cytarenVib_Map.chunkRectWidthZ];
		newGridIntersectionFlags = new bool[cytarenVib_Map.chunkRectWidthX, cytarenVib_Map.chunkRectWidthZ];
		// The loading bar starts at 0.2 before Start runs Init.
		loadedProgress = 0.2f;
	}

	/// <summary>
	/// Places the held block at a ray hit and updates per-world counters in PlayerPrefs. If the
	/// held stack is empty, it offers a purchase of that item.
	/// </summary>
	public void AddBlockAt(Vector3 rayHitPos)
	{
		// Runs only when an item is held, its count is above zero and blockAdder reports that a
		// block was placed; a failed placement consumes nothing.
		if (currentHoldItemId >= 0 && handHolder.GetCurrentHoldItemCount() > 0 && blockAdder.AddBlockAt(rayHitPos)) {
            // Furniture, food and flower items each keep their own counter; every other placed
            // item counts under the BLOCKS keys.
            if (isFurnaturePack(World.instance.currentHoldItemId) || isFoodPack(World.instance.currentHoldItemId) || isFlowerPack(World.instance.currentHoldItemId))
            {
                if (isFurnaturePack(World.instance.currentHoldItemId))
                {
                    // Keys join prefix, item id and world id with no separator, so item 9 in world
                    // 3 reads and writes "FurnaturePack93"; a missing key starts from 0.
                    int NUM_FurnaturePack = PlayerPrefs.GetInt("FurnaturePack" + World.instance.currentHoldItemId + GlobalData.worldID, 0) + 1;
                    PlayerPrefs.SetInt("FurnaturePack" + World.instance.currentHoldItemId + GlobalData.worldID, NUM_FurnaturePack);
                    Debug.Log("FurnaturePack === " + PlayerPrefs.GetInt("FurnaturePack" + World.instance.currentHoldItemId + GlobalData.worldID, 0));
                }
                else if (isFoodPack(World.instance.currentHoldItemId))
                {
                    int NUM_FoodPack = PlayerPrefs.GetInt("FoodPack" + World.instance.currentHoldItemId + GlobalData.worldID, 0) + 1;
                    PlayerPrefs.SetInt("FoodPack" + World.instance.currentHoldItemId + GlobalData.worldID, NUM_FoodPack);
                    Debug.Log("FoodPack === " + PlayerPrefs.GetInt("FoodPack" + World.instance.currentHoldItemId + GlobalData.worldID, 0));
                }
                else if (isFlowerPack(World.instance.currentHoldItemId))
                {
                    // Flowers also add to a world-wide FlowerPack total before the per-item
                    // FlowerPack counter is bumped.
                    int NUM_BLOCKS = PlayerPrefs.GetInt("FlowerPack" + GlobalData.worldID, 0) + 1;
                    PlayerPrefs.SetInt("FlowerPack" + GlobalData.worldID, NUM_BLOCKS);
                    Debug.Log("FlowerPack === " + PlayerPrefs.GetInt("FlowerPack" + GlobalData.worldID, 0));
                    int NUM_BLOCKSX = PlayerPrefs.GetInt("FlowerPack" + World.instance.currentHoldItemId + GlobalData.worldID, 0) + 1;
                    PlayerPrefs.SetInt("FlowerPack" + World.instance.currentHoldItemId + GlobalData.worldID, NUM_BLOCKSX);
                    Debug.Log("FlowerPack === " + PlayerPrefs.GetInt("FlowerPack" + World.instance.currentHoldItemId + GlobalData.worldID, 0));
                }
            }
            else
            {
                // BLOCKS + worldID counts every placement of this kind, and the second key counts
                // placements of this item id.
                int NUM_BLOCKS = PlayerPrefs.GetInt("BLOCKS" + GlobalData.worldID, 0) + 1;
                PlayerPrefs.SetInt("BLOCKS" + GlobalData.worldID, NUM_BLOCKS);
                Debug.Log("BLOCKS === " + PlayerPrefs.GetInt("BLOCKS" + GlobalData.worldID, 0));

                int NUM_BLOCKSX = PlayerPrefs.GetInt("BLOCKS" + World.instance.currentHoldItemId + GlobalData.worldID, 0) + 1;
                PlayerPrefs.SetInt("BLOCKS" + World.instance.currentHoldItemId + GlobalData.worldID, NUM_BLOCKSX);
                Debug.Log("BLOCKS === " + PlayerPrefs.GetInt("BLOCKS" + World.instance.currentHoldItemId + GlobalData.worldID, 0));
            }
            

			// A water bucket is swapped for an empty bucket instead of being used up; anything
			// else goes through RemoveCurrentHoldItem.
			if (handHolder.currentHoldItemId == Item.waterBucket.id) {
				handHolder.ChangeCurrentHoldItem (Item.emptyBucket.id);
				AudioManager.instance.PlayBlockWater ();
			}
			else {
				handHolder.RemoveCurrentHoldItem ();
			}
		}
		else if (currentHoldItemId >= 0 && handHolder.GetCurrentHoldItemCount() == 0 && !InputHandler.IsUi) {
            ItemPackageEntry emptyEntry = World.instance.itemPackage.GetItemPackageEntry(UIPlayingItemButtonEvent.currentIndex);
			int priceId = UIItemIconFactory.instance.forPriceByid(emptyEntry.id);
			int buyItemId = emptyEntry.id;
            // Ids 4, 1 and 5 return without any dialog; OnSetItemSelect shows a toast for these
            // same ids instead.
            if(emptyEntry.id == 4 || emptyEntry.id == 1 || emptyEntry.id == 5)
            {
                return;
            }
            else if (emptyEntry.id == Item.woodSword.id || emptyEntry.id == Item.darkIronPickaxe.id)
            {
                GameSceneController.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], priceId, buyItemId, new PurchaseCallBack(World.instance.itemPackage.AddItemDurability), JumpType.AddItem);
            }
            else
            {
                GameSceneController.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], priceId, buyItemId, new PurchaseCallBack(World.instance.itemPackage.AddItemNumber), JumpType.AddItem);
            }
		}
	}

	/// <summary>
	/// Coroutine form of the chunk rectangle shift, used after a transport. It spreads the work
	/// over frames and updates loadedProgress between stages, then marks the world loaded.
	/// </summary>
	IEnumerator AsyncGenereteTerrain ( object o  )
	{
        var deltaData = (DeltaData)o;
		// The new rectangle is the old one moved by the delta; for example, minX 10 with deltaX 3
		// becomes 13.
		int newChunkRectMinX = cytarenVib_Map.chunkRectMinX + deltaData.deltaX;
		int newChunkRectMinZ = cytarenVib_Map.chunkRectMinZ + deltaData.deltaZ;

		// Both grids are cleared first because they are shared between shifts.
		for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
			for (int z = 0; z < cytarenVib_Map.chunkRectWidthZ; z++) {
				oldGridIntersectionFlags [x, z] = false;
				newGridIntersectionFlags [x, z] = false;
			}
		}
		// Finds the x range that lies in both rectangles. With width 12, old minX 10 and new minX
		// 13, the overlap is x 13 to 21. When moving negative it runs from the old min to new min
		// + width, and a shift of a full width or more leaves it empty.
		int xStart = newChunkRectMinX;
		int xEnd = cytarenVib_Map.chunkRectMaxX;
		if (newChunkRectMinX < cytarenVib_Map.chunkRectMinX) {
			xStart = cytarenVib_Map.chunkRectMinX;
			xEnd = newChunkRectMinX + cytarenVib_Map.chunkRectWidthX;
		}
		int zStart = newChunkRectMinZ;
		int zEnd = cytarenVib_Map.chunkRectMaxZ;
		if (newChunkRectMinZ < cytarenVib_Map.chunkRectMinZ) {
			zStart = cytarenVib_Map.chunkRectMinZ;
			zEnd = newChunkRectMinZ + cytarenVib_Map.chunkRectWidthZ;
		}
		// Each overlapping chunk is marked at its old local slot and at its new local slot; in the
		// example, old slots 3 to 11 map to new slots 0 to 8.
		for (int x = xStart; x < xEnd; x++) {
			for (int z = zStart; z < zEnd; z++) {
				oldGridIntersectionFlags [x - cytarenVib_Map.chunkRectMinX, z - cytarenVib_Map.chunkRectMinZ] = true;
				newGridIntersectionFlags [x - newChunkRectMinX, z - newChunkRectMinZ] = true;
			}
		}

		// Old slots outside the overlap give up their chunk objects for reuse. There are as many
		// of them as there are unmarked new slots, so the later Dequeue calls never run dry.
		Queue<Chunk> chunksNeedRemove = new Queue<Chunk> ();
		List<Chunk> chunksDontRemove = new List<Chunk> ();
		for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
			for (int z = 0; z < cytarenVib_Map.chunkRectWidthZ; z++) {
				if (oldGridIntersectionFlags [x, z]) {
					chunksDontRemove.Add (cytarenVib_Map.GetRectLocalChunk (x, z));
				}
				else {
					chunksNeedRemove.Enqueue (cytarenVib_Map.GetRectLocalChunk (x, z));
				}
			}
		}
		// Kept chunks move to the slot their own coordinates give in the new rectangle. Every
		// chunk was collected first, so no reference is lost when a slot is overwritten.
		for (int i = 0; i < chunksDontRemove.Count; i++) {
			Chunk chunk = chunksDontRemove [i];
			cytarenVib_Map.SetRectLocalChunk (chunk, chunk.chunkX - newChunkRectMinX, chunk.chunkZ - newChunkRectMinZ);
		}
		loadedProgress = 0.2f;
		// One end-of-frame yield separates the slot moves from the change to the rectangle bounds.
		yield return new WaitForEndOfFrame ();
		// Block bounds are chunk bounds times 16, applied as << 4; for example, minX 13 becomes
		// block 208.
		cytarenVib_Map.chunkRectMinX = newChunkRectMinX;
		cytarenVib_Map.chunkRectMinZ = newChunkRectMinZ;
		cytarenVib_Map.chunkRectMaxX = cytarenVib_Map.chunkRectMinX + cytarenVib_Map.chunkRectWidthX;
		cytarenVib_Map.chunkRectMaxZ = cytarenVib_Map.chunkRectMinZ + cytarenVib_Map.chunkRectWidthZ;
		cytarenVib_Map.chunkRectMinBlockX = cytarenVib_Map.chunkRectMinX << 4;
		cytarenVib_Map.chunkRectMaxBlockX = cytarenVib_Map.chunkRectMaxX << 4;
		cytarenVib_Map.chunkRectMinBlockZ = cytarenVib_Map.chunkRectMinZ << 4;
		cytarenVib_Map.chunkRectMaxBlockZ = cytarenVib_Map.chunkRectMaxZ << 4;

		List<Chunk> newChunks = new List<Chunk> ();
		List<Chunk> needGenMeshChunks = new List<Chunk> ();
        List<Chunk> needSpreadLightChunks = new List<Chunk>();
		// Scans rows from the highest z down and each row from low x to high x; recycled chunks
		// are dequeued in this order.
		for (int z = cytarenVib_Map.chunkRectWidthZ - 1; z >= 0; z--) {
			for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
				if (!newGridIntersectionFlags [x, z]) {
					// A recycled chunk is saved if dirty and cleared outside the tutorial and boss
					// stage, then moved to its new coordinate and placed in its slot.
					var rectChunk = chunksNeedRemove.Dequeue ();
					newChunks.Add (rectChunk);
                    // The old contents are unloaded before Reset and SetPos. The chunk object then
                    // stands for a new coordinate and gets fresh terrain below. A dirty chunk left
                    // behind is saved first.
                    if (rectChunk.isBlockDirty && (!isTutorial)&&(!isInBossStage)) {
                        ChunkProvider.instance.SaveChunk (rectChunk, false);
                    }
                    rectChunk.Unload();
					rectChunk.Reset ();
					rectChunk.SetPos (x + cytarenVib_Map.chunkRectMinX, z + cytarenVib_Map.chunkRectMinZ);
					cytarenVib_Map.SetRectLocalChunk (rectChunk, x, z);
					// Scene position is the chunk's block coordinate minus centerAxis; chunkX 70
					// with centerAxis.x 1024 gives 1120 - 1024 = 96.
					rectChunk.chunkGameObject.newPos = new Vector3 ((rectChunk.chunkX << 4) - centerAxis.x, 0.0f, (rectChunk.chunkZ << 4) - centerAxis.z);
					// New chunks on the outer ring of the rectangle are hidden and left unmeshed.
					// They still get terrain and light, which the inner chunks can then read at
					// their edges.
					if (x == 0 || z == 0 || x == cytarenVib_Map.chunkRectWidthX-1 || z == cytarenVib_Map.chunkRectWidthZ-1) {
                        rectChunk.chunkGameObject.gameObject.SetActiveRecursively(false);
						rectChunk.needGenMesh = false;
					}
				}
				else {
					// Kept chunks on the ring are only saved when dirty; their meshes are not
					// rebuilt.
					if (x == 0 || z == 0 || x == cytarenVib_Map.chunkRectWidthX-1 || z == cytarenVib_Map.chunkRectWidthZ-1) {
						Chunk rectChunk = cytarenVib_Map.GetRectLocalChunk (x, z);
						if (rectChunk.isBlockDirty && (!isTutorial)&&(!isInBossStage)) {
							ChunkProvider.instance.SaveChunk (rectChunk, false);
						}
					}
					else {
						Chunk rectChunk = cytarenVib_Map.GetRectLocalChunk (x, z);
						if (rectChunk.isBlockDirty && (!isTutorial)&&(!isInBossStage)) {
							ChunkProvider.instance.SaveChunk (rectChunk, false);
						}
						// Selects the kept column or row that sat on the old outer ring and is now
						// interior. With width 12 and deltaX 3 that is x = 8, which was old x =
						// 11, and with deltaX -3 it is x = 3. Such a chunk was never meshed and
						// now borders fresh chunks, so its game object is reset and it is meshed.
						if ((deltaData.deltaX > 0 && x == cytarenVib_Map.chunkRectWidthX - 1 - deltaData.deltaX)
                           || (deltaData.deltaX < 0 && x == -deltaData.deltaX)
                           || (deltaData.deltaZ > 0 && z == cytarenVib_Map.chunkRectWidthZ - 1 - deltaData.deltaZ)
                           || (deltaData.deltaZ < 0 && z == -deltaData.deltaZ)) {
							rectChunk.chunkGameObject.Reset ();
							needGenMeshChunks.Add (rectChunk);
							rectChunk.needGenMesh = true;
						}
                        else if (deltaData.needUpdateLight)
                        {
                            rectChunk.chunkGameObject.Reset();
                            needGenMeshChunks.Add(rectChunk);
                            rectChunk.needGenMesh = true;
                        }
                        // The kept line one step further in (x = 7 in the deltaX 3 example) gets
                        // its boundary sky light spread again so light crosses into the newly
                        // exposed chunks; the negative z case is skipped while a light update is
                        // pending.
                        if ((deltaData.deltaX > 0 && x == cytarenVib_Map.chunkRectWidthX - 1 - deltaData.deltaX - 1)
                           || (deltaData.deltaX < 0 && x == -deltaData.deltaX + 1)
                           || (deltaData.deltaZ > 0 && z == cytarenVib_Map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1)
                           || (deltaData.deltaZ < 0 && z == -deltaData.deltaZ + 1 && !deltaData.needUpdateLight))
                        {
                            needSpreadLightChunks.Add(rectChunk);
                        }
                    }
				}
			}
		}
		loadedProgress = 0.4f;
		yield return new WaitForEndOfFrame ();
		// Terrain must exist before population, and both must finish before lighting, because
		// light is computed from the blocks.
		terrainGenerator.GenerateChunkTerrain (newChunks);
		terrainGenerator.Populate (newChunks);
		loadedProgress = 0.6f;
		yield return new WaitForEndOfFrame ();
		// Full lighting runs for new and remeshed chunks first; boundary spreading runs afterwards
		// so every neighbour already has its own light.
		lightProcessor.LightChunks (newChunks);
		lightProcessor.LightChunks (needGenMeshChunks);
		lightProcessor.SpreadExtBoundarySkyLight (newChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needGenMeshChunks);
        lightProcessor.SpreadExtBoundarySkyLight(needSpreadLightChunks);
		loadedProgress = 0.8f;
		yield return new WaitForEndOfFrame ();
		// Only new chunks and the chunks chosen above are meshed; other kept chunks keep the
		// meshes they already have.
		meshGenerator.GenerateMeshes (newChunks);
		meshGenerator.GenerateMeshes (needGenMeshChunks);
		loadedProgress = 1.0f;
		// After a half-second pause, every chunk waiting in chunksNeedToMesh is built into a Unity
		// mesh in one go, unlike the one-per-two-frames pace in Update.
		yield return new WaitForSeconds (0.5f);
		Chunk genChunk = null;
		while (cytarenVib_Map.chunksNeedToMesh.Count > 0) {
			genChunk = cytarenVib_Map.chunksNeedToMesh.Dequeue ();
			genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0.0f, (genChunk.chunkZ << 4) - centerAxis.z);
			genChunk.chunkGameObject.CreateFromChunk (genChunk);
			genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
		}
		// Only now do time, ticks and chunk streaming in Update resume.
		isLoaded = true;
		GameSceneController.instance.HideProgress ();

		// Records the origin this generation was built for.
		oldCenterAxis = centerAxis;
	}

	public void CancelDropItem()
	{
		handHolder.CancelDropItem ();
	}

	/// <summary>
	/// Lets the map run its own mesh step once per frame, after every Update.
	/// </summary>
	void LateUpdate()
	{
		cytarenVib_Map.GenMesh ( this );
	}

	/// <summary>
	/// While loaded, it advances time, streams chunks around the player, uploads finished meshes,
	/// spawns or ticks the map and ticks tamed entities. Before loading ends it only reports
	/// progress.
	/// </summary>
	void Update()
	{
		if (isLoaded) {
			TimeManager.instance.UpdateTime ();
			if (!isTutorial && !isInBossStage) {
				// Streaming is off in the tutorial and boss stage, where the loaded area is fixed.
				UpdateChunkRectByPlayer ( cytarenVib_Man.pos );

				bool needGenMesh = true;
				// With dynamic building on, uploads pause while genTimeFlag is above 0.2; both
				// counters go back to zero once timeFlag passes one second.
				if (isDynamicBuild) {
					isLastFrameToMesh = false;
					timeFlag += Time.deltaTime;
					if (genTimeFlag > 0.2f) {
						needGenMesh = false;
					}
					if (timeFlag > 1) {
						timeFlag = 0;
						genTimeFlag = 0;
					}
						
				}

				// Uploads need an upload-free previous frame, no running background rebuild and a
				// non-empty queue; waiting for the thread keeps the main thread from building
				// meshes from chunks the thread is still filling.
				if (needGenMesh && !isLastFrameToMesh && !IsBackgroundThreadWorking && cytarenVib_Map.chunksNeedToMesh.Count > 0) {
					isLastFrameToMesh = true;
					Chunk genChunk = null;
					// Dequeues and drops entries until it reaches one whose game object has not
					// been converted and whose needGenMesh is false, or until the queue is empty.
					while (cytarenVib_Map.chunksNeedToMesh.Count > 0) {
						genChunk = cytarenVib_Map.chunksNeedToMesh.Dequeue ();
						if (genChunk != null)
						if (!genChunk.chunkGameObject.hasConvertToUnityMesh&&!genChunk.needGenMesh) {
							break;
						}
					}
					// The chunk dequeued last is positioned and converted unless it already has a
					// Unity mesh.
					if (genChunk != null)
					if (!genChunk.chunkGameObject.hasConvertToUnityMesh) {
						genChunk.chunkGameObject.newPos = new Vector3 ((genChunk.chunkX << 4) - centerAxis.x, 0.0f, (genChunk.chunkZ << 4) - centerAxis.z);
						genChunk.chunkGameObject.CreateFromChunk (genChunk);
						genChunk.chunkGameObject.transform.position = genChunk.chunkGameObject.newPos;
					}
				}
				else {
					// Any frame without an upload clears the flag, so the next eligible frame can
					// upload again.
					isLastFrameToMesh = false;
				}
			}

			// Monsters spawn at night everywhere except in a boss stage whose boss is missing or
			// dead.
			if (DayNightCycleController.instance.IsAtNight()) {
				if (!isInBossStage || (cytarenVib_BossEsse && !cytarenVib_BossEsse.IsDead)) {
					cytarenVib_Map.SpawnMonster ( this );
				}
			}
			else {
				// Random block ticks run in daytime only and only in the open world.
				if(!isInBossStage && !isTutorial) 
					cytarenVib_Map.RandomUpdateTick ( this );
			}
			// Once per interval, world time advances only in the open world, and map ticks stop in
			// a boss stage. In the tutorial, map ticks wait until TutorialManager allows updates.
			if (timeTicker.IsReady(Time.deltaTime)) {
				if (!isInBossStage && !isTutorial) {
					timeTicks++;
					DayNightCycleController.instance.SetTime ( timeTicks );
				}
				if (!isInBossStage) {
					if (!isTutorial || TutorialManager.instance.EnableUpdate) {
						cytarenVib_Map.UpdateTick ( this );
					}
				}
				// Tamed entities tick on every interval in every mode.
				tamedEntityManager.UpdateTick();
			}
		}
		else {
			// While loading, this is the only work Update does.
			GameSceneController.instance.SetLoadedProgress (loadedProgress);
		}
	}

	/// <summary>
	/// True only while the thread exists and is neither unstarted nor stopped; ThreadState is a
	/// flag set, so each state is tested by its own bit.
	/// </summary>
	public bool IsBackgroundThreadWorking
	{
		get {
			return thread != null && ((thread.ThreadState & ThreadState.Stopped) == 0) && ((thread.ThreadState & ThreadState.Unstarted) == 0);
		}
	}

    /// <summary>
    /// Set by SkipNight and carried into the next DeltaData, which makes a rebuild relight and
    /// remesh interior chunks even when the player has not moved.
    /// </summary>
    public bool NeedUpdateSkyLight { get; set; }

    /// <summary>
    /// Creates one chunk prefab instance per slot of the rectangle, so
    /// cytarenVib_Map.InitializeGridChunks must already have filled every slot; each instance is
    /// named after its chunk and linked to it.
    /// </summary>
    private void CreateChunkPrefabs()
	{
		for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
			for (int z = 0; z < cytarenVib_Map.chunkRectWidthZ; z++) {
				Chunk chunk = cytarenVib_Map.GetRectLocalChunk ( x, z );
				Vector3 pos = new Vector3 (chunk.chunkX * cytarenVib_Map.chunkBlockCountX - centerAxis.x, 0.0f, chunk.chunkZ * cytarenVib_Map.chunkBlockCountZ - centerAxis.z);
				Transform tf = (Transform)Instantiate (cytarenVib_ChunkPre, pos, Quaternion.identity);
				tf.parent = cytarenVib_ParentChunks;
				tf.name = chunk.ToString ();
				ChunkGameObject co = tf.GetComponent<ChunkGameObject> ();
				chunk.chunkGameObject = co;
				chunk.chunkGameObject.newPos = pos;
				co.Init ();
			}
		}
	}

	/// <summary>
	/// Rebuilds the loaded area around an absolute block position and moves the player there,
	/// either by shifting the rectangle or, when leaving a boss stage, by regenerating everything.
	/// </summary>
	void CreateTerrainAfterTransport ( Vector3 position )
	{
		// Waits for any background rebuild to finish, because the rectangle fields and grids are
		// about to be changed again.
		if (IsBackgroundThreadWorking) {
			thread.Join ();
		}

		// The origin may jump first, so the player's scene position on the next line is measured
		// from the updated centerAxis.
		ResetCenterAxis (position);
		Vector3 playerPos = new Vector3 (position.x - centerAxis.x, position.y, position.z - centerAxis.z);
		cytarenVib_Man.Transport ( playerPos );
		// Despite its name, this is the rectangle's centre chunk: min 10 with width 12 gives 10 +
		// 6 = 16.
		int minChunkRectX = cytarenVib_Map.chunkRectMinX + (cytarenVib_Map.chunkRectWidthX >> 1);
		int minChunkRectZ = cytarenVib_Map.chunkRectMinZ + (cytarenVib_Map.chunkRectWidthZ >> 1);
		cytarenVib_PlayerInChunkX = MathHelper.FastFloor (position.x) >> 4;
		cytarenVib_PlayerInChunkZ = MathHelper.FastFloor (position.z) >> 4;
		// The delta is the target chunk minus that centre; for example, position x 300 is chunk
		// 18, which gives delta 2.
		int deltaX = cytarenVib_PlayerInChunkX - minChunkRectX;
		int deltaZ = cytarenVib_PlayerInChunkZ - minChunkRectZ;
		
		isLoaded = false;
		loadedProgress = 0f;
		GameSceneController.instance.ShowProgress ();
		// Leaving a boss stage restores day and night, the indicator, music, sun and render level,
		// re-centres the map on the player's chunk and generates the whole rectangle again.
		if (isInBossStage) {
			DayNightCycleController.instance.Initialize(timeTicks);
            NeedUpdateSkyLight = false;
			isInBossStage = false;
			if (GlobalData.showIndicator) {
				IndicatorManager.instance.ShowIndicator ();
			}
			AudioManager.instance.StopDungeonMusic ();
			GameSceneController.instance.uiPlaying.SetBossHealthVisibility (false);
			cytarenVib_Map.ResetMapCenter (cytarenVib_PlayerInChunkX, cytarenVib_PlayerInChunkZ);
			GameSceneController.instance.SetRenderLevel (GlobalData.mapSizeLevel);
            DayNightCycleController.instance.sun.GetComponent<Renderer>().enabled = true;
			RecycleAllUnusedInPool ();
			StartCoroutine (GenerateWorld ());
		}
		else {
			// The tutorial never shifts its rectangle; a zero delta only redoes the interior
			// meshes when a light update is pending.
			if( isTutorial ) {
				deltaX = deltaZ = 0;
			}
            // The pending light request is handed over to this rebuild and then cleared.
            StartCoroutine(AsyncGenereteTerrain(new DeltaData(deltaX, deltaZ, NeedUpdateSkyLight)));
            NeedUpdateSkyLight = false;
        }
	}

    /// <summary>
    /// Called by Invoke three seconds after Init, and hides the loading overlay whether or not
    /// generation has finished.
    /// </summary>
    public void dleayPro()
    {
        GameSceneController.instance.HideProgress();
    }

    /// <summary>
    /// Enters a dungeon boss stage. It charges the consumable items, saves the open world, moves
    /// the player to the arena spawn, starts GenerateBossStageWorld and spawns the boss; nothing
    /// happens if either info object is null.
    /// </summary>
    public void EnterBossStage ( DungeonPortalInfo dungeonPortalInfo, int portalIndex )
	{
		if (dungeonPortalInfo != null) {
			DungeonInfo dungeonInfo = dungeonPortalInfo.dungeonInfo;
			if (dungeonInfo != null) {

				Platform.FlurryDungeonEnter (portalIndex);

                bossDungeonInfo = dungeonInfo;
                dungeonIndex = portalIndex;
				// Each consumable entry is removed by its id and count; con and del refer to the
				// same entry.
				for (int i = 0; i < dungeonInfo.consumableItems.Count; i++) {
					var con = dungeonInfo.consumableItems [i];
					var del = dungeonInfo.consumableItems [i];
					itemPackage.RemoveItem (con.id, del.count);
				}
				GameSceneController.instance.uiPlaying.RefreshShortPackage ();
				// A running background rebuild is joined before the save and the arena generation
				// touch the chunks.
				if (IsBackgroundThreadWorking) {
					thread.Join ();
				}
				needRespawn = true;
				cytarenVib_Man.Dismount ();
				// The open world is saved with recycling only on the first entry; SaveWorldData
				// also does nothing while isInBossStage is true.
				if (!isInBossStage) {
					SaveWorldData ( true );
				}

				RecycleAllUnusedInPool ();
				IndicatorManager.instance.HideIndicator ();

				cytarenVib_Man.SetRotation (Quaternion.identity);
				// Random.Range with int arguments excludes the upper bound, so the seed lies in 0
				// to 1048575.
				bossStageSeed = UnityEngine.Random.Range (0, 1048576);
				isInBossStage = true;
				// Clearing isLoaded stops streaming, ticks and spawning in Update until the arena
				// is ready.
				isLoaded = false;
				loadedProgress = 0f;

                GameSceneController.instance.SetRenderLevel (3);

                GameSceneController.instance.uiPlaying.SetBossHealthVisibility(true);
                GameSceneController.instance.uiPlaying.SetBossHealth(1);
                DayNightCycleController.instance.sun.GetComponent<Renderer> ().enabled = false;
                DayNightCycleController.instance.SetTime(150 * 6);
                GameSceneController.instance.SetLoadedProgress(loadedProgress);
				cytarenVib_Man.Transport (playerSpawnPositionInBossStage);
				ResetCenterAxis (playerSpawnPositionInBossStage);
				GameSceneController.instance.ShowProgress ();
				// Unity runs a started coroutine up to its first yield right away, so the map is
				// re-centred and arena terrain is generated before the boss is spawned on the next
				// line.
				StartCoroutine ( GenerateBossStageWorld() );
				cytarenVib_BossEsse = AnimalCreator.instance.SpawnBoss (dungeonInfo.monsterID, bossSpawnPosition, dungeonInfo.dropoutItems, dungeonInfo.healthRadio, dungeonInfo.damageRadio, dungeonInfo.defenseRadio);
			}
		}
	}

	/// <summary>
	/// Builds the arena around map centre 0, 0 in four stages with yields between them, then marks
	/// the world loaded and starts dungeon music.
	/// </summary>
	private IEnumerator GenerateBossStageWorld()
	{
		
		cytarenVib_Map.ResetMapCenter (0, 0);
		List<Chunk> AllChunks = cytarenVib_Map.GetAllChunks ();
		List<Chunk> allChunksInBossStage = cytarenVib_Map.GetAllChunksInBossStage ();
		List<Chunk> allVisibleChunks = cytarenVib_Map.GetAllVisibleChunksInBossStage ();
		// Every chunk object is hidden and stale mesh requests are dropped so nothing from the
		// open world stays visible.
		for (int i = 0; i < AllChunks.Count; i++) {
            AllChunks[i].chunkGameObject.gameObject.SetActiveRecursively(false);
		}
		cytarenVib_Map.chunksNeedToMesh.Clear();

		// Terrain covers all arena chunks, but decorations are placed only on the visible ones.
		GenerateTerrain (allChunksInBossStage);
		loadedProgress = 0.25f;
		yield return new WaitForEndOfFrame ();
		GenerateWorldDecorations ( allVisibleChunks );
		Vector3 spawnPosition = playerSpawnPositionInBossStage;
		// The player stands two blocks above the height that CreateBossPortal returns.
		spawnPosition.y = portalController.CreateBossPortal() + 2;
		cytarenVib_Man.Transport (spawnPosition);
		GenerateLighting ( allChunksInBossStage );
		loadedProgress = 0.5f;
		yield return new WaitForEndOfFrame ();
		// Chunks are sorted nearest the rectangle centre first; afterwards only the visible ones
		// are flagged for meshing.
		allChunksInBossStage.Sort(ChunksComparedByDistanceFromMapCenter);
		for (int i = 0; i < allChunksInBossStage.Count; i++) {
			allChunksInBossStage [i].needGenMesh = false;
		}
		for (int i = 0; i < allVisibleChunks.Count; i++) {
			allVisibleChunks [i].needGenMesh = true;
		}
		meshGenerator.GenerateMeshes (allChunksInBossStage);
		loadedProgress = 0.75f;
		yield return new WaitForEndOfFrame ();
		Chunk chunk = null;
		// Converts every queued chunk mesh in one frame, placed relative to centerAxis.
		while (cytarenVib_Map.chunksNeedToMesh.Count > 0) {
			chunk = cytarenVib_Map.chunksNeedToMesh.Dequeue ();
			chunk.chunkGameObject.newPos = new Vector3 ((chunk.chunkX << 4) - centerAxis.x, 0.0f, (chunk.chunkZ << 4) - centerAxis.z);
			chunk.chunkGameObject.CreateFromChunk (chunk);
			chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
		}
		// The two progress values are set back to back, so the bar only ever shows 1.0.
		loadedProgress = 0.9f;
		loadedProgress = 1.0f;
		yield return new WaitForSeconds (0.5f);

		isLoaded = true;
		GameSceneController.instance.HideProgress ();
		AudioManager.instance.PlayDungeonMusic ();
		oldCenterAxis = centerAxis;
	}

	/// <summary>
	/// Full chunk lighting must come before boundary sky light spreading, which reads neighbouring
	/// chunks' light.
	/// </summary>
	private void GenerateLighting ( List<Chunk> chunks )
	{
		lightProcessor.LightChunks (chunks);
		lightProcessor.SpreadExtBoundarySkyLight (chunks);
	}

	private void GenerateTerrain ( List<Chunk> chunks )
	{
		terrainGenerator.GenerateChunkTerrain (chunks);
	}

	/// <summary>
	/// Generates the entire rectangle at startup or after a boss stage: terrain, decorations, a
	/// one-time base camp, lighting and meshes, with yields and timing logs between stages. It then
	/// saves and marks the world loaded.
	/// </summary>
	private IEnumerator GenerateWorld()
	{
		// The visible list marks which chunks get meshes; all chunks receive terrain, decorations
		// and light.
		List<Chunk> allVisibleChunks = cytarenVib_Map.GetAllVisibleChunks ();
		List<Chunk> allChunks = cytarenVib_Map.GetAllChunks ();
		MyProfiler.Start();
		GenerateTerrain (allChunks);
		MyProfiler.EndAndLog ("Generate Terrain");

		loadedProgress = 0.4f;
		yield return new WaitForEndOfFrame ();
		MyProfiler.Start();
		GenerateWorldDecorations ( allChunks );
		MyProfiler.EndAndLog ("Generate World Decorations");
		// The base camp is built at the player position only once per world and never in the
		// tutorial; the flag stops later runs from building it again.
		if (!cytarenVib_IsBaseBlockGenerated && !isTutorial) {
			MyProfiler.Start();
			baseCampGenerator.GenerateBuildings (cytarenVib_PlayerPosition);
			cytarenVib_IsBaseBlockGenerated = true;
			MyProfiler.EndAndLog ("Generate Base Camp");
		}
		MyProfiler.Start();
		GenerateLighting ( allChunks );
		MyProfiler.EndAndLog ("Generate Lighting");
		loadedProgress = 0.6f;
		yield return new WaitForEndOfFrame ();
		// Sorting puts chunks near the rectangle centre first; meshing is then limited to the
		// visible chunks.
		allChunks.Sort(ChunksComparedByDistanceFromMapCenter);
		MyProfiler.Start();
		for (int i = 0; i < allChunks.Count; i++) {
			allChunks [i].needGenMesh = false;
		}
		for (int i = 0; i < allVisibleChunks.Count; i++) {
			allVisibleChunks [i].needGenMesh = true;
		}
		meshGenerator.GenerateMeshes (allChunks);
		MyProfiler.EndAndLog ("Generate Meshes");
		loadedProgress = 0.8f;
		yield return new WaitForEndOfFrame ();
		Chunk chunk = null;
		// All finished meshes are converted in one frame here.
		while (cytarenVib_Map.chunksNeedToMesh.Count > 0) {
			chunk = cytarenVib_Map.chunksNeedToMesh.Dequeue ();
			chunk.chunkGameObject.newPos = new Vector3 ((chunk.chunkX << 4) - centerAxis.x, 0.0f, (chunk.chunkZ << 4) - centerAxis.z);
			chunk.chunkGameObject.CreateFromChunk (chunk);
			chunk.chunkGameObject.transform.position = chunk.chunkGameObject.newPos;
		}
		// Chunks changed by the base camp are saved right away, without recycling.
		ChunkProvider.instance.SaveChunks ( baseCampGenerator.populatedChunks, false );
		if (!isInBossStage&&!isTutorial) {
			SaveHelper.SaveWorldData ( this );
		}

		loadedProgress = 1.0f;
		yield return new WaitForSeconds (0.5f);
		isLoaded = true;
		TimeManager.instance.SetSceneTime ();
		GameSceneController.instance.HideProgress ();
		// A player whose saved state is dead is sent into the revive flow as soon as loading ends.
		if(cytarenVib_Man.IsDead)
		{
			GameSceneController.instance.ShowRevive();
			cytarenVib_Man.OnStartDie ();
		}
		// In the tutorial the skip button appears only after generation has finished.
		oldCenterAxis = centerAxis;
		if (isTutorial) {
			NGUITools.SetActive(TutorialManager.instance.btSkip, true);
		}
	}

	private void GenerateWorldDecorations ( List<Chunk> chunks )
	{
		terrainGenerator.Populate (chunks);
	}

	/// <summary>
	/// Whole days only, by integer division: with 1000 ticks per day, 2500 ticks gives 2.
	/// </summary>
	public int GetSurvivedDays ()
	{
		return timeTicks / DayNightCycleController.instance.totalTicksPerDay;
	}

	/// <summary>
	/// Startup sequence run from Start. It loads saved data, builds the generators, places the
	/// player, creates the chunk rectangle and its objects, then starts GenerateWorld; the order
	/// matters because each step reads what the one before it set.
	/// </summary>
	void Init()
	{
		TimeManager.instance.UpdateTime ();
		// The portal controller must exist before the portal UI is initialised and before tile
		// entities are loaded into it.
		portalController = new PortalController ( this, cytarenVib_Map );
		if (!DataReader.ReadInitialData ()) {
			Debug.LogError ("Error Occurs when read game data");
		}
		GameSceneController.instance.SetRenderLevel ( GlobalData.mapSizeLevel );
		// Start value for timeTicks, assigned before LoadWorldData is called;
		// DayNightCycleController is then initialised from whatever timeTicks holds.
		timeTicks = 300;
		SaveHelper.LoadWorldData ( this ); 

		LCG.SetSeed ( GlobalData.seed );
		DayNightCycleController.instance.Initialize (timeTicks);
        NeedUpdateSkyLight = false;
		GameSceneController.instance.uiPortal.Initialize ( portalController );
		ParticleController.instance.ResetRecycleDistance ( cytarenVib_Map.chunkRectWidthX );
		
		blockRemover = new BlockRemover ( this, cytarenVib_Map );
		blockAdder = new BlockAdder ( this, cytarenVib_Map );
		tamedEntityManager.uiMount = GameSceneController.instance.uiPackage.uiTabMount;
		// Each generator gets its own BatchProcessor; terrain and base camp both use the world
		// seed.
		terrainGenerator = new TerrainGenerator(cytarenVib_Map, new BatchProcessor<Chunk>( ), new MyTerrainGenMethod ( GlobalData.seed ));
		baseCampGenerator = new BaseCampGenerator(cytarenVib_Map, GlobalData.seed);
		lightProcessor = new LightProcessor (new BatchProcessor<Chunk> ( ), cytarenVib_Map);
		meshGenerator = new MeshGenerator (new BatchProcessor<Chunk> ( ), cytarenVib_Map);
		// A separate mesh generator is kept for the background thread; thread is cleared so
		// IsBackgroundThreadWorking starts out false.
		asyncMeshGenerator = new MeshGenerator (new BatchProcessor<Chunk> ( ), cytarenVib_Map);
		thread = null;

		// The tutorial uses its own spawn point and hides most of the playing UI.
		if (isTutorial) {
			cytarenVib_PlayerPosition = cytarenVib_TutorialPlayerSpawnPosition;
			GameSceneController.instance.uiPlaying.objPlayerStatus.SetActive( false );
			GameSceneController.instance.uiPlaying.shortPackage.SetActive( false );
			GameSceneController.instance.uiPlaying.testView.SetActive( false );
			GameSceneController.instance.uiPlaying.money.SetActive( false );
			GameSceneController.instance.uiPlaying.buttons.SetActive( false );
            GameSceneController.instance.uiPlaying.btPause.SetActive(false);
            HandHolder._instance.ojTools[1].SetActive(false);
        } 
		else {
			cytarenVib_PlayerPosition = cytarenVib_PlayerSpawnPosition;
		}

		// Each inventory is loaded by its own LoadPlayerData call before InitShortPack rearranges
		// the first slots.
		SaveHelper.LoadPlayerData ( cytarenVib_Man, itemPackage );
		SaveHelper.LoadPlayerData(cytarenVib_Man, furnaturePackage);
		SaveHelper.LoadPlayerData(cytarenVib_Man, flowerPackage);
		SaveHelper.LoadPlayerData(cytarenVib_Man, toolPackage);
		SaveHelper.LoadPlayerData(cytarenVib_Man, foodPackage);
		InitShortPack ();
		GameSceneController.instance.uiPlaying.RefreshShortPackage ();
		// The origin is fixed from the spawn point before InitPlayerPos, which needs diffAxis.
		ResetCenterAxisOnStart(cytarenVib_PlayerPosition);
		oldCenterAxis = centerAxis;
		
		InitPlayerPos (cytarenVib_PlayerPosition);

		// Fills the chunk rectangle around the player's chunk; CreateChunkPrefabs then needs these
		// chunks.
		cytarenVib_Map.InitializeGridChunks (cytarenVib_PlayerInChunkX, cytarenVib_PlayerInChunkZ);

		
		CreateChunkPrefabs ();

		needRespawn = false;
		tamedEntityManager.ResetUnlock ();
		cytarenVib_Man.hungerMgr.Init();
		cytarenVib_Man.handHolder_hh.ResetStates ();
		SaveHelper.LoadTileEntities ( itemConverterCtrl, portalController );

		// Runtime randomness mixes the world seed with the current millisecond by XOR, so it
		// differs between sessions even for the same world.
		worldRandom = new System.Random(GlobalData.seed^DateTime.Now.Millisecond);
		AnimalCreator.instance.IncreaseMaxCountByMapSize(GlobalData.mapSizeLevel);
		StartCoroutine (GenerateWorld ());
		if (isTutorial) {
			DayNightCycleController.instance.moon.GetComponent<Renderer>().enabled = false;
            HandHolder._instance.ojTools[1].SetActive(false);
        }
        // The loading overlay is hidden after three seconds by dleayPro, independently of
        // GenerateWorld.
        Invoke("dleayPro",3);
	}

	/// <summary>
	/// Converts the saved absolute position into scene coordinates and the player's chunk, then
	/// restores riding if the player was mounted.
	/// </summary>
	void InitPlayerPos ( Vector3 position )
	{
		// Addition binds tighter than >>, so this is (floor(x) + centerAxis.x - diffAxis.x) >> 4;
		// arithmetic shift floors, so block -1 falls in chunk -1.
		cytarenVib_PlayerInChunkX = MathHelper.FastFloor (position.x) + centerAxis.x - diffAxis.x >> 4;
		cytarenVib_PlayerInChunkZ = MathHelper.FastFloor (position.z) + centerAxis.z - diffAxis.z >> 4;
		// Scene x is the absolute x minus diffAxis; for example, x 1300 with diffAxis 1024 is
		// placed at 276.
		cytarenVib_Man.transform.position = new Vector3 (position.x - diffAxis.x, position.y, position.z - diffAxis.z);
		cytarenVib_Man.lastPosition = cytarenVib_Man.transform.position;
		cytarenVib_Man.ResetAABB ();
		// isRiding is cleared before Mount is called, and the mount is also registered as the
		// summoned entity.
		if (cytarenVib_Man.isRiding && cytarenVib_Man.ridingEntity != null) {
			cytarenVib_Man.isRiding = false;
			Debug.Log ("333333");
			cytarenVib_Man.Mount ( cytarenVib_Man.ridingEntity, false );
            tamedEntityManager.SetSummonedEntity(cytarenVib_Man.ridingEntity);
			if (cytarenVib_Man.ridingEntity.saddle != null) {
				cytarenVib_Man.ridingEntity.saddle.enabled = true;
			}
		}
	}

	/// <summary>
	/// Normalises the six quick-bar slots of itemPackage; itemEntrys needs at least twelve entries,
	/// because slots 6 to 11 refill empty slots 0 to 5.
	/// </summary>
	public void InitShortPack()
	{
		for (int i=0; i<6; i++)
		{
			var emptyEntry=itemPackage.itemEntrys[i];
			itemPackage.itemEntrys[i]=ItemPackageEntry.emptyPackageEntry;
			// Each slot is emptied, then receives the entry at the index that AddItemIndex returns
			// for the old id; the count list follows the new entry unless the id was -1.
			itemPackage.itemEntrys[i]=itemPackage.itemEntrys[itemPackage.AddItemIndex(emptyEntry.id)];
            if (emptyEntry.id != -1)
            {
                itemPackage.itemCountList[emptyEntry.id] = itemPackage.itemEntrys[i].count;
            }
		}

		// Any quick slot still holding id -1 takes the entry six places after it.
		for (int i=0; i<6; i++)
		{
		    if(itemPackage.itemEntrys[i].id == -1)
            {
                itemPackage.itemEntrys[i] = itemPackage.itemEntrys[i + 6];
            }
		}
	}

	/// <summary>
	/// Saves everything when the app is paused, but only when loaded, alive and in the open world.
	/// </summary>
	void OnApplicationPause ( bool pausing )
	{
		if (isLoaded) {
			if (!cytarenVib_Man.IsDead) {
				if (pausing) {
					if (!isTutorial && !isInBossStage) {
                        GlobalDataFile.SaveData();
						SaveHelper.SaveWorldData ( this );
						SaveHelper.SaveTileEntities ( itemConverterCtrl, portalController );
						SaveHelper.SavePlayerData ( cytarenVib_Man, itemPackage );
						SaveHelper.SavePlayerData(cytarenVib_Man, furnaturePackage);
                        SaveHelper.SavePlayerData(cytarenVib_Man, flowerPackage);
                        SaveHelper.SavePlayerData(cytarenVib_Man, toolPackage);
                        SaveHelper.SavePlayerData(cytarenVib_Man, foodPackage);
                        // Dirty chunks are skipped while the background thread is rebuilding the
                        // map.
                        if (!IsBackgroundThreadWorking) {
							cytarenVib_Map.SaveDirtChunks();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Applies a quick-bar selection to the hand. A negative index or missing entry clears the
	/// hand, an empty stack opens the purchase dialog or toast and leaves the hand unchanged, and
	/// anything else becomes the held item.
	/// </summary>
	public void OnSetItemSelect ( int selectIndex )
	{
        ItemPackageEntry emptyEntry = null;
        if ( selectIndex < 0 ) {
			currentHoldItemId = -1;
		}
		else {
            emptyEntry = World.instance.itemPackage.GetItemPackageEntry(selectIndex);
			if ( emptyEntry == null ) {
				currentHoldItemId = -1;
			}
			else if ( emptyEntry.count == 0 ) {
                // The slot index is stored so AddBlockAt can open the same purchase for it later.
                UIPlayingItemButtonEvent.currentIndex = selectIndex;
                currentHoldItemId = -1;
                int priceId = UIItemIconFactory.instance.forPriceByid(emptyEntry.id);
                int buyItemId = emptyEntry.id;
                if (emptyEntry.id == 4 || emptyEntry.id == 1 || emptyEntry.id == 5)
                {
                    HomeKey.showToast("Your base block is used up!");
                }
                else if (emptyEntry.id == Item.woodSword.id || emptyEntry.id == Item.darkIronPickaxe.id)
                {
                    GameSceneController.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], priceId, buyItemId, new PurchaseCallBack(World.instance.itemPackage.AddItemDurability), JumpType.AddItem);
                }
                else
                {
                    GameSceneController.instance.uiPurchaseComfirmation.Show(GlobalStringManager.dict["purchase_additem"], priceId, buyItemId, new PurchaseCallBack(World.instance.itemPackage.AddItemNumber), JumpType.AddItem);
                }
				// The early return skips SetHoldItem, so the previous hand model stays while
				// currentHoldItemId is already -1.
				return;
			}
			else {
				currentHoldItemId = emptyEntry.id;
			}
		}
		if (currentHoldItemId == -1) {
			handHolder.SetHoldItem ( (ItemPackageEntry)null );
		}
		else {
			handHolder.SetHoldItem ( emptyEntry );
			// Ids below 256 also set blockAdder's block type through a byte cast.
			if (currentHoldItemId < 256) {
				blockAdder.ChangeCurrentBlockType ( (BlockType)( byte )currentHoldItemId );
			}
		}
	}

    /// <summary>
    /// True for ids 58 to 157 and the listed ids, unless the flower or furniture lists claim them.
    /// </summary>
    public bool isItemPack(int itemID)
    {
        if ((itemID >= 58 && itemID <= 157) || (itemID == 1) || (itemID == 5) || (itemID == 4) || (itemID == 6) || (itemID == 16) || (itemID == 33) || (itemID == 44) || (itemID == 45) || (itemID == 33) || (itemID == 36))
        {
            if (itemID == 360)
            {
                return false;
            }
            if (isFlowerPack(itemID))
            {
                return false;
            }
            if (isFurnaturePack(itemID))
            {
                return false;
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Membership test against a fixed id list; AddBlockAt uses it to choose the FlowerPack
    /// counters.
    /// </summary>
    public bool isFlowerPack(int itemID)
    {
        if (itemID == 42 || itemID == 8 || itemID == 41 || itemID == 26 || itemID == 25 || itemID == 206 || itemID == 207 || itemID == 208 || itemID == 23 || itemID == 38 || itemID == 209 || itemID == 210 || itemID == 24 || itemID == 39 || itemID == 211 || itemID == 212 || itemID == 213 || itemID == 214 || itemID == 215 || itemID == 216 || itemID == 49 || itemID == 34 || itemID == 40 || itemID == 43 || itemID == 217 || itemID == 218 || itemID == 219)
        {
            return true;
        }
        return false;
    }
    public bool isFoodPack(int itemID)
    {
        if (itemID == 282 || itemID == 284 || itemID == 12 || itemID == 322 || itemID == 319 || itemID == 320 || itemID == 321 || itemID == 346 || itemID == 306 || itemID == 345 || itemID == 290 || itemID == 316)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for the two tool items that are refilled by durability instead of by count.
    /// </summary>
    public bool isToolPack(int itemID)
    {
        if (itemID == Item.woodSword.id || itemID == Item.darkIronPickaxe.id)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Membership test against a fixed id list; AddBlockAt checks it first, so an id here uses the
    /// FurnaturePack counters.
    /// </summary>
    public bool isFurnaturePack(int itemID)
    {
        if (itemID == 9 || itemID == 244 || itemID == 186 || itemID == 187 || itemID == 188 || itemID == 245 || itemID == 11 || itemID == 239 || itemID == 189 || itemID == 190 || itemID == 247 || itemID == 191 || itemID == 193 || itemID == 194 || itemID == 195 || itemID == 196 || itemID == 192 || itemID == 198 || itemID == 200 || itemID == 202 || itemID == 203)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns unused pooled particles, projectiles, falling objects and animals to their pools
    /// before the scene is rebuilt.
    /// </summary>
    public void RecycleAllUnusedInPool()
	{
		ParticleController.instance.RecycleAllUnused ();
		ProjectileFactory.instance.RecycleAllUnused ();
		FallObjectController.instance.RecycleAllUnused ();
		AnimalCreator.instance.RecycleAllUnused ();
	}

    /// <summary>
    /// Moves the origin only for long jumps. It compares the player's absolute position (scene
    /// position plus centerAxis) with the target, and only a gap of 512 or more on x or z re-snaps
    /// centerAxis.
    /// </summary>
    private void ResetCenterAxis ( Vector3 position )
	{
		Vector3 pos = cytarenVib_Man.pos + ( Vector3 ) centerAxis;
		if (Mathf.Max ( Mathf.Abs ( pos.x - position.x ), Mathf.Abs( pos.z - position.z ) ) >= AXIS_INTERNAL ) {
			// Snaps to a multiple of 512 by integer division, which truncates toward zero: x 1300
			// gives 1024 and x -700 gives -512.
			this.centerAxis = new Vector3i ( MathHelper.FastFloor (position.x) / AXIS_INTERNAL * AXIS_INTERNAL, 0,
				                               MathHelper.FastFloor (position.z) / AXIS_INTERNAL * AXIS_INTERNAL);
			IndicatorManager.instance.ResetPositionByCenterAxis();
		}
	}

	private void ResetCenterAxisOnStart ( Vector3 position )
	{
		diffAxis = new Vector3i ( MathHelper.FastFloor (position.x) / AXIS_INTERNAL * AXIS_INTERNAL, 0,
			                        MathHelper.FastFloor (position.z) / AXIS_INTERNAL * AXIS_INTERNAL);
		// diffAxis is added to centerAxis rather than assigned to it, and the indicators are
		// re-placed for the new origin.
		centerAxis.x += diffAxis.x;
		centerAxis.z += diffAxis.z;
		IndicatorManager.instance.ResetPositionByCenterAxis();
	}

	/// <summary>
	/// Sends the player to the world spawn, which rebuilds the area, then calls OnRespawn; Revive
	/// below calls OnRespawn without moving the player.
	/// </summary>
	public void RespawnPlayer()
	{
        TransportPlayer(cytarenVib_PlayerSpawnPosition);
        cytarenVib_Man.OnRespawn();
	}

	public void Revive()
	{
		cytarenVib_Man.OnRespawn ();
	}

	/// <summary>
	/// Collects every chunk currently in the rectangle and saves them in one call, passing
	/// needRecycle through.
	/// </summary>
	void SaveCurrentChunks(bool needRecycle) 
	{
		List<Chunk> chunks = new List<Chunk>();
		for (int x=0; x<cytarenVib_Map.chunkRectWidthX; x++)
		{
			for (int z=0; z<cytarenVib_Map.chunkRectWidthZ; z++)
			{
				chunks.Add( cytarenVib_Map.GetRectLocalChunk( x, z ) );
			}
		}
		ChunkProvider.instance.SaveChunks ( chunks, needRecycle );
	}
	
	/// <summary>
	/// Saves world data, chunks, tile entities, all five inventories and global data in that order;
	/// in the tutorial or a boss stage it does nothing.
	/// </summary>
	public void SaveWorldData( bool needRecycle )
	{
		if (!isTutorial && !isInBossStage) {
			MyProfiler.Start ();
			SaveHelper.SaveWorldData ( this );
			MyProfiler.EndAndLog ( "Save world data: ");
			MyProfiler.Start ();
			SaveCurrentChunks ( needRecycle );
			MyProfiler.EndAndLog ( "Save chunks: " );
			MyProfiler.Start ();
			SaveHelper.SaveTileEntities ( itemConverterCtrl, portalController );
			SaveHelper.SavePlayerData ( cytarenVib_Man, itemPackage );
            SaveHelper.SavePlayerData(cytarenVib_Man, furnaturePackage);
            SaveHelper.SavePlayerData(cytarenVib_Man, flowerPackage);
            SaveHelper.SavePlayerData(cytarenVib_Man, toolPackage);
            SaveHelper.SavePlayerData(cytarenVib_Man, foodPackage);
            GlobalDataFile.SaveData();
            MyProfiler.EndAndLog ( "Save other data: " );
		}
	}

	/// <summary>
	/// Turns a grass or dirt block into farmland at a scene position, but only when the block above
	/// is type 0.
	/// </summary>
	public void SetDirtToFarmland ( Vector3i position )
	{
		// Adding centerAxis turns the scene position into an absolute block position.
		position += centerAxis;
		if (cytarenVib_Map.IsBlockExist (position.x, position.y, position.z)) {
			BlockType bt = cytarenVib_Map.GetBlockType ( position.x, position.y, position.z );
			if (bt == BlockType.GrassLand || bt == BlockType.Dirt) {
				// y < 127 keeps the read of the block above inside the column.
				if ( position.y < 127 && (byte)cytarenVib_Map.GetBlockType(position.x, position.y + 1, position.z ) == 0 ) {
					// Chunk index by >> 4 and local index by & 0xF: x -3 lands in chunk -1 at
					// local 13.
					int chunkx = position.x >> 4;
					int chunkz = position.z >> 4;
					int x = position.x & 0xF;
					int y = position.y;
					int z = position.z & 0xF;
					Chunk chunk = cytarenVib_Map.GetChunk ( chunkx, chunkz );
					chunk.SetBlockType( x, y, z, BlockType.FarmLand );
					chunk.SetBlockMetaData( x, y, z, 0 );
					chunk.markedUpdate = true;
					chunk.isBlockDirty = true;
					if (isTutorial) TutorialManager.instance.IsPloughed = true;
				}
			}
		}
	}

	/// <summary>
	/// Skips to morning only when the sky is dark, the player is not in a boss stage and not hurt;
	/// each refusal shows its own message.
	/// </summary>
	public void SkipNight ()
	{
		if (!DayNightCycleController.instance.IsSkyDark ()) {
			GameSceneController.instance.uiMessage.ShowErrorMessage ( GlobalStringManager.dict ["error_sleep_day"] );
		}
		else if (isInBossStage) {
			GameSceneController.instance.uiMessage.ShowErrorMessage ( GlobalStringManager.dict ["error_sleep_dungeon"] );
		}
		else if (cytarenVib_Man.IsInHurtState) {
			GameSceneController.instance.uiMessage.ShowErrorMessage ( GlobalStringManager.dict ["error_sleep_hurt"] );
		}
		else {
			// The background thread is joined and pending meshes are dropped before time jumps.
			if ( IsBackgroundThreadWorking ) {
				thread.Join ();
			}
			cytarenVib_Map.chunksNeedToMesh.Clear ();
			timeTicks = DayNightCycleController.instance.SetToDayTime ( timeTicks );
			DayNightCycleController.instance.ForceSetTime (timeTicks);
            // Requests a full relight; the next UpdateChunkRectByPlayer passes the request on, so
            // a rebuild starts even if the player is standing still.
            NeedUpdateSkyLight = true;
			GameSceneController.instance.TweenBlackMask ();
		}
	}

	/// <summary>
	/// Sort comparer that orders chunks by straight-line distance, in chunk units, from the
	/// rectangle centre; ties compare equal.
	/// </summary>
	private int ChunksComparedByDistanceFromMapCenter ( Chunk firstChunk, Chunk secondChunk )
	{
		// Chunk x and z are placed in a Vector3's x and y with z 0, so Distance is the planar
		// distance.
		Vector3 mapCenterRectPos = new Vector3(cytarenVib_Map.GetChunkRectCenterX(), cytarenVib_Map.GetChunkRectCenterZ(), 0.0f);
		float firstChunkDistanceFromMapCenter = Vector3.Distance( new Vector3 ( firstChunk.chunkX, firstChunk.chunkZ, 0.0f ), mapCenterRectPos );
		float secondChunkDistanceFromMapCenter = Vector3.Distance( new Vector3 ( secondChunk.chunkX, secondChunk.chunkZ, 0.0f ), mapCenterRectPos );
		return firstChunkDistanceFromMapCenter.CompareTo( secondChunkDistanceFromMapCenter );
	}

	/// <summary>
	/// Awake has already built the packages and the map when Init runs here.
	/// </summary>
	void Start()
	{
		Init ();
		cytarenVib_Man.skillMgr_SM.RefreshExperience ();
	}

	/// <summary>
	/// Starts a background rebuild for a rectangle shift or a light update; a zero delta with no
	/// light request does nothing.
	/// </summary>
	public void TestAsnycDynamicCreateTearrain( DeltaData deltaData )
	{
		if (deltaData.needUpdateLight || deltaData.deltaX != 0 || deltaData.deltaZ != 0)  {
			isDynamicBuild = true;
			// Locking this means only one caller at a time can check the thread and replace it.
			System.Threading.Monitor.Enter ( this );
			try {
				if (thread != null && ((thread.ThreadState & ThreadState.Unstarted) == 0) && ((thread.ThreadState & ThreadState.Stopped) == 0)) {
					// While a rebuild is running, shifts of at most one chunk on each axis are
					// dropped; the next frame measures the delta again from the rectangle the
					// thread leaves.
					if (Mathf.Abs (deltaData.deltaX) <= 1 && Mathf.Abs (deltaData.deltaZ) <= 1 ) {
						return;
					}
					else if ( ((thread.ThreadState & ThreadState.Unstarted) == 0) && ((thread.ThreadState & ThreadState.Stopped) == 0) ) {
						// A larger shift waits for the running rebuild to finish, so two threads
						// never shift the rectangle at once.
						thread.Join ();
					}
				}
				thread = new Thread ( TestDynamicCreateTearrain2 );
				thread.IsBackground = true;
				thread.Start ( deltaData );

                // The light request is cleared only once a thread carrying it has started; a
                // dropped request stays set for the next frame.
                if (deltaData.needUpdateLight)
                {
                    NeedUpdateSkyLight = false;
                }
			}
			catch ( Exception e ) {
				Debug.LogWarning (e.Message);
			}
			finally {
				// Runs on every path, including the early return inside the try, so the lock is
				// always released.
				System.Threading.Monitor.Exit ( this );
			}
		}
	}

	/// <summary>
	/// Runs on the background thread started by TestAsnycDynamicCreateTearrain. It does the same
	/// rect shift as AsyncGenereteTerrain but without yielding, and builds meshes with
	/// asyncMeshGenerator, never with meshGenerator. Chunk game objects are not activated or
	/// deactivated here; only newPos is set. The finished chunks are handed to the main thread
	/// through cytarenVib_Map.chunksNeedToMesh, which Update drains.
	/// </summary>
	void TestDynamicCreateTearrain2 ( object o )
	{
        var deltaData = (DeltaData)o;
		int newChunkRectMinX = cytarenVib_Map.chunkRectMinX + deltaData.deltaX;
		int newChunkRectMinZ = cytarenVib_Map.chunkRectMinZ + deltaData.deltaZ;
		for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
			for (int z = 0; z < cytarenVib_Map.chunkRectWidthZ; z++) {
				oldGridIntersectionFlags [x, z] = false;
				newGridIntersectionFlags [x, z] = false;
			}
		}
		// Same overlap arithmetic as in AsyncGenereteTerrain: with width 12, old minX 10 and
		// deltaX 3, the overlap is x 13 to 21.
		int xStart = newChunkRectMinX;
		int xEnd = cytarenVib_Map.chunkRectMaxX;
		if (newChunkRectMinX < cytarenVib_Map.chunkRectMinX) {
			xStart = cytarenVib_Map.chunkRectMinX;
			xEnd = newChunkRectMinX + cytarenVib_Map.chunkRectWidthX;
		}
		int zStart = newChunkRectMinZ;
		int zEnd = cytarenVib_Map.chunkRectMaxZ;
		if (newChunkRectMinZ < cytarenVib_Map.chunkRectMinZ) {
			zStart = cytarenVib_Map.chunkRectMinZ;
			zEnd = newChunkRectMinZ + cytarenVib_Map.chunkRectWidthZ;
		}
		for (int x = xStart; x < xEnd; x++) {
			for (int z = zStart; z < zEnd; z++) {
				oldGridIntersectionFlags [x - cytarenVib_Map.chunkRectMinX, z - cytarenVib_Map.chunkRectMinZ] = true;
				newGridIntersectionFlags [x - newChunkRectMinX, z - newChunkRectMinZ] = true;
			}
		}
		
		Queue<Chunk> chunksNeedRemove = new Queue<Chunk> ();
		List<Chunk> chunksDontRemove = new List<Chunk> ();
		for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
			for (int z = 0; z < cytarenVib_Map.chunkRectWidthZ; z++) {
				if (oldGridIntersectionFlags [x, z]) {
					chunksDontRemove.Add (cytarenVib_Map.GetRectLocalChunk (x, z));
				}
				else {
					chunksNeedRemove.Enqueue (cytarenVib_Map.GetRectLocalChunk (x, z));
				}
			}
		}
		for (int i = 0; i < chunksDontRemove.Count; i++) {
			Chunk chunk = chunksDontRemove [i];
			cytarenVib_Map.SetRectLocalChunk (chunk, chunk.chunkX - newChunkRectMinX, chunk.chunkZ - newChunkRectMinZ);
		}
		// The bounds change right after the slots move, with no frame boundary between them.
		cytarenVib_Map.chunkRectMinX = newChunkRectMinX;
		cytarenVib_Map.chunkRectMinZ = newChunkRectMinZ;
		cytarenVib_Map.chunkRectMaxX = cytarenVib_Map.chunkRectMinX + cytarenVib_Map.chunkRectWidthX;
		cytarenVib_Map.chunkRectMaxZ = cytarenVib_Map.chunkRectMinZ + cytarenVib_Map.chunkRectWidthZ;
		cytarenVib_Map.chunkRectMinBlockX = cytarenVib_Map.chunkRectMinX << 4;
		cytarenVib_Map.chunkRectMaxBlockX = cytarenVib_Map.chunkRectMaxX << 4;
		cytarenVib_Map.chunkRectMinBlockZ = cytarenVib_Map.chunkRectMinZ << 4;
		cytarenVib_Map.chunkRectMaxBlockZ = cytarenVib_Map.chunkRectMaxZ << 4;

		List<Chunk> newChunks = new List<Chunk> ();
		List<Chunk> needGenMeshChunks = new List<Chunk> ();
        List<Chunk> needSpreadLightChunks = new List<Chunk>();
		for (int z = cytarenVib_Map.chunkRectWidthZ - 1; z >= 0; z--) {
			for (int x = 0; x < cytarenVib_Map.chunkRectWidthX; x++) {
				if (!newGridIntersectionFlags [x, z]) {
					var rectChunk = chunksNeedRemove.Dequeue ();
					newChunks.Add (rectChunk);
                    if (rectChunk.isBlockDirty&&(!isTutorial) && (!isInBossStage)) {
                        ChunkProvider.instance.SaveChunk (rectChunk, false);
                    }
                    rectChunk.Unload();
					rectChunk.Reset ();
					rectChunk.SetPos (x + cytarenVib_Map.chunkRectMinX, z + cytarenVib_Map.chunkRectMinZ);
					cytarenVib_Map.SetRectLocalChunk (rectChunk, x, z);
					rectChunk.chunkGameObject.newPos = new Vector3 ((rectChunk.chunkX << 4) - centerAxis.x, 0.0f, (rectChunk.chunkZ << 4) - centerAxis.z);
					// New ring chunks only lose their mesh flag here; hiding them would need the
					// main thread.
					if (x == 0 || z == 0 || x == cytarenVib_Map.chunkRectWidthX-1 || z == cytarenVib_Map.chunkRectWidthZ-1) {
						rectChunk.needGenMesh = false;
					}
				}
				else {
					if (x == 0 || z == 0 || x == cytarenVib_Map.chunkRectWidthX-1 || z == cytarenVib_Map.chunkRectWidthZ-1) {
						Chunk rectChunk = cytarenVib_Map.GetRectLocalChunk (x, z);
						if (rectChunk.isBlockDirty&&(!isTutorial) && (!isInBossStage)) {
							ChunkProvider.instance.SaveChunk (rectChunk, false);
						}
					}
					else {
						Chunk rectChunk = cytarenVib_Map.GetRectLocalChunk (x, z);
						if (rectChunk.isBlockDirty&&(!isTutorial) && (!isInBossStage)) {
							ChunkProvider.instance.SaveChunk (rectChunk, false);
						}
						if ((deltaData.deltaX > 0 && x == cytarenVib_Map.chunkRectWidthX - 1 - deltaData.deltaX)
                            || (deltaData.deltaX < 0 && x == -deltaData.deltaX)
                            || (deltaData.deltaZ > 0 && z == cytarenVib_Map.chunkRectWidthZ - 1 - deltaData.deltaZ)
                            || (deltaData.deltaZ < 0 && z == -deltaData.deltaZ)) {
							rectChunk.chunkGameObject.Reset ();
							needGenMeshChunks.Add (rectChunk);
							rectChunk.needGenMesh = true;
						}
                        else if (deltaData.needUpdateLight&&!rectChunk.markedUpdate)
                        {
                            rectChunk.chunkGameObject.Reset();
                            needGenMeshChunks.Add(rectChunk);
                            rectChunk.needGenMesh = true;
                        }
                        if ((deltaData.deltaX > 0 && x == cytarenVib_Map.chunkRectWidthX - 1 - deltaData.deltaX - 1)
                            || (deltaData.deltaX < 0 && x == -deltaData.deltaX + 1)
                            || (deltaData.deltaZ > 0 && z == cytarenVib_Map.chunkRectWidthZ - 1 - deltaData.deltaZ - 1)
                            || (deltaData.deltaZ < 0 && z == -deltaData.deltaZ + 1 && !deltaData.needUpdateLight)) {
							needSpreadLightChunks.Add (rectChunk);
						}
					}
				}
			}
		}
		terrainGenerator.GenerateChunkTerrain (newChunks);
		terrainGenerator.Populate (newChunks);
		lightProcessor.LightChunks (newChunks);
		lightProcessor.LightChunks (needGenMeshChunks);
		lightProcessor.SpreadExtBoundarySkyLight (newChunks);
		lightProcessor.SpreadExtBoundarySkyLight (needGenMeshChunks);
        lightProcessor.SpreadExtBoundarySkyLight(needSpreadLightChunks);
        // Meshes are built with the thread's own generator; turning them into Unity meshes is left
        // to Update.
        asyncMeshGenerator.GenerateMeshes (newChunks);
		asyncMeshGenerator.GenerateMeshes (needGenMeshChunks);
	}

	/// <summary>
	/// needRespawn is cleared before the area is rebuilt around the destination.
	/// </summary>
	public void TransportPlayer ( Vector3 position )
	{
		needRespawn = false;
		CreateTerrainAfterTransport ( position );
	}

	/// <summary>
	/// Called every frame in the open world; it works out how far the player's chunk is from the
	/// rectangle centre and asks for a background rebuild of that size.
	/// </summary>
	void UpdateChunkRectByPlayer ( Vector3 playerPos )
	{
		// Centre chunk of the rectangle: min 10 with width 12 gives 16.
		int minChunkRectX = cytarenVib_Map.chunkRectMinX + (cytarenVib_Map.chunkRectWidthX >> 1);
		int minChunkRectZ = cytarenVib_Map.chunkRectMinZ + (cytarenVib_Map.chunkRectWidthZ >> 1);
		// The scene position plus centerAxis gives the absolute block; x 280 is chunk 17, which
		// gives deltaX 1 in that example.
		cytarenVib_PlayerInChunkX = MathHelper.FastFloor (playerPos.x) + centerAxis.x >> 4;
		cytarenVib_PlayerInChunkZ = MathHelper.FastFloor (playerPos.z) + centerAxis.z >> 4;
		int deltaX = cytarenVib_PlayerInChunkX - minChunkRectX;
		int deltaZ = cytarenVib_PlayerInChunkZ - minChunkRectZ;

        // The pending sky light request rides along with the delta; a zero delta with no request
        // returns at once.
        TestAsnycDynamicCreateTearrain(new DeltaData(deltaX, deltaZ, NeedUpdateSkyLight));
    }
}
