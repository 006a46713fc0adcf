/*
 * Low-level helpers shared by the tag classes: exact-length reads, big-endian 32-bit integers,
 * strings prefixed with a two-byte big-endian UTF-8 byte length, creating a tag from its type
 * code, and the type-and-name header that only named tags get.
 */
using System;
using System.IO;
using System.Text;
using LibNbt.Tags;

namespace LibNbt {
  /// <summary>
  /// Big-endian reads and writes of the NBT payloads, and tags by their type code.
  /// </summary>
  internal static class NbtIO {
    internal static byte[] ReadBytes(Stream s, int count) {
      byte[] b = new byte[count];
      int read = 0;
      // Stream.Read may return fewer bytes than asked for, so it loops; a stream that ends early
      // throws EndOfStreamException.
      while (read < count) {
        int n = s.Read(b, read, count - read);
        if (n <= 0) throw new EndOfStreamException();
        read += n;
      }
      return b;
    }

    internal static int ReadInt(Stream s) {
      byte[] b = ReadBytes(s, 4);
      // The most significant byte comes first: bytes 00 00 01 02 give 258.
      return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
    }

    internal static void WriteInt(Stream s, int v) {
      s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4);
    }

    internal static string ReadString(Stream s) {
      byte[] len = ReadBytes(s, 2);
      return Encoding.UTF8.GetString(ReadBytes(s, (len[0] << 8) | len[1]));
    }

    internal static void WriteString(Stream s, string v) {
      // A null string is written like the empty string: a length of 0 and no bytes.
      byte[] b = Encoding.UTF8.GetBytes(v ?? string.Empty);
      s.WriteByte((byte)(b.Length >> 8));
      s.WriteByte((byte)b.Length);
      s.Write(b, 0, b.Length);
    }

    internal static NbtTag Create(NbtTagType type) {
      switch (type) {
        case NbtTagType.TAG_Int: return new NbtInt();
        case NbtTagType.TAG_Float: return new NbtFloat();
        case NbtTagType.TAG_String: return new NbtString();
        case NbtTagType.TAG_List: return new NbtList();
        case NbtTagType.TAG_Compound: return new NbtCompound();
        // Only Int, Float, String, List and Compound can be created; any other code stops the
        // read.
        default: throw new InvalidDataException("Unsupported tag type: " + type);
      }
    }

    internal static void WriteHeader(Stream s, NbtTag tag, NbtTagType type, bool writeName) {
      // List elements pass writeName false, so they get neither a type byte nor a name.
      if (!writeName) return;
      s.WriteByte((byte)type);
      WriteString(s, tag.Name);
    }
  }
}
