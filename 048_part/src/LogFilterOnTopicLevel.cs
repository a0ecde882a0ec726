/*
 * Wraps a native filter built from subsystem, topic and level values. Each public constructor asks
 * the native side to create the object, and the internal constructor hands the upcast pointer to
 * the ILogFilter base while keeping this type's own pointer for the calls below. Every method
 * forwards to its native function with that pointer and then rethrows any exception the native
 * side recorded during the call. Disposal, whether explicit or from the finalizer, frees the
 * native object only while this wrapper owns it.
 */
using System;
using System.Runtime.InteropServices;

public class LogFilterOnTopicLevel : ILogFilter {
  private HandleRef swigCPtr;

  /// <summary>
  /// The base receives the pointer converted to the base type, while swigCPtr keeps the original
  /// for this type's own functions. HandleRef ties the pointer to this wrapper, so the wrapper
  /// stays reachable while a native call is running.
  /// </summary>
  internal LogFilterOnTopicLevel(IntPtr cPtr, bool cMemoryOwn) : base(i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicLevelUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(LogFilterOnTopicLevel obj) {
    // A null wrapper becomes a zero pointer instead of causing a NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~LogFilterOnTopicLevel() {
    Dispose();
  }

  public override void Dispose() {
    // The ownership flag is cleared before the delete, under the lock, so a second Dispose or a
    // later finalizer skips the delete. A wrapper made with cMemoryOwn false never deletes the
    // native object.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogFilterOnTopicLevel(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      // Once disposed explicitly, the finalizer will not run Dispose again.
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public LogFilterOnTopicLevel() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicLevel__SWIG_0(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// topicLevel is a byte, so only 0 to 255 can be passed.
  /// </summary>
  public LogFilterOnTopicLevel(string subsystemName, string topicName, byte topicLevel) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicLevel__SWIG_1(subsystemName, topicName, topicLevel), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnTopicLevel(string subsystemTopicName, byte topicLevel) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicLevel__SWIG_2(subsystemTopicName, topicLevel), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public LogFilterOnTopicLevel(TopicAndLevelVector_t subsystemTopicLevels) : this(i3trace_dotnet_reader_interopPINVOKE.new_LogFilterOnTopicLevel__SWIG_3(TopicAndLevelVector_t.getCPtr(subsystemTopicLevels)), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The method returns nothing, so the native getter's result can reach the caller only through
  /// the vector passed in.
  /// </summary>
  public void get_topic_levels(TopicAndLevelVector_t subsystemTopicLevels) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicLevel_get_topic_levels(swigCPtr, TopicAndLevelVector_t.getCPtr(subsystemTopicLevels));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void set_topic_levels(TopicAndLevelVector_t subsystemTopicLevels) {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicLevel_set_topic_levels(swigCPtr, TopicAndLevelVector_t.getCPtr(subsystemTopicLevels));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public void clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicLevel_clear(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint size() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogFilterOnTopicLevel_size(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}
