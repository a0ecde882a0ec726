/*
 * Holds the native context that a LogReader is constructed from, and manages crypto keys in it by
 * key id. It shares the handle, ownership and Dispose pattern of the other wrappers. Every method
 * rethrows a pending native exception after its call.
 */
using System;
using System.Runtime.InteropServices;

public class LogReaderContext : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal LogReaderContext(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogReaderContext obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogReaderContext() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogReaderContext(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public LogReaderContext() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogReaderContext(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool set_crypto_key(CryptoKeyId keyId, CryptoKey key) {
    // The key id and the key are both passed as handles, and a null argument becomes a zero
    // pointer. The bool result is returned exactly as native code produced it.
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogReaderContext_set_crypto_key(swigCPtr, CryptoKeyId.getCPtr(keyId), CryptoKey.getCPtr(key));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool remove_crypto_key(CryptoKeyId keyId) {
    // Only the key id handle is passed, and a null key id becomes a zero pointer.
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogReaderContext_remove_crypto_key(swigCPtr, CryptoKeyId.getCPtr(keyId));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CryptoKeyIdVect_t get_keyed_crypto_key_ids() {
    // Returns a new vector wrapper with true as its ownership argument on each call, built from
    // the key ids that native code reports.
    CryptoKeyIdVect_t ret = new CryptoKeyIdVect_t(i3trace_dotnet_reader_interopPINVOKE.LogReaderContext_get_keyed_crypto_key_ids(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
