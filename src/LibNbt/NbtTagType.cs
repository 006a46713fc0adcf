/*
 * The type codes of the supported tags, each written as one byte.
 */
namespace LibNbt {
  public enum NbtTagType : byte {
    TAG_End = 0,
    TAG_Int = 3,
    TAG_Float = 5,
    TAG_String = 8,
    TAG_List = 9,
    TAG_Compound = 10,
    TAG_Unknown = 0xFF
  }
}
