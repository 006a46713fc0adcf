/*
 * A token for NBT queries that holds only a tag name.
 */
namespace LibNbt.Queries {
  public class TagQueryToken {
    public string Name { get; set; }
  }
}
