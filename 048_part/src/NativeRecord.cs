using System;
using System.Runtime.InteropServices;

/// <summary>
/// Base of the small native value types (timestamps, bookmarks, filter specs, header entries...). The
/// native side keeps each as one record with three integer slots and two text slots.
/// </summary>
public abstract class NativeRecord : IDisposable {
  internal HandleRef swigCPtr;
  protected bool swigCMemOwn;
  internal object m_owner;

  internal NativeRecord(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(NativeRecord obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~NativeRecord() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_Rec(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  internal static IntPtr make(ulong u0, ulong u1, ulong u2, string s0, string s1) {
    return i3trace_dotnet_reader_interopPINVOKE.new_Rec(u0, u1, u2, s0, s1);
  }
  internal ulong uint64_field(int i) { return i3trace_dotnet_reader_interopPINVOKE.Rec_u(swigCPtr, i); }
  internal void uint64_field(int i, ulong v) { i3trace_dotnet_reader_interopPINVOKE.Rec_set_u(swigCPtr, i, v); }
  internal string string_field(int i) { return i3trace_dotnet_reader_interopPINVOKE.Rec_s(swigCPtr, i); }
  internal void string_field(int i, string v) { i3trace_dotnet_reader_interopPINVOKE.Rec_set_s(swigCPtr, i, v); }
}
