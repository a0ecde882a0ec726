/*
 * Wraps a native vector of header entries for reading only: it counts the entries and hands out
 * one wrapped entry at a time.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// The header entries of one log (application, process, host, start time, time zone...).
/// </summary>
public class BinLogHeader : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal BinLogHeader(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(BinLogHeader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~BinLogHeader() {
    Dispose();
  }

  public virtual void Dispose() {
    // The finalizer and explicit calls share this body; clearing the ownership flag and the handle
    // makes any second call do nothing.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_Vec(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public uint num_header_entries() {
    return (uint)i3trace_dotnet_reader_interopPINVOKE.Vec_count(swigCPtr, 'r');
  }

  /// <summary>
  /// Null past the last entry.
  /// </summary>
  public HeaderEntry header_entry_at(uint idx) {
    // idx is unsigned, so only the upper bound needs a check: with 3 entries, idx 2 gives a
    // wrapper and idx 3 gives null. Each call recounts through native code.
    return idx < num_header_entries() ? new HeaderEntry(i3trace_dotnet_reader_interopPINVOKE.Vec_get_r(swigCPtr, (int)idx), true) : null;
  }
}
