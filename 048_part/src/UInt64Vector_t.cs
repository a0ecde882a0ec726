/*
 * Typed list of ulong values in the unsigned-integer native vector, passed through unchanged both
 * ways.
 */
using System;

public class UInt64Vector_t : NativeVector<ulong> {
  internal UInt64Vector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'u') {}
  public UInt64Vector_t() : base('u') {}
  protected override ulong get(int i) { return get_u(i); }
  protected override void add(ulong x) { add_u(x); }
}
