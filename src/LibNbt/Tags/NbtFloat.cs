/*
 * A tag holding a float, stored as its IEEE 754 bits in a big-endian 32-bit integer.
 */
using System;
using System.IO;

namespace LibNbt.Tags {
  public class NbtFloat : NbtTag {
    public float Value { get; set; }

    public NbtFloat() { }
    public NbtFloat(string tagName, float value) { Name = tagName; Value = value; }

    internal override NbtTagType GetTagType() { return NbtTagType.TAG_Float; }
    internal override void ReadTag(Stream readStream) { ReadTag(readStream, true); }
    internal override void ReadTag(Stream readStream, bool readName) {
      if (readName) Name = NbtIO.ReadString(readStream);
      // The bits are reinterpreted, not converted: 1.0f is stored as the bytes 3F 80 00 00.
      Value = BitConverter.Int32BitsToSingle(NbtIO.ReadInt(readStream));
    }
    internal override void WriteData(Stream writeStream) { NbtIO.WriteInt(writeStream, BitConverter.SingleToInt32Bits(Value)); }
    internal override void WriteTag(Stream writeStream) { WriteTag(writeStream, true); }
    internal override void WriteTag(Stream writeStream, bool writeName) {
      NbtIO.WriteHeader(writeStream, this, GetTagType(), writeName);
      WriteData(writeStream);
    }
  }
}
