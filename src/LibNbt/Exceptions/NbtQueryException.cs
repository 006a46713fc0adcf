/*
 * An exception that carries only a message, for failed NBT tag queries.
 */
using System;

namespace LibNbt.Exceptions {
  public class NbtQueryException : Exception {
    public NbtQueryException(string message) : base(message) { }
  }
}
