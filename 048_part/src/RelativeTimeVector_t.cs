/*
 * Typed list of RelativeTime records, read and added through the record helpers with ownership set
 * on read.
 */
using System;

public class RelativeTimeVector_t : NativeVector<RelativeTime> {
  internal RelativeTimeVector_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public RelativeTimeVector_t() : base('r') {}
  protected override RelativeTime get(int i) { return new RelativeTime(get_r(i), true); }
  protected override void add(RelativeTime x) { add_r(x); }
}
