/*
 * Typed list of StringFilterSpec records, read and added through the record helpers of
 * NativeVector.
 */
using System;

public class StringFilterSpecVector_t : NativeVector<StringFilterSpec> {
  internal StringFilterSpecVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public StringFilterSpecVector_t() : base('r') {}
  protected override StringFilterSpec get(int i) { return new StringFilterSpec(get_r(i), true); }
  protected override void add(StringFilterSpec x) { add_r(x); }
}
