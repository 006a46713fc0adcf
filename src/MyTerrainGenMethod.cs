/*
 * Builds chunks in two passes that must run in order: GenerateTerrain fills one chunk's columns,
 * then Populate decorates it by writing through the map in world coordinates. All randomness comes
 * from the seed. The constructor shuffles a permutation table for gradient noise, Fbm sums that
 * noise in octaves for height and biome, and Populate seeds its own random for each chunk. The
 * generators are made once and reused for every chunk.
 */
using System;
using UnityEngine;

/// <summary>
/// The world's terrain from its seed: height and biome from seeded noise, bedrock, stone, dirt
/// and the biome's surface, water up to sea level; then ores, trees, plants, the biomes'
/// buildings and lava pools deep in the stone.
/// </summary>
public class MyTerrainGenMethod : ITerrainGenerationMethod
{
    /// <summary>
    /// Water fills every column whose ground lies below this height, and ground up to one block
    /// above it becomes sand.
    /// </summary>
    public const int SEA_LEVEL = 30;

    private int seed;
    /// <summary>
    /// 256 shuffled values stored twice, so a lookup such as permutations[permutations[xi + 1] + zi
    /// + 1] can reach index 255 + 255 + 1 = 511 without wrapping.
    /// </summary>
    private int[] permutations = new int[512];
    private DecorationGenerator[] ores;
    private DecorationGenerator snowHouse = new SnowHouseGenerator(4, 30);
    private DecorationGenerator sandCastle = new SandCastleGenerator(5, 4, 30);
    private DecorationGenerator lightCorrodedDirt = new LightCorrodedDirtGenerator(2, 40);
    // Small pools of still lava deep in the stone, placed as the ores are.
    private DecorationGenerator lavaPools = new OreGenerator(BlockType.LavaStill, 5, 16, 1, 50);

    public MyTerrainGenMethod(int seed)
    {
        this.seed = seed;
        System.Random random = new System.Random(seed);
        int[] array = new int[256];
        for (int i = 0; i < 256; i++) {
            array[i] = i;
        }
        // A Fisher–Yates shuffle driven by the seed, so each seed gives one fixed ordering of 0 to
        // 255.
        for (int i = 255; i > 0; i--) {
            int j = random.Next(i + 1);
            int t = array[i];
            array[i] = array[j];
            array[j] = t;
        }
        for (int i = 0; i < 512; i++) {
            permutations[i] = array[i & 255];
        }
        // Each ore pass draws from the chunk's random in this order; reordering or adding entries
        // changes every later draw, and with it the worlds that existing seeds produce.
        ores = new DecorationGenerator[]
        {
            new OreGenerator(BlockType.DarkIron, 5, 50, 6, 80),
            new OreGenerator(BlockType.Gold, 5, 30, 3, 60),
            new OreGenerator(BlockType.MagicCrystal, 3, 20, 2, 40),
            new OreGenerator(BlockType.Amethyst, 3, 16, 1, 30),
        };
    }

    /// <summary>
    /// Only the chunk itself is written; the same seed and chunk give the same blocks.
    /// </summary>
    public void GenerateTerrain(Map worldData, Chunk chunk, int noiseBlockOffset)
    {
        for (int x = 0; x < 16; x++) {
            for (int z = 0; z < 16; z++) {
                // Only the noise lookup is shifted by noiseBlockOffset; for example chunkX 2, x 5
                // and offset 0 give worldX 37, but the blocks are still written at local x and z.
                int worldX = (chunk.chunkX << 4) + x + noiseBlockOffset;
                int worldZ = (chunk.chunkZ << 4) + z + noiseBlockOffset;
                int biome = GetBiome(worldX, worldZ);
                int height = GetHeight(worldX, worldZ);
                // The column index is x * 16 + z: x 3, z 5 is entry 53.
                chunk.biomes[(x << 4) + z] = (byte)biome;
                BlockType surface = BlockType.GrassLand;
                BlockType under = BlockType.Dirt;
                // Low ground in any biome becomes beach sand: with SEA_LEVEL 30, any height of 31
                // or less is sand through its top layers.
                if (biome == Biome.DESERT || height <= SEA_LEVEL + 1) {
                    surface = BlockType.Sand;
                    under = BlockType.Sand;
                }
                else if (biome == Biome.SNOW) {
                    surface = BlockType.Snow;
                }
                else if (biome == Biome.CORRODED) {
                    surface = BlockType.CorrodedDirtSurface;
                    under = BlockType.CorrodedDirt;
                }
                chunk.SetBlockType(x, 0, z, BlockType.BedRock);
                // For height 40, y 1 to 36 is stone, 37 to 39 the under block and 40 the surface.
                for (int y = 1; y <= height; y++) {
                    BlockType type = BlockType.Stone;
                    if (y == height) {
                        type = surface;
                    }
                    else if (y > height - 4) {
                        type = under;
                    }
                    chunk.SetBlockType(x, y, z, type);
                }
                // Runs only when the ground is below sea level; in snow biomes the top water
                // layer, at 30, becomes ice.
                for (int y = height + 1; y <= SEA_LEVEL; y++) {
                    chunk.SetBlockType(x, y, z, biome == Biome.SNOW && y == SEA_LEVEL ? BlockType.Ice : BlockType.Water);
                }
            }
        }
    }

    /// <summary>
    /// Ores in the stone, trees, bushes, flowers and tall grass on the ground, the buildings of the
    /// chunk's biome, and last the lava pools; the chunk's own random comes from the seed and its position.
    /// </summary>
    public void Populate(Map worldData, Chunk chunk)
    {
        // Mixing the seed with the chunk coordinates gives each chunk its own repeatable sequence,
        // so a chunk decorates the same way whatever order chunks are populated in.
        System.Random random = new System.Random(seed ^ (chunk.chunkX * 73856093) ^ (chunk.chunkZ * 19349663));
        for (int i = 0; i < ores.Length; i++) {
            ores[i].Decorate(chunk, random);
        }
        // The centre column (8, 8), entry 136, stands for the whole chunk, so a chunk on a border
        // is decorated as one biome.
        int biome = chunk.biomes[(8 << 4) + 8];
        if (biome == Biome.SNOW) {
            snowHouse.Decorate(chunk, random);
        }
        else if (biome == Biome.DESERT) {
            sandCastle.Decorate(chunk, random);
        }
        else if (biome == Biome.CORRODED) {
            lightCorrodedDirt.Decorate(chunk, random);
        }
        // Deserts get no trees and draw nothing here; other biomes try 0 to 3.
        int trees = biome == Biome.DESERT ? 0 : random.Next(4);
        for (int i = 0; i < trees; i++) {
            AddTree(worldData, chunk, random, biome);
        }
        for (int i = 0; i < 6; i++) {
            AddPlant(worldData, chunk, random, biome);
        }
        lavaPools.Decorate(chunk, random);
    }

    private void AddTree(Map map, Chunk chunk, System.Random random, int biome)
    {
        // Local x and z fall between 2 and 13, so leaves of radius 2 stay within the chunk's 0 to
        // 15.
        int x = (chunk.chunkX << 4) + 2 + random.Next(12);
        int z = (chunk.chunkZ << 4) + 2 + random.Next(12);
        int y = map.GetPrecipitationHeight(x, z);
        BlockType ground = map.GetBlockType(x, y - 1, z);
        if (ground != BlockType.GrassLand && ground != BlockType.Snow && ground != BlockType.CorrodedDirtSurface) {
            return;
        }
        int trunk = 4 + random.Next(3);
        // The trunk is 4 to 6 tall and the top leaf layer sits at y + trunk + 1, so the tree is
        // skipped unless that layer is below maxHeight.
        if (y + trunk + 2 >= map.maxHeight) {
            return;
        }
        BlockType leaves = biome == Biome.CORRODED ? BlockType.CorrodedLeaves : BlockType.Leaves;
        // There are four leaf layers, from trunk - 2 to trunk + 1: with trunk 5, layers 3 and 4
        // are 5 by 5 and layers 5 and 6 are 3 by 3.
        for (int dy = trunk - 2; dy <= trunk + 1; dy++) {
            int r = dy > trunk - 1 ? 1 : 2;
            for (int dx = -r; dx <= r; dx++) {
                for (int dz = -r; dz <= r; dz++) {
                    // Leaves fill only air, so they never overwrite blocks already there, such as
                    // another tree's trunk.
                    if (map.GetBlockType(x + dx, y + dy, z + dz) == BlockType.Air) {
                        map.SetBlockType(x + dx, y + dy, z + dz, leaves);
                    }
                }
            }
        }
        // The trunk is placed after the leaves so it replaces the leaves in its own column.
        for (int dy = 0; dy < trunk; dy++) {
            map.SetBlockType(x, y + dy, z, BlockType.Wood);
        }
        map.SetBlockType(x, y - 1, z, BlockType.Dirt);
    }

    private void AddPlant(Map map, Chunk chunk, System.Random random, int biome)
    {
        int x = (chunk.chunkX << 4) + random.Next(16);
        int z = (chunk.chunkZ << 4) + random.Next(16);
        int y = map.GetPrecipitationHeight(x, z);
        // Guards both ends before reading at y - 1 and writing at y.
        if (y <= 0 || y >= map.maxHeight) {
            return;
        }
        BlockType ground = map.GetBlockType(x, y - 1, z);
        if (ground == BlockType.GrassLand) {
            // There are six outcomes and kinds 4 and 5 are both Flower, so a flower is twice as
            // likely as each other plant.
            int kind = random.Next(6);
            BlockType plant = kind == 0 ? BlockType.BerryTree : kind == 1 ? BlockType.Rose : kind == 2 ? BlockType.Sunflower : kind == 3 ? BlockType.Grass : BlockType.Flower;
            map.SetBlockType(x, y, z, plant);
        }
        else if (ground == BlockType.Sand && biome == Biome.DESERT && random.Next(3) == 0) {
            for (int dy = 0; dy < 2; dy++) {
                map.SetBlockType(x, y + dy, z, BlockType.Cactus);
            }
        }
        else if (ground == BlockType.Water && random.Next(2) == 0) {
            // The lily pad goes at y, on top of the water block found as ground.
            map.SetBlockType(x, y, z, BlockType.WaterLilyPad);
        }
    }

    /// <summary>
    /// Ground height: rolling hills between 20 and 60.
    /// </summary>
    private int GetHeight(int x, int z)
    {
        // Broad hills come from four octaves at a 96-block scale, plus two octaves of 24-block
        // detail offset by 100 so they sample different noise.
        float n = Fbm(x / 96f, z / 96f, 4);
        float detail = Fbm(x / 24f + 100f, z / 24f + 100f, 2);
        // The cast truncates toward zero: n 0.5 and detail -0.25 give 11 - 1 = 10 and height 46;
        // the clamp keeps any result within 4 to 100.
        return Mathf.Clamp(36 + (int)(n * 22f + detail * 4f), 4, 100);
    }

    /// <summary>
    /// Large zones from low-frequency noise: plain, desert, snow, corroded.
    /// </summary>
    private int GetBiome(int x, int z)
    {
        // The offsets sample different parts of the same noise, so temperature, corrosion and
        // height don't follow one another.
        float temperature = Fbm(x / 120f + 500f, z / 120f + 500f, 2);
        float corrosion = Fbm(x / 100f - 700f, z / 100f - 700f, 2);
        // Corrosion is tested first, so it wins wherever both fields pass their thresholds.
        if (corrosion > 0.35f) {
            return Biome.CORRODED;
        }
        if (temperature > 0.3f) {
            return Biome.DESERT;
        }
        if (temperature < -0.3f) {
            return Biome.SNOW;
        }
        return Biome.PLAIN;
    }

    private float Fbm(float x, float z, int octaves)
    {
        float sum = 0f;
        float amplitude = 1f;
        float norm = 0f;
        // Each octave halves the amplitude and doubles the frequency.
        for (int i = 0; i < octaves; i++) {
            sum += Noise(x, z) * amplitude;
            norm += amplitude;
            amplitude *= 0.5f;
            x *= 2f;
            z *= 2f;
        }
        // Dividing by the total amplitude, 1.875 for four octaves and 1.5 for two, keeps the sum
        // on the scale of a single Noise call.
        return sum / norm;
    }

    /// <summary>
    /// 2D gradient noise, -1 to 1, from the seed's permutation table.
    /// </summary>
    private float Noise(float x, float z)
    {
        int xi = MathHelper.FastFloor(x);
        int zi = MathHelper.FastFloor(z);
        float xf = x - xi;
        float zf = z - zi;
        // Wrapping the cell to 0–255 makes the noise repeat every 256 units of input.
        xi &= 255;
        zi &= 255;
        // Fade eases the blend so it changes smoothly across cell edges: Fade(0) is 0, Fade(0.5)
        // is 0.5 and Fade(1) is 1.
        float u = Fade(xf);
        float v = Fade(zf);
        int aa = permutations[permutations[xi] + zi];
        int ab = permutations[permutations[xi] + zi + 1];
        int ba = permutations[permutations[xi + 1] + zi];
        int bb = permutations[permutations[xi + 1] + zi + 1];
        // Blends the four corner gradients along x, then the two results along z; at a
        // whole-number point xf, zf and u are 0, so the result is Grad(aa, 0, 0) = 0.
        float x1 = Mathf.Lerp(Grad(aa, xf, zf), Grad(ba, xf - 1, zf), u);
        float x2 = Mathf.Lerp(Grad(ab, xf, zf - 1), Grad(bb, xf - 1, zf - 1), u);
        return Mathf.Lerp(x1, x2, v);
    }

    private static float Fade(float t)
    {
        return t * t * t * (t * (t * 6 - 15) + 10);
    }

    private static float Grad(int hash, float x, float z)
    {
        // The low three bits of the corner hash pick one of eight gradient directions, each
        // combined with the offset from that corner.
        switch (hash & 7) {
        case 0: return x + z;
        case 1: return -x + z;
        case 2: return x - z;
        case 3: return -x - z;
        case 4: return x;
        case 5: return -x;
        case 6: return z;
        default: return -z;
        }
    }
}
