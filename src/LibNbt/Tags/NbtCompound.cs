/*
 * A tag holding an ordered list of named child tags of any type. On disk the children follow one
 * another, each with its own type byte and name, and a TAG_End byte closes the list. Reading and
 * writing use that same layout.
 */
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags {
  public class NbtCompound : NbtTag {
    public List<NbtTag> Tags { get; protected set; }

    public NbtCompound() { Tags = new List<NbtTag>(); }
    public NbtCompound(string tagName) : this() { Name = tagName; }

    /// <summary>
    /// The child tag with that name, or null when there is none or it is not a T.
    /// </summary>
    public T Get<T>(string tagName) where T : NbtTag {
      foreach (NbtTag tag in Tags) {
        // Returns at the first child with that name, even when a later child of the same name has
        // the right type.
        if (tag.Name == tagName) return tag as T;
      }
      return null;
    }

    internal override NbtTagType GetTagType() { return NbtTagType.TAG_Compound; }
    internal override void ReadTag(Stream readStream) { ReadTag(readStream, true); }
    internal override void ReadTag(Stream readStream, bool readName) {
      if (readName) Name = NbtIO.ReadString(readStream);
      // Cleared first, so reading into a compound already in use doesn't keep its old children.
      Tags.Clear();
      while (true) {
        int type = readStream.ReadByte();
        // A stream that ends before the TAG_End byte throws rather than leaving a partial
        // compound.
        if (type < 0) throw new EndOfStreamException();
        if (type == (int)NbtTagType.TAG_End) break;
        NbtTag tag = NbtIO.Create((NbtTagType)type);
        tag.ReadTag(readStream, true);
        Tags.Add(tag);
      }
    }
    internal override void WriteData(Stream writeStream) {
      foreach (NbtTag tag in Tags) tag.WriteTag(writeStream, true);
      writeStream.WriteByte((byte)NbtTagType.TAG_End);
    }
    internal override void WriteTag(Stream writeStream) { WriteTag(writeStream, true); }
    internal override void WriteTag(Stream writeStream, bool writeName) {
      NbtIO.WriteHeader(writeStream, this, GetTagType(), writeName);
      WriteData(writeStream);
    }
  }
}
