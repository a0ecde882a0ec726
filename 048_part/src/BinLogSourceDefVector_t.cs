/*
 * Typed list over a native vector of BinLogSourceDefinition records, read and added through the
 * record helpers with ownership set on each read.
 */
using System;

public class BinLogSourceDefVector_t : NativeVector<BinLogSourceDefinition> {
  internal BinLogSourceDefVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public BinLogSourceDefVector_t() : base('r') {}
  protected override BinLogSourceDefinition get(int i) { return new BinLogSourceDefinition(get_r(i), true); }
  protected override void add(BinLogSourceDefinition x) { add_r(x); }
}
