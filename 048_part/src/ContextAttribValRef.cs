using System;

/// <summary>
/// Refers to the context attribute definition (BinLogContextAttribute) of one active value of a message.
/// </summary>
public class ContextAttribValRef : NativeRecord {
  internal ContextAttribValRef(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) {}

  public ushort attrib_id() { return (ushort)uint64_field(0); }
}
