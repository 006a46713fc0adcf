using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the chunk meshes from their blocks; each block kind adds its own shape.
/// The data goes into the chunk's ChunkGameObject (vertices in chunk-local block units, one submesh
/// each for solid, transparent and liquid faces); CreateFromChunk turns it into the Unity mesh on
/// the main thread. GenMesh only reads the map and writes its own chunk's data, so the batch
/// processor may run it for several chunks at once.
/// Texture: one atlas of 256 columns, one per block id, and ATLAS_ROWS rows. Faces of boxes take
/// the row of their BlockFace (Top, Side, Bottom, Front, Back); crosses take the row of their
/// metadata (growth stages, ripe berries).
/// Vertex colour: the block's biome tint times World.lightValue of the light the face receives.
/// </summary>
public class MeshGenerator : IMeshGenerator
{
    private const int ATLAS_COLUMNS = 256;
    private const int ATLAS_ROWS = 8;
    // A still liquid's surface lies below the cell top unless the same liquid is above; a lily pad
    // (AddPlane with offset -0.1) floats on it.
    private const float LIQUID_SURFACE = 0.9f;

    private const int UP = 0;
    private const int DOWN = 1;
    private const int LEFT = 2;
    private const int FORWARD = 3;
    private const int RIGHT = 4;
    private const int BACK = 5;

    private BatchProcessor<Chunk> batchProcessor;
    private Map map;

    public MeshGenerator(BatchProcessor<Chunk> batchProcessor, Map map)
    {
        this.batchProcessor = batchProcessor;
        this.map = map;
    }

    /// <summary>
    /// Meshes the chunks marked needGenMesh and queues them, in the order given, for conversion to
    /// Unity meshes (map.chunksNeedToMesh). Chunks not marked (the outer ring) are left alone.
    /// </summary>
    public void GenerateMeshes(List<Chunk> chunks)
    {
        List<Chunk> meshChunks = new List<Chunk>();
        for (int i = 0; i < chunks.Count; i++)
        {
            if (chunks[i].needGenMesh)
            {
                meshChunks.Add(chunks[i]);
            }
        }
        batchProcessor.Process(meshChunks, GenMesh, true);
        for (int i = 0; i < meshChunks.Count; i++)
        {
            map.chunksNeedToMesh.Enqueue(meshChunks[i]);
        }
    }

    /// <summary>
    /// Rebuilds the chunk's mesh data: full opaque blocks as culled cubes, every other block by its
    /// own GenBlockMesh. Afterwards needGenMesh is false and the data waits for CreateFromChunk.
    /// </summary>
    public void GenMesh(Chunk chunk)
    {
        chunk.chunkGameObject.Reset();
        int baseX = chunk.chunkX << 4;
        int baseZ = chunk.chunkZ << 4;
        for (int x = 0; x < 16; x++)
        {
            for (int z = 0; z < 16; z++)
            {
                int blockX = baseX + x;
                int blockZ = baseZ + z;
                for (int y = 0; y < map.maxHeight; y++)
                {
                    BlockType type = chunk.GetBlockType(x, y, z);
                    if (type == BlockType.Air)
                    {
                        continue;
                    }
                    Block block = Block.blocks[(int)type];
                    if (block == null)
                    {
                        continue;
                    }
                    if (block.RenderAsNormalBlock())
                    {
                        AddCube(chunk, type, blockX, y, blockZ, x, y, z);
                    }
                    else
                    {
                        block.GenBlockMesh(this, map, blockX, y, blockZ, chunk, x, y, z, (byte)map.GetBlockLightValue(blockX, y, blockZ));
                    }
                }
            }
        }
        chunk.needGenMesh = false;
    }

    /// <summary>
    /// A full block: a face toward every side whose neighbour is not an opaque cube, lit by the
    /// light of that neighbour. Nothing below y 0; the world top is open.
    /// </summary>
    public void AddCube(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z)
    {
        Block block = Block.blocks[(int)type];
        int metaData = chunk.GetBlockMetaData(x, y, z);
        ChunkGameObject target = chunk.chunkGameObject;
        bool hasTint = false;
        Color tint = Color.white;
        for (int i = 0; i < 6; i++)
        {
            Vector3i d = Block.directions[i];
            int ny = y + d.y;
            if (ny < 0)
            {
                continue;
            }
            int light = 15;
            if (ny < map.maxHeight)
            {
                if (!IsNeighbourExist(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z))
                {
                    continue;
                }
                if (IsOpaque(GetType(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z)))
                {
                    continue;
                }
                light = map.GetBlockLightValue(blockX + d.x, ny, blockZ + d.z);
            }
            if (!hasTint)
            {
                tint = GetTint(block, type, blockX, blockZ);
                hasTint = true;
            }
            AddBoxFace(target, ChunkGameObject.SUBMESH_SOLID, new Vector3(x, y, z), new Vector3(x + 1, y + 1, z + 1), i, (int)type, GetFaceRow(block, metaData, i), Shade(tint, light), false);
        }
    }

    /// <summary>
    /// A see-through cube: faces toward all but opaque cubes and the same glass.
    /// </summary>
    public void AddGlass(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, BlockType type)
    {
        Block block = Block.blocks[(int)type];
        ChunkGameObject target = chunk.chunkGameObject;
        Color color = Shade(GetTint(block, type, blockX, blockZ), blockLight);
        for (int i = 0; i < 6; i++)
        {
            Vector3i d = Block.directions[i];
            int ny = y + d.y;
            if (ny < 0)
            {
                continue;
            }
            if (ny < map.maxHeight)
            {
                if (!IsNeighbourExist(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z))
                {
                    continue;
                }
                BlockType neighbour = GetType(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z);
                if (neighbour == type || IsOpaque(neighbour))
                {
                    continue;
                }
            }
            AddBoxFace(target, ChunkGameObject.SUBMESH_TRANSPARENT, new Vector3(x, y, z), new Vector3(x + 1, y + 1, z + 1), i, (int)type, GetFaceRow(block, 0, i), color, false);
        }
    }

    /// <summary>
    /// A flat horizontal quad. upFace: at offset above the cell bottom, facing up (a lily pad with
    /// offset -0.1 lies on the water surface below); otherwise at offset above the cell top, facing
    /// down.
    /// </summary>
    public void AddPlane(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, BlockType type, float offset, bool upFace, byte blockLight)
    {
        Color color = Shade(GetTint(Block.blocks[(int)type], type, blockX, blockZ), blockLight);
        if (upFace)
        {
            float h = y + offset;
            AddBoxFace(chunk.chunkGameObject, ChunkGameObject.SUBMESH_TRANSPARENT, new Vector3(x, h, z), new Vector3(x + 1, h, z + 1), UP, (int)type, (int)BlockFace.Top, color, false);
        }
        else
        {
            float h = y + 1 + offset;
            AddBoxFace(chunk.chunkGameObject, ChunkGameObject.SUBMESH_TRANSPARENT, new Vector3(x, h, z), new Vector3(x + 1, h, z + 1), DOWN, (int)type, (int)BlockFace.Bottom, color, false);
        }
    }

    /// <summary>
    /// Still water or lava: a box up to the liquid surface, with faces toward all but opaque cubes
    /// and the same liquid (where a neighbouring liquid stands lower, the strip above it).
    /// </summary>
    public void AddLiquid(Chunk chunk, BlockType type, int x, int y, int z, byte blockLight)
    {
        AddLiquidBox(chunk, type, (chunk.chunkX << 4) + x, y, (chunk.chunkZ << 4) + z, x, y, z, blockLight);
    }

    /// <summary>
    /// Two crossed upright quads along the cell diagonals, seen from both sides (plants, bushes).
    /// The metadata picks the texture row (growth stage, ripe berries).
    /// </summary>
    public void AddCrossFace(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight, int metaData)
    {
        ChunkGameObject target = chunk.chunkGameObject;
        Color color = Shade(GetTint(Block.blocks[(int)type], type, blockX, blockZ), blockLight);
        int row = metaData & (ATLAS_ROWS - 1);
        AddQuad(target, ChunkGameObject.SUBMESH_TRANSPARENT, new Vector3(x, y, z), new Vector3(x, y + 1, z), new Vector3(x + 1, y + 1, z + 1), new Vector3(x + 1, y, z + 1), (int)type, row, color, true);
        AddQuad(target, ChunkGameObject.SUBMESH_TRANSPARENT, new Vector3(x, y, z + 1), new Vector3(x, y + 1, z + 1), new Vector3(x + 1, y + 1, z), new Vector3(x + 1, y, z), (int)type, row, color, true);
    }

    /// <summary>
    /// A bed half: the block's box (1 × 0.6 × 1).
    /// </summary>
    public void AddBed(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, type, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_SOLID);
    }

    /// <summary>
    /// A door half: the slab of its box for the metadata (closed or open).
    /// </summary>
    public void AddDoor(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, type, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_SOLID);
    }

    /// <summary>
    /// A vine: a thin slab against each side named by a bit of its metadata (1, 2, 4, 8).
    /// </summary>
    public void AddVine(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        Block block = Block.blocks[(int)BlockType.Vine];
        int metaData = chunk.GetBlockMetaData(x, y, z);
        Color color = Shade(GetTint(block, BlockType.Vine, blockX, blockZ), blockLight);
        for (int bit = 1; bit <= 8; bit <<= 1)
        {
            if ((metaData & bit) != 0)
            {
                AddBox(chunk, block, bit, blockX, blockZ, x, y, z, block.GetAABBOffset(bit), color, ChunkGameObject.SUBMESH_TRANSPARENT);
            }
        }
    }

    /// <summary>
    /// A ladder: the thin slab against the side it hangs on.
    /// </summary>
    public void AddLadder(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, BlockType.Ladder, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_TRANSPARENT);
    }

    /// <summary>
    /// A photo: the thin slab against the wall it hangs on.
    /// </summary>
    public void AddPhoto(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, BlockType.Photo, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_SOLID);
    }

    /// <summary>
    /// A torch: the small box of its metadata (on a wall or standing).
    /// </summary>
    public void AddTorch(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, BlockType.Torch, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_SOLID);
    }

    /// <summary>
    /// A chair: the box of its metadata.
    /// </summary>
    public void AddChair(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddBlockBox(chunk, BlockType.Chair, blockX, blockZ, x, y, z, blockLight, ChunkGameObject.SUBMESH_SOLID);
    }

    /// <summary>
    /// Flowing water: as still water, its surface as high as its level (metadata out of maxDecay).
    /// </summary>
    public void AddWaterFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddLiquidBox(chunk, BlockType.WaterFlow, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    /// <summary>
    /// Flowing lava: as still lava, its surface as high as its level (metadata out of maxDecay).
    /// </summary>
    public void AddLavaFlow(Chunk chunk, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        AddLiquidBox(chunk, BlockType.LavaFlow, blockX, blockY, blockZ, x, y, z, blockLight);
    }

    private void AddBlockBox(Chunk chunk, BlockType type, int blockX, int blockZ, int x, int y, int z, byte blockLight, int subMesh)
    {
        Block block = Block.blocks[(int)type];
        int metaData = chunk.GetBlockMetaData(x, y, z);
        AddBox(chunk, block, metaData, blockX, blockZ, x, y, z, block.GetAABBOffset(metaData), Shade(GetTint(block, type, blockX, blockZ), blockLight), subMesh);
    }

    /// <summary>
    /// A box given as min x,y,z then max x,y,z inside the cell (null: nothing). A face on the cell
    /// border is left out where an opaque cube covers it.
    /// </summary>
    private void AddBox(Chunk chunk, Block block, int metaData, int blockX, int blockZ, int x, int y, int z, float[] offset, Color color, int subMesh)
    {
        if (offset == null)
        {
            return;
        }
        Vector3 min = new Vector3(x + offset[0], y + offset[1], z + offset[2]);
        Vector3 max = new Vector3(x + offset[3], y + offset[4], z + offset[5]);
        for (int i = 0; i < 6; i++)
        {
            bool onBorder;
            switch (i)
            {
                case UP: onBorder = offset[4] >= 1f; break;
                case DOWN: onBorder = offset[1] <= 0f; break;
                case LEFT: onBorder = offset[0] <= 0f; break;
                case FORWARD: onBorder = offset[5] >= 1f; break;
                case RIGHT: onBorder = offset[3] >= 1f; break;
                default: onBorder = offset[2] <= 0f; break;
            }
            if (onBorder)
            {
                Vector3i d = Block.directions[i];
                int ny = y + d.y;
                if (ny >= 0 && ny < map.maxHeight && IsNeighbourExist(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z)
                    && IsOpaque(GetType(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z)))
                {
                    continue;
                }
            }
            AddBoxFace(chunk.chunkGameObject, subMesh, min, max, i, (int)block.type, GetFaceRow(block, metaData, i), color, false);
        }
    }

    /// <summary>
    /// A liquid cell as a box from 0 to its surface height. Faces toward the same liquid are left
    /// out, or cut to the part above that liquid's surface on the sides.
    /// </summary>
    private void AddLiquidBox(Chunk chunk, BlockType type, int blockX, int blockY, int blockZ, int x, int y, int z, byte blockLight)
    {
        ChunkGameObject target = chunk.chunkGameObject;
        Color color = Shade(GetTint(Block.blocks[(int)type], type, blockX, blockZ), blockLight);
        float height = GetLiquidHeight(chunk, type, x, y, z, blockX, blockZ);
        for (int i = 0; i < 6; i++)
        {
            Vector3i d = Block.directions[i];
            int ny = y + d.y;
            float bottom = 0f;
            if (ny < 0)
            {
                continue;
            }
            if (ny < map.maxHeight)
            {
                if (!IsNeighbourExist(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z))
                {
                    continue;
                }
                BlockType neighbour = GetType(chunk, x + d.x, ny, z + d.z, blockX + d.x, blockZ + d.z);
                if (IsOpaque(neighbour))
                {
                    continue;
                }
                if (IsSameLiquid(type, neighbour))
                {
                    if (i == UP || i == DOWN)
                    {
                        continue;
                    }
                    bottom = GetLiquidHeight(chunk, neighbour, x + d.x, y, z + d.z, blockX + d.x, blockZ + d.z);
                    if (bottom >= height)
                    {
                        continue;
                    }
                }
            }
            int row = (i == UP) ? (int)BlockFace.Top : ((i == DOWN) ? (int)BlockFace.Bottom : (int)BlockFace.Side);
            AddBoxFace(target, ChunkGameObject.SUBMESH_LIQUID, new Vector3(x, y + bottom, z), new Vector3(x + 1, y + height, z + 1), i, (int)type, row, color, false);
        }
    }

    /// <summary>
    /// 1 under the same liquid; else a flowing liquid stands at LIQUID_SURFACE × level / maxDecay
    /// and a still one at LIQUID_SURFACE.
    /// </summary>
    private float GetLiquidHeight(Chunk chunk, BlockType type, int x, int y, int z, int blockX, int blockZ)
    {
        if (y + 1 < map.maxHeight && IsSameLiquid(type, GetType(chunk, x, y + 1, z, blockX, blockZ)))
        {
            return 1f;
        }
        int maxDecay = 0;
        if (type == BlockType.WaterFlow)
        {
            maxDecay = ((BlockWaterStill)Block.blocks[(int)type]).maxDecay;
        }
        else if (type == BlockType.LavaFlow)
        {
            maxDecay = ((BlockLavaStill)Block.blocks[(int)type]).maxDecay;
        }
        if (maxDecay > 0)
        {
            return LIQUID_SURFACE * GetMetaData(chunk, x, y, z, blockX, blockZ) / maxDecay;
        }
        return LIQUID_SURFACE;
    }

    private static bool IsSameLiquid(BlockType a, BlockType b)
    {
        return (IsWaterType(a) && IsWaterType(b)) || (IsLavaType(a) && IsLavaType(b));
    }

    private static bool IsWaterType(BlockType type)
    {
        return type == BlockType.Water || type == BlockType.WaterStill || type == BlockType.WaterFlow;
    }

    private static bool IsLavaType(BlockType type)
    {
        return type == BlockType.LavaStill || type == BlockType.LavaFlow;
    }

    /// <summary>
    /// A full opaque cube hides the faces of its neighbours that touch it.
    /// </summary>
    private static bool IsOpaque(BlockType type)
    {
        if (type == BlockType.Air)
        {
            return false;
        }
        Block block = Block.blocks[(int)type];
        return block != null && block.RenderAsNormalBlock();
    }

    /// <summary>
    /// Inside the chunk always; outside, where the map holds that cell.
    /// </summary>
    private bool IsNeighbourExist(Chunk chunk, int x, int y, int z, int blockX, int blockZ)
    {
        if (x >= 0 && x < 16 && z >= 0 && z < 16)
        {
            return true;
        }
        return map.IsBlockExist(blockX, y, blockZ);
    }

    private BlockType GetType(Chunk chunk, int x, int y, int z, int blockX, int blockZ)
    {
        if (x >= 0 && x < 16 && z >= 0 && z < 16)
        {
            return chunk.GetBlockType(x, y, z);
        }
        return map.GetBlockType(blockX, y, blockZ);
    }

    private int GetMetaData(Chunk chunk, int x, int y, int z, int blockX, int blockZ)
    {
        if (x >= 0 && x < 16 && z >= 0 && z < 16)
        {
            return chunk.GetBlockMetaData(x, y, z);
        }
        return map.GetBlockMetaData(blockX, y, blockZ);
    }

    private Color GetTint(Block block, BlockType type, int blockX, int blockZ)
    {
        return block.ColorMultiplier(Biome.biomeList[map.GetBiomeAt(blockX, blockZ)], type);
    }

    private static Color Shade(Color tint, int light)
    {
        float l = World.lightValue[light];
        return new Color(tint.r * l, tint.g * l, tint.b * l, tint.a);
    }

    /// <summary>
    /// Top and bottom rows for up and down. A block with a front face (metadata 1-4, set by
    /// BlockAdder from where the player stood) takes the Front row on the side that faced the
    /// player and Back on the opposite side; Side for the rest.
    /// </summary>
    private static int GetFaceRow(Block block, int metaData, int direction)
    {
        if (direction == UP)
        {
            return (int)BlockFace.Top;
        }
        if (direction == DOWN)
        {
            return (int)BlockFace.Bottom;
        }
        if (metaData >= 1 && metaData <= 4 && block.HasFrontFace())
        {
            // Metadata 4 was set with the player on the -x side, 3 on +x, 2 on -z, 1 on +z.
            int front;
            switch (metaData)
            {
                case 4: front = LEFT; break;
                case 3: front = RIGHT; break;
                case 2: front = BACK; break;
                default: front = FORWARD; break;
            }
            if (direction == front)
            {
                return (int)BlockFace.Front;
            }
            if (Block.directions[direction] + Block.directions[front] == Vector3i.Zero)
            {
                return (int)BlockFace.Back;
            }
        }
        return (int)BlockFace.Side;
    }

    /// <summary>
    /// One face of the box min..max, facing the direction (Block.directions order: up, down, -x,
    /// +z, +x, -z).
    /// </summary>
    private static void AddBoxFace(ChunkGameObject target, int subMesh, Vector3 min, Vector3 max, int direction, int column, int row, Color color, bool doubleSided)
    {
        switch (direction)
        {
            case UP:
                AddQuad(target, subMesh, new Vector3(min.x, max.y, min.z), new Vector3(min.x, max.y, max.z), new Vector3(max.x, max.y, max.z), new Vector3(max.x, max.y, min.z), column, row, color, doubleSided);
                break;
            case DOWN:
                AddQuad(target, subMesh, new Vector3(min.x, min.y, min.z), new Vector3(max.x, min.y, min.z), new Vector3(max.x, min.y, max.z), new Vector3(min.x, min.y, max.z), column, row, color, doubleSided);
                break;
            case LEFT:
                AddQuad(target, subMesh, new Vector3(min.x, min.y, max.z), new Vector3(min.x, max.y, max.z), new Vector3(min.x, max.y, min.z), new Vector3(min.x, min.y, min.z), column, row, color, doubleSided);
                break;
            case FORWARD:
                AddQuad(target, subMesh, new Vector3(max.x, min.y, max.z), new Vector3(max.x, max.y, max.z), new Vector3(min.x, max.y, max.z), new Vector3(min.x, min.y, max.z), column, row, color, doubleSided);
                break;
            case RIGHT:
                AddQuad(target, subMesh, new Vector3(max.x, min.y, min.z), new Vector3(max.x, max.y, min.z), new Vector3(max.x, max.y, max.z), new Vector3(max.x, min.y, max.z), column, row, color, doubleSided);
                break;
            default:
                AddQuad(target, subMesh, new Vector3(min.x, min.y, min.z), new Vector3(min.x, max.y, min.z), new Vector3(max.x, max.y, min.z), new Vector3(max.x, min.y, min.z), column, row, color, doubleSided);
                break;
        }
    }

    /// <summary>
    /// A quad a-b-c-d, clockwise as seen from its front (a bottom left, b top left, c top right, d
    /// bottom right of the texture tile); doubleSided adds the back with reversed triangles.
    /// </summary>
    private static void AddQuad(ChunkGameObject target, int subMesh, Vector3 a, Vector3 b, Vector3 c, Vector3 d, int column, int row, Color color, bool doubleSided)
    {
        int index = target.vertices.Count;
        target.vertices.Add(a);
        target.vertices.Add(b);
        target.vertices.Add(c);
        target.vertices.Add(d);
        float u0 = (float)column / ATLAS_COLUMNS;
        float u1 = (float)(column + 1) / ATLAS_COLUMNS;
        float v0 = (float)row / ATLAS_ROWS;
        float v1 = (float)(row + 1) / ATLAS_ROWS;
        target.uvs.Add(new Vector2(u0, v0));
        target.uvs.Add(new Vector2(u0, v1));
        target.uvs.Add(new Vector2(u1, v1));
        target.uvs.Add(new Vector2(u1, v0));
        target.colors.Add(color);
        target.colors.Add(color);
        target.colors.Add(color);
        target.colors.Add(color);
        List<int> triangles = target.triangles[subMesh];
        triangles.Add(index);
        triangles.Add(index + 1);
        triangles.Add(index + 2);
        triangles.Add(index);
        triangles.Add(index + 2);
        triangles.Add(index + 3);
        if (doubleSided)
        {
            triangles.Add(index);
            triangles.Add(index + 2);
            triangles.Add(index + 1);
            triangles.Add(index);
            triangles.Add(index + 3);
            triangles.Add(index + 2);
        }
    }
}
