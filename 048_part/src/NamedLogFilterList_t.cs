/*
 * List of shared NamedLogFilter objects; a zero pointer read back becomes null, and add stores the
 * filter's handle.
 */
using System;

public class NamedLogFilterList_t : NativeVector<NamedLogFilter> {
  internal NamedLogFilterList_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'p') {}
  public NamedLogFilterList_t() : base('p') {}
  protected override NamedLogFilter get(int i) { IntPtr p = get_p(i); return p == IntPtr.Zero ? null : new NamedLogFilter(p, true); }
  protected override void add(NamedLogFilter x) { add_p(NamedLogFilter.getCPtr(x)); }
}
