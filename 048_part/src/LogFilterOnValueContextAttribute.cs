/*
 * Wraps a native filter that pairs one attribute name with one or more 64-bit values. Constructors
 * create the owned native object from a name plus a single ulong or a vector of values. Getters
 * and setters forward the name and the values across to native code, with the values exchanged
 * through a caller-supplied vector. After each native call, any exception the native side recorded
 * is rethrown. Disposal deletes the native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnValueContextAttribute : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the upcast pointer, and swigCPtr keeps the original one for the attribute
  /// functions.
  /// </summary>
  internal LogFilterOnValueContextAttribute(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnValueContextAttributeUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnValueContextAttribute obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnValueContextAttribute() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Dropping ownership before the delete prevents a second delete from a repeated Dispose or
      // from the finalizer.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnValueContextAttribute(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnValueContextAttribute() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnValueContextAttribute__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// attributeValue is an unsigned 64-bit value, so the range is 0 to ulong.MaxValue.
  /// </summary>
  public LogFilterOnValueContextAttribute(string attributeName, ulong attributeValue) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnValueContextAttribute__SWIG_1(attributeName, attributeValue), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnValueContextAttribute(string attributeName, UInt64Vector_t attributeValues) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnValueContextAttribute__SWIG_2(attributeName, UInt64Vector_t.getCPtr(attributeValues)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The name is fetched from the native object on each call, not cached.
  /// </summary>
  public string get_attribute_name() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnValueContextAttribute_get_attribute_name(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_attribute_name(string name) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnValueContextAttribute_set_attribute_name(swigCPtr, name);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The method returns void, so the values can reach the caller only through the vector passed in.
  /// </summary>
  public void get_attribute_values(UInt64Vector_t attributeValues) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnValueContextAttribute_get_attribute_values(swigCPtr, UInt64Vector_t.getCPtr(attributeValues));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_attribute_values(UInt64Vector_t attributeValues) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnValueContextAttribute_set_attribute_values(swigCPtr, UInt64Vector_t.getCPtr(attributeValues));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
