/*
 * Exposes a native vector of BinLogContextValue records as a typed list, reading and adding items
 * through NativeVector's record helpers.
 */
using System;

public class ActiveAttributeValuesVect_t : NativeVector<BinLogContextValue> {
  internal ActiveAttributeValuesVect_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public ActiveAttributeValuesVect_t() : base('r') {}
  protected override BinLogContextValue get(int i) { return new BinLogContextValue(get_r(i), true); }
  protected override void add(BinLogContextValue x) { add_r(x); }
}
