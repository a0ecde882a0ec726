/*
 * Wraps one native log message in a managed class. Each accessor calls a matching entry point on
 * the interop class i3trace_dotnet_reader_interopPINVOKE and passes the stored handle as its first
 * argument. After every native call the interop layer's pending-exception flag is checked, and a
 * recorded exception is retrieved and thrown before any result is returned. Object-typed results
 * come back as new managed wrappers around the returned pointer. The native object is deleted by
 * Dispose, called directly or from the finalizer, and only when this wrapper was created as its
 * owner.
 */
using System;
using System.Runtime.InteropServices;

public class LogMessage : IDisposable {
  /// <summary>
  /// Handle to the native message. HandleRef keeps this wrapper reachable for the length of each
  /// native call that receives it. Dispose resets it to a zero pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object on Dispose. Dispose clears it there so
  /// the delete runs at most once.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Adopts an existing native pointer, and cMemoryOwn decides whether Dispose will delete it. The
  /// public parameterless constructor comes through here with true.
  /// </summary>
  internal LogMessage(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Unwraps a wrapper so it can be passed to native code. A null argument becomes a zero-pointer
  /// handle instead of being dereferenced, and equals relies on this when other is null.
  /// </summary>
  internal static HandleRef getCPtr(LogMessage obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Finalizer path: it goes through Dispose so that an owned native object is still deleted when
  /// the caller never disposed the wrapper.
  /// </summary>
  ~LogMessage() {
    Dispose();
  }

  /// <summary>
  /// Teardown that can be repeated: the first call on an owning wrapper deletes the native object,
  /// and later calls only reset the handle again.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      // Skips the delete when the handle is already zero, as after an earlier Dispose, or when the
      // wrapper does not own the object, as when it was built with cMemoryOwn false.
      if (swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        // Ownership is dropped before the native delete, so a repeated Dispose call cannot delete
        // the same pointer a second time.
        swigCMemOwn = false;
        i3trace_dotnet_reader_interopPINVOKE.delete_LogMessage(swigCPtr);
      }
      // The handle is reset in both branches, so a non-owning wrapper is also detached from its
      // pointer after Dispose.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      // Once Dispose has run the finalizer has nothing left to do, so it is suppressed.
      GC.SuppressFinalize(this);
    }
  }

  public void clear() {
    i3trace_dotnet_reader_interopPINVOKE.LogMessage_clear(swigCPtr);
    // Every method below follows this order: the native call runs first, then any exception the
    // interop layer recorded during it is retrieved and thrown. Callers therefore see native
    // failures as managed exceptions, not as a returned value.
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public byte log_source_id() {
    byte ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_log_source_id(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint location_in_file() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_location_in_file(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint message_num_in_file() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_message_num_in_file(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BinLogBookmark bookmark() {
    // The returned wrapper is constructed with true as its ownership argument, giving the caller a
    // separate object for the returned pointer. persistable_bookmark, crypto_key_id and both
    // attribute properties do the same.
    BinLogBookmark ret = new BinLogBookmark(i3trace_dotnet_reader_interopPINVOKE.LogMessage_bookmark(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public PersistedBookmark persistable_bookmark() {
    PersistedBookmark ret = new PersistedBookmark(i3trace_dotnet_reader_interopPINVOKE.LogMessage_persistable_bookmark(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public EMsgType msg_type() {
    // The native result is cast straight to the enum. A code with no named member still converts
    // without error and reaches the caller as is.
    EMsgType ret = (EMsgType)i3trace_dotnet_reader_interopPINVOKE.LogMessage_msg_type(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ECtrlMsgType ctrl_msg_type() {
    ECtrlMsgType ret = (ECtrlMsgType)i3trace_dotnet_reader_interopPINVOKE.LogMessage_ctrl_msg_type(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public EUserMsgSubtype user_msg_type() {
    EUserMsgSubtype ret = (EUserMsgSubtype)i3trace_dotnet_reader_interopPINVOKE.LogMessage_user_msg_type(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint topic_hash() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_topic_hash(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public char trace_level() {
    char ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_trace_level(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public MessageTimestamp timestamp() {
    // Unlike bookmark() and the other object getters, this wrapper gets false as its ownership
    // argument instead of true.
    MessageTimestamp ret = new MessageTimestamp(i3trace_dotnet_reader_interopPINVOKE.LogMessage_timestamp(swigCPtr), false);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public byte call_level() {
    byte ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_call_level(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ulong thread_id() {
    ulong ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_thread_id(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool in_exception_unwind() {
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_in_exception_unwind(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public byte trust_level() {
    byte ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_trust_level(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string function_name() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_function_name(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string file_name() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_file_name(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint line_number() {
    uint ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_line_number(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string format_msg() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_format_msg(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string data_msg() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_data_msg(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public string expand_format_message() {
    string ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_expand_format_message(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public ActiveAttributesVect_t active_context_attributes { get {
    // This is a property, but each get calls native code again and builds a new wrapper with true
    // as its ownership argument. Reading it twice yields two separate objects.
    ActiveAttributesVect_t ret = new ActiveAttributesVect_t(i3trace_dotnet_reader_interopPINVOKE.LogMessage_get_active_context_attributes(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public ActiveAttributeValuesVect_t active_context_attribute_values { get {
    ActiveAttributeValuesVect_t ret = new ActiveAttributeValuesVect_t(i3trace_dotnet_reader_interopPINVOKE.LogMessage_get_active_context_attribute_values(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  } }

  public bool is_encrypted() {
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_is_encrypted(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool is_decrypted() {
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_is_decrypted(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public CryptoKeyId crypto_key_id() {
    CryptoKeyId ret = new CryptoKeyId(i3trace_dotnet_reader_interopPINVOKE.LogMessage_crypto_key_id(swigCPtr), true);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool decrypt() {
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_decrypt(swigCPtr);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool equals(LogMessage other) {
    // The comparison is done in native code using both handles. A null other is not rejected here;
    // getCPtr passes it on as a zero pointer.
    bool ret = i3trace_dotnet_reader_interopPINVOKE.LogMessage_equals(swigCPtr, LogMessage.getCPtr(other));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Creates a new native message and adopts it as owner. The native allocation happens in the
  /// chained constructor call before this body runs, and the pending-exception check follows it.
  /// </summary>
  public LogMessage() : this(i3trace_dotnet_reader_interopPINVOKE.new_LogMessage(), true) {
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }

}
