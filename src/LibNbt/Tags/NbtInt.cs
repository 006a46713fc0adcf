/*
 * A tag holding one 32-bit signed integer, written as four big-endian bytes after the optional
 * type and name.
 */
using System.IO;

namespace LibNbt.Tags {
  public class NbtInt : NbtTag {
    public int Value { get; set; }

    public NbtInt() { }
    public NbtInt(string tagName, int value) { Name = tagName; Value = value; }

    internal override NbtTagType GetTagType() { return NbtTagType.TAG_Int; }
    internal override void ReadTag(Stream readStream) { ReadTag(readStream, true); }
    /// <summary>
    /// List elements read with readName false, so only the four value bytes are read and no name.
    /// </summary>
    internal override void ReadTag(Stream readStream, bool readName) {
      if (readName) Name = NbtIO.ReadString(readStream);
      Value = NbtIO.ReadInt(readStream);
    }
    internal override void WriteData(Stream writeStream) { NbtIO.WriteInt(writeStream, Value); }
    internal override void WriteTag(Stream writeStream) { WriteTag(writeStream, true); }
    internal override void WriteTag(Stream writeStream, bool writeName) {
      NbtIO.WriteHeader(writeStream, this, GetTagType(), writeName);
      WriteData(writeStream);
    }
  }
}
