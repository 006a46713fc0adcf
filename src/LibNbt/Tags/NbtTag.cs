using System;
using System.IO;

using LibNbt.Exceptions;
using LibNbt.Queries;

namespace LibNbt.Tags {
  /// <summary>
  /// The base type for all <see cref="NbtTag"/>s
  /// </summary>
  public abstract class NbtTag {

    /// <summary>
    /// Initializes a new instance of the <see cref="T:LibNbt.Tags.NbtTag" /> class.
    /// </summary>
    protected NbtTag() {
      // Name starts empty rather than null, so a tag that is never given a name still compares by
      // value in Query.
      Name = string.Empty;
    }

    /// <summary>
    /// When overridden in a derived class, gets or sets the name of the <see cref="NbtTag"/>
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// When overridden in a derived class, reads this <see cref="NbtTag"/> from the specified <see cref="Stream"/>.
    /// </summary>
    /// <param name="readStream">The <see cref="Stream"/> to read from.</param>
    /// <remarks>This function does not read this tag's name from the <see cref="Stream"/></remarks>
    internal abstract void ReadTag(Stream readStream);

    /// <summary>
    /// When overridden in a derived class, reads this <see cref="NbtTag"/> from the specified <see cref="Stream"/>.
    /// specifying whether or not to read this tag's name from the <see cref="Stream"/> in the process.
    /// </summary>
    /// <param name="readStream">The <see cref="Stream"/> to read from.</param>
    /// <param name="readName">if set to <c>true</c> read tag name from the <see cref="Stream"/>.</param>
    internal abstract void ReadTag(Stream readStream, bool readName);

    /// <summary>
    /// When overridden in a derived class, gets the <see cref="NbtTagType"/> of this <see cref="NbtTag"/>
    /// </summary>
    /// <returns>An <see cref="NbtTagType"/> describing the type of this <see cref="NbtTag"/></returns>
    internal virtual NbtTagType GetTagType() {
      // The base type reports TAG_Unknown. Derived tags override this to give their real type.
      return NbtTagType.TAG_Unknown;
    }

    /// <summary>
    /// When overridden in a derived class, writes only the data portion of this <see cref="NbtTag"/> to the specified <see cref="Stream"/>
    /// </summary>
    /// <param name="writeStream">The <see cref="Stream"/> to write this <see cref="NbtTag"/> to.</param>
    /// <remarks>This overload writes the payload of this <see cref="NbtTag"/>, skipping the type code and name.</remarks>
    internal abstract void WriteData(Stream writeStream);

    /// <summary>
    /// When overridden in a derived class, writes this <see cref="NbtTag"/> to the specified <see cref="Stream"/>
    /// </summary>
    /// <param name="writeStream">The <see cref="Stream"/> to write this <see cref="NbtTag"/> to.</param>
    /// <remarks>This overload writes the type code and name of this <see cref="NbtTag"/> in addition to regular data.</remarks>
    internal abstract void WriteTag(Stream writeStream);

    /// <summary>
    /// When overridden in a derived class, writes this <see cref="NbtTag"/> to the specified <see cref="Stream"/>,
    /// specifying whether to include the type code and name in addition to the raw tag data.
    /// </summary>
    /// <param name="writeStream">The <see cref="Stream" /> to write this <see cref="NbtTag" /> to.</param>
    /// <param name="writeName">if set to <c>true</c> write the tag type and name in addition to the tag's data.</param>
    internal abstract void WriteTag(Stream writeStream, bool writeName);

    /// <summary>
    /// When overridden in a derived class, queries this <see cref="NbtTag" /> using the specified query.
    /// </summary>
    /// <typeparam name="T">An <see cref="NbtTag" /> type to cast results to (best effort type)</typeparam>
    /// <param name="query">A <see cref="TagQuery" /> object to use to query for the specified result.</param>
    /// <returns>
    /// An <see cref="NbtTag" /> found by navigating this <see cref="NbtTag" /> using the specified query, 
    /// or <c>null</c> if a tag matching the specified query path could not be found.
    /// </returns>
    internal virtual T Query<T>(TagQuery query) where T : NbtTag {
      // Passing false makes this tag's own name match the current query segment before it is
      // returned.
      return Query<T>(query, false);
    }

    /// <summary>
    /// When overridden in a derived class, queries this <see cref="NbtTag" /> using the specified query.
    /// </summary>
    /// <typeparam name="T">An <see cref="NbtTag" /> type to cast results to (best effort type).</typeparam>
    /// <param name="query">A string specifying the query to perform. For list of valid queries, see <see cref="TagQuery" />.</param>
    /// <returns>
    /// An <see cref="NbtTag" /> found by navigating this <see cref="NbtTag" /> using the specified query, 
    /// or <c>null</c> if a tag matching the specified query path could not be found.
    /// </returns>
    public virtual T Query<T>(string query) where T : NbtTag {
      // A new TagQuery is built on every call, because Query moves through the path with Next and
      // Peek.
      TagQuery searchQuery = new TagQuery(query);
      return Query<T>(searchQuery);
    }

    /// <summary>
    /// When overridden in a derived class, queries this <see cref="NbtTag" /> using the specified query.
    /// </summary>
    /// <param name="query">A string specifying the query to perform. For list of valid queries, see <see cref="TagQuery" />.</param>
    /// <returns>
    /// An <see cref="NbtTag" /> found by navigating this <see cref="NbtTag" /> using the specified query, 
    /// or <c>null</c> if a tag matching the specified query path could not be found.
    /// </returns>
    public virtual NbtTag Query(string query) {
      // This is the untyped form. Any tag that matches the path is returned as a plain NbtTag.
      return Query<NbtTag>(query);
    }

    /// <summary>
    /// When overridden in a derived class, queries this <see cref="NbtTag" /> using the specified query.
    /// </summary>
    /// <typeparam name="T">An <see cref="NbtTag" /> type to cast results to (best effort type)</typeparam>
    /// <param name="query">A <see cref="TagQuery" /> object to use to query for the specified result.</param>
    /// <param name="bypassCheck">if set to <c>true</c> bypasses the check to see if this <see cref="NbtTag" /> matches the current level of the query.</param>
    /// <returns>
    /// An <see cref="NbtTag" /> found by navigating this <see cref="NbtTag" /> using the specified query, 
    /// or <c>null</c> if a tag matching the specified query path could not be found.
    /// </returns>
    /// <remarks>The <paramref name="bypassCheck"/> parameter is primarily for internal library use.</remarks>
    internal virtual T Query<T>(TagQuery query, bool bypassCheck) where T : NbtTag {
      // With bypassCheck set, no segment is consumed or compared, and this tag is returned as it
      // is.
      if(!bypassCheck) {
        // Next consumes one segment. string.Equals is ordinal and case-sensitive, so "Foo" does
        // not match "foo".
        if(!query.Next().Name.Equals(Name)) {
          return null;
        }
        // Any segment left after this one would need a child tag, and this base type has none, so
        // the query fails instead of returning a partial match.
        if (query.Peek() != null) {
          throw new NbtQueryException(
                 String.Format("Attempt through non list type tag: {0}", Name));
        }
      }
      // The as cast gives null, not an exception, when the tag is not a T. So a wrong type
      // argument looks the same as a missing path.
      return this as T;
    }
  }
}
