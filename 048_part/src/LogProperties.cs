/*
 * Wraps a native collection of named properties, looked up and stored by name. It uses the same
 * handle, ownership and Dispose pattern as the other wrappers in this program. Each call forwards
 * the stored handle to the interop class and rethrows any pending native exception.
 */
using System;
using System.Runtime.InteropServices;

public class LogProperties : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal LogProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogProperties() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogProperties(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public bool has_property(string name) {
    // The name is a managed string passed straight to native code, and this wrapper does no
    // checking of it; get_property does the same.
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogProperties_has_property(swigCPtr, name);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public Property get_property(string name) {
    // Each call builds a new Property wrapper with true as its ownership argument, so repeated
    // lookups return separate objects.
    Property ret = new Property(i3trace_dotnet_reader_interopPINVOKE.LogProperties_get_property(swigCPtr, name), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_property(Property property) {
    // Passes the property's handle through getCPtr, so a null property reaches native code as a
    // zero pointer instead of throwing here.
    i3trace_dotnet_reader_interopPINVOKE.LogProperties_set_property(swigCPtr, Property.getCPtr(property));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public PropertyVect_t properties() {
    // Like get_property, returns a new vector wrapper with true as its ownership argument on each
    // call.
    PropertyVect_t ret = new PropertyVect_t(i3trace_dotnet_reader_interopPINVOKE.LogProperties_properties(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public LogProperties() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogProperties(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
