/*
 * Typed list of Property records; each read wraps a pointer with ownership set.
 */
using System;

public class PropertyVect_t : NativeVector<Property> {
  internal PropertyVect_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public PropertyVect_t() : base('r') {}
  protected override Property get(int i) { return new Property(get_r(i), true); }
  protected override void add(Property x) { add_r(x); }
}
