/*
 * Reads and writes a whole NBT tree as one gzipped stream whose root must be a named compound.
 */
using System.IO;
using System.IO.Compression;
using LibNbt.Tags;

namespace LibNbt {
  /// <summary>
  /// A gzipped file holding one named compound tag.
  /// </summary>
  public class NbtFile {
    public NbtCompound RootTag { get; set; }

    public void LoadFile(string fileName) {
      using (FileStream file = File.OpenRead(fileName))
      using (GZipStream zip = new GZipStream(file, CompressionMode.Decompress)) {
        // The first byte must be the compound type code; the compound then reads its own name and
        // children.
        if (zip.ReadByte() != (int)NbtTagType.TAG_Compound) throw new InvalidDataException("Root tag is not a compound");
        NbtCompound root = new NbtCompound();
        root.ReadTag(zip, true);
        RootTag = root;
      }
    }

    public void SaveFile(string fileName) {
      using (FileStream file = File.Create(fileName))
      using (GZipStream zip = new GZipStream(file, CompressionMode.Compress)) {
        // Writes the type byte, the name, the children and the end marker.
        RootTag.WriteTag(zip, true);
      }
    }
  }
}
