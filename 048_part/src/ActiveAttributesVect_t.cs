/*
 * Typed list over a native vector of ContextAttribValRef records; each read wraps the returned
 * pointer with ownership set.
 */
using System;

public class ActiveAttributesVect_t : NativeVector<ContextAttribValRef> {
  internal ActiveAttributesVect_t(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn, 'r') {}
  public ActiveAttributesVect_t() : base('r') {}
  protected override ContextAttribValRef get(int i) { return new ContextAttribValRef(get_r(i), true); }
  protected override void add(ContextAttribValRef x) { add_r(x); }
}
