/*
 * List of shared ILogFilter objects: a zero pointer read back becomes null, and add stores the
 * filter's own handle.
 */
using System;

public class ILogFilterListPtr_t : NativeVector<ILogFilter> {
  internal ILogFilterListPtr_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'p') {}
  public ILogFilterListPtr_t() : base('p') {}
  protected override ILogFilter get(int i) { IntPtr p = get_p(i); return p == IntPtr.Zero ? null : new ILogFilter(p, true); }
  protected override void add(ILogFilter x) { add_p(ILogFilter.getCPtr(x)); }
}
