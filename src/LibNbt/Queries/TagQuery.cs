using System.Collections.Generic;

namespace LibNbt.Queries {
  /// <summary>
  /// A path of tag names separated by '/', taken one segment at a time.
  /// </summary>
  public class TagQuery {
    private readonly Queue<TagQueryToken> tokens = new Queue<TagQueryToken>();

    public TagQuery(string query) {
      foreach (string part in query.Split('/')) {
        if (part.Length > 0) tokens.Enqueue(new TagQueryToken { Name = part });
      }
    }

    public TagQueryToken Next() { return tokens.Count > 0 ? tokens.Dequeue() : null; }
    public TagQueryToken Peek() { return tokens.Count > 0 ? tokens.Peek() : null; }
  }
}
