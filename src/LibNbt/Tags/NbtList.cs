/*
 * A tag holding unnamed tags that all share one type. On disk it is the element type byte, a
 * big-endian count, then each element's payload with no type byte or name.
 */
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags {
  public class NbtList : NbtTag {
    public List<NbtTag> Tags { get; protected set; }
    public NbtTagType Type { get; protected set; }

    public NbtList() { Tags = new List<NbtTag>(); Type = NbtTagType.TAG_Unknown; }
    public NbtList(string tagName, IEnumerable<NbtTag> tags, NbtTagType type) {
      Name = tagName;
      Tags = new List<NbtTag>(tags);
      Type = type;
    }

    /// <summary>
    /// This is a cast, so a wrong T throws InvalidCastException, unlike NbtCompound.Get, which
    /// returns null.
    /// </summary>
    public T Get<T>(int index) where T : NbtTag { return (T)Tags[index]; }

    internal override NbtTagType GetTagType() { return NbtTagType.TAG_List; }
    internal override void ReadTag(Stream readStream) { ReadTag(readStream, true); }
    internal override void ReadTag(Stream readStream, bool readName) {
      if (readName) Name = NbtIO.ReadString(readStream);
      int type = readStream.ReadByte();
      if (type < 0) throw new EndOfStreamException();
      Type = (NbtTagType)type;
      // A count of zero or less reads no elements, so an empty list stored with TAG_End as its
      // type reads without error.
      int count = NbtIO.ReadInt(readStream);
      Tags.Clear();
      for (int i = 0; i < count; i++) {
        // Every element is created from the single list type.
        NbtTag tag = NbtIO.Create(Type);
        tag.ReadTag(readStream, false);
        Tags.Add(tag);
      }
    }
    internal override void WriteData(Stream writeStream) {
      // An empty list built without a type is written with TAG_End as its type; an empty list with
      // a type keeps it.
      writeStream.WriteByte((byte)(Tags.Count == 0 && Type == NbtTagType.TAG_Unknown ? NbtTagType.TAG_End : Type));
      NbtIO.WriteInt(writeStream, Tags.Count);
      foreach (NbtTag tag in Tags) tag.WriteData(writeStream);
    }
    internal override void WriteTag(Stream writeStream) { WriteTag(writeStream, true); }
    internal override void WriteTag(Stream writeStream, bool writeName) {
      NbtIO.WriteHeader(writeStream, this, GetTagType(), writeName);
      WriteData(writeStream);
    }
  }
}
