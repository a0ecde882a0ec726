/*
 * Typed list of uint values held in an unsigned 64-bit native vector: widened on add, narrowed by
 * cast on read.
 */
using System;

public class UInt32Vector_t : NativeVector<uint> {
  internal UInt32Vector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'u') {}
  public UInt32Vector_t() : base('u') {}
  protected override uint get(int i) { return (uint)get_u(i); }
  protected override void add(uint x) { add_u(x); }
}
