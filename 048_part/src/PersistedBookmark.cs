using System;
using System.Runtime.InteropServices;

/// <summary>
/// A user bookmark on a message, kept in the bookmark file beside the log (ILogReader.*_persisted_bookmark*).
/// It holds a copy of the bookmarked message and a note.
/// </summary>
public class PersistedBookmark : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal PersistedBookmark(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(PersistedBookmark obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~PersistedBookmark() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogMessage(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public PersistedBookmark clone() {
    return new PersistedBookmark(i3trace_dotnet_reader_interopPINVOKE.LogMessage_copy(swigCPtr), true);
  }

  /// <summary>
  /// The user's note on the bookmark, saved with it.
  /// </summary>
  public string message {
    get { return i3trace_dotnet_reader_interopPINVOKE.PersistedBookmark_message_get(swigCPtr); }
    set { i3trace_dotnet_reader_interopPINVOKE.PersistedBookmark_message_set(swigCPtr, value); }
  }

  public MessageTimestamp timestamp() {
    MessageTimestamp ret = new MessageTimestamp(i3trace_dotnet_reader_interopPINVOKE.LogMessage_timestamp(swigCPtr), false);
    ret.m_owner = this;
    return ret;
  }
}
