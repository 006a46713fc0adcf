/*
 * A tag holding a UTF-8 string with a two-byte length prefix.
 */
using System.IO;

namespace LibNbt.Tags {
  public class NbtString : NbtTag {
    public string Value { get; set; }

    /// <summary>
    /// Starts empty rather than null, so a tag made this way has a usable value before anything is
    /// read.
    /// </summary>
    public NbtString() { Value = string.Empty; }
    public NbtString(string tagName, string value) { Name = tagName; Value = value; }

    internal override NbtTagType GetTagType() { return NbtTagType.TAG_String; }
    internal override void ReadTag(Stream readStream) { ReadTag(readStream, true); }
    internal override void ReadTag(Stream readStream, bool readName) {
      if (readName) Name = NbtIO.ReadString(readStream);
      Value = NbtIO.ReadString(readStream);
    }
    /// <summary>
    /// A null Value is written as an empty string, so it reads back as empty, not null.
    /// </summary>
    internal override void WriteData(Stream writeStream) { NbtIO.WriteString(writeStream, Value); }
    internal override void WriteTag(Stream writeStream) { WriteTag(writeStream, true); }
    internal override void WriteTag(Stream writeStream, bool writeName) {
      NbtIO.WriteHeader(writeStream, this, GetTagType(), writeName);
      WriteData(writeStream);
    }
  }
}
