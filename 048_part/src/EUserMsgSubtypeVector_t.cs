/*
 * Stores EUserMsgSubtype values in an unsigned-integer native vector, widening each value on add
 * and casting it back on read.
 */
using System;

public class EUserMsgSubtypeVector_t : NativeVector<EUserMsgSubtype> {
  internal EUserMsgSubtypeVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'u') {}
  public EUserMsgSubtypeVector_t() : base('u') {}
  protected override EUserMsgSubtype get(int i) { return (EUserMsgSubtype)get_u(i); }
  protected override void add(EUserMsgSubtype x) { add_u((ulong)x); }
}
