/*
 * Wraps native log filters and log readers in managed classes, each holding a HandleRef to a
 * native pointer and a flag that decides whether Dispose deletes that native object. Most methods
 * pass the handle to a matching norsavio_interopPINVOKE entry point and then rethrow any exception
 * the native side left pending. A filter parsed from XML comes back as a plain ILogFilter, so
 * translate_log_filter_objects_to_proper_object_types tests its native kind and moves its
 * implementation into a typed subclass, recursing into operator and context filters.
 * FilteredReader places a filter over a source reader and keeps a managed reference to the filter
 * it was given.
 */
using System;
using System.Runtime.InteropServices;

public class ILogFilter : IDisposable {
  /// <summary>
  /// Native pointer wrapped in a HandleRef so this wrapper stays reachable for the length of each
  /// native call; Dispose resets it to zero, and later calls then pass a zero handle.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object. Dispose clears it before deleting, so a
  /// second Dispose skips the delete.
  /// </summary>
  protected bool swigCMemOwn;

  /// <summary>
  /// Wraps an existing native pointer; cMemoryOwn says whether this wrapper takes over deleting it.
  /// </summary>
  internal ILogFilter(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null wrapper maps to a zero handle, so callers can pass a null filter to native code without
  /// checking for null first.
  /// </summary>
  internal static HandleRef getCPtr(ILogFilter obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Frees an owned native object when the wrapper is collected without an explicit Dispose.
  /// </summary>
  ~ILogFilter() {
    Dispose();
  }

  virtual public void Dispose() {
    // The lock serializes concurrent Dispose calls, so the check, the flag change and the delete
    // happen as one step.
    lock(this) {
      // Deletes only when there is a pointer and this wrapper owns it; a non-owning wrapper just
      // drops its pointer below.
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_ILogFilter(swigCPtr);
      }
      // The handle is cleared whether or not a delete happened, so no wrapper keeps pointing at
      // memory it may no longer be able to rely on.
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      // With the native side released, the finalizer has nothing left to do.
      GC.SuppressFinalize(this);
    }
  }

	/// <summary>
	/// A null or empty string returns null without any native call. Otherwise the native parser
	/// builds a base filter, and its result is mapped onto the typed wrapper class; a null result
	/// from the parser also yields null.
	/// </summary>
	public static ILogFilter create_from_xml(string strXml) {
    if (strXml == null || strXml == String.Empty) {
      return null;
    }

    ILogFilter iLogFilter = norsavio_interop.internal_get_filter_from_xml(strXml);
    return translate_log_filter_objects_to_proper_object_types(iLogFilter);
	}

  /// <summary>
  /// Tests the native filter against each kind in a fixed order, and the first test that matches
  /// decides the wrapper class. For example, an AND of a string filter and a NOT over a call-level
  /// filter comes back as LogFilterOperatorAnd whose m_filters holds a LogFilterOnString and a
  /// LogFilterOperatorNot whose m_filter is a LogFilterOnCallLevel.
  /// </summary>
  internal static ILogFilter translate_log_filter_objects_to_proper_object_types(ILogFilter ilf) {
    if (ilf == null) {
      return null;
    }

    // Stays null if no test matches, so an unrecognised native kind gives a null result.
    ILogFilter ilfNew = null;

	  //Setup ILogFilter pointers to point at the actual filter type.
	  #region Load Filters From XML
    if ( norsavio_interop.internal_filter_is_match_string(ilf) ) {
      LogFilterOnString filter = new LogFilterOnString();
      // Hands both native handles to internal_swap_impl so that the typed wrapper stands for the
      // loaded filter; every branch below repeats this step.
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_noop(ilf) ) {
      LogFilterNoop filter = new LogFilterNoop();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_function_name(ilf) ) {
      LogFilterOnFunctionName filter = new LogFilterOnFunctionName();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_call_level(ilf) ) {
      LogFilterOnCallLevel filter = new LogFilterOnCallLevel();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_thread_id(ilf) ) {
      LogFilterOnThreadId filter = new LogFilterOnThreadId();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_trace_level(ilf) ) {
      LogFilterOnTraceLevel filter = new LogFilterOnTraceLevel();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_trust_level(ilf) ) {
      LogFilterOnTrustLevel filter = new LogFilterOnTrustLevel();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_topic_name(ilf) ) {
      LogFilterOnTopicName filter = new LogFilterOnTopicName();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_topic_level(ilf) ) {
      LogFilterOnTopicLevel filter = new LogFilterOnTopicLevel();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_file_and_line(ilf) ) {
      LogFilterOnFileAndLine filter = new LogFilterOnFileAndLine();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_this_pointer(ilf) ) {
      LogFilterOnThisPointer filter = new LogFilterOnThisPointer();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_user_msgtype(ilf) ) {
      LogFilterOnUserMsgType filter = new LogFilterOnUserMsgType();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_in_exception(ilf) ) {
      LogFilterOnInException filter = new LogFilterOnInException();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_bookmarks(ilf) ) {
      LogFilterOnBookmarks filter = new LogFilterOnBookmarks();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_timestamp_range(ilf) ) {
      LogFilterOnTimeRange filter = new LogFilterOnTimeRange();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_within_scope(ilf) ) {
      LogFilterOnWithinScope filter = new LogFilterOnWithinScope();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_string_context_attribute(ilf) ) {
      LogFilterOnStringContextAttribute filter = new LogFilterOnStringContextAttribute();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_value_context_attribute(ilf) ) {
      LogFilterOnValueContextAttribute filter = new LogFilterOnValueContextAttribute();
      filter.internal_swap_impl(ilf);
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_surrounding_context(ilf) ) {
      LogFilterOnSurroundingContext filter = new LogFilterOnSurroundingContext();
      filter.internal_swap_impl(ilf);
      // A surrounding-context filter carries a single sub-operation, which is translated
      // recursively so that m_subOp holds a typed wrapper; when there is none, m_subOp is left as
      // it was.
      ILogFilter iSub = filter.internal_get_sub_operation();
      if (iSub != null) {
        ILogFilter subNew = translate_log_filter_objects_to_proper_object_types(iSub);
        filter.m_subOp = subNew;
      }
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_operator_AND(ilf) ) {
      LogFilterOperatorAnd filter = new LogFilterOperatorAnd();
      filter.internal_swap_impl(ilf);
      // The native side fills this list with the AND's sub-operations; each is translated
      // recursively and appended to m_filters in list order.
      ILogFilterListPtr_t subOpList = new ILogFilterListPtr_t();
      filter.internal_get_sub_operations(subOpList);
      if (subOpList.Count > 0) {
        foreach(ILogFilter ilogFilter in subOpList) {
          ILogFilter ilogFilterNew = translate_log_filter_objects_to_proper_object_types(ilogFilter);
          filter.m_filters.Add(ilogFilterNew);
        }
      }

      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_operator_OR(ilf) ) {
      LogFilterOperatorOr filter = new LogFilterOperatorOr();
      filter.internal_swap_impl(ilf);
      // Same handling as the AND branch: each sub-operation is translated recursively and added to
      // m_filters in order.
      ILogFilterListPtr_t subOpList = new ILogFilterListPtr_t();
      filter.internal_get_sub_operations(subOpList);
      if (subOpList.Count > 0) {
        foreach(ILogFilter ilogFilter in subOpList) {
          ILogFilter ilogFilterNew = translate_log_filter_objects_to_proper_object_types(ilogFilter);
          filter.m_filters.Add(ilogFilterNew);
        }
      }
      ilfNew = filter;
    }
    else if ( norsavio_interop.internal_filter_is_match_operator_NOT(ilf) ) {
      LogFilterOperatorNot filter = new LogFilterOperatorNot();
      filter.internal_swap_impl(ilf);
      // NOT has one operand; it is translated recursively into m_filter, and a missing operand
      // leaves m_filter unchanged.
      ILogFilter iSub = filter.internal_get_sub_operation();
      if (iSub != null) {
        ILogFilter subNew = translate_log_filter_objects_to_proper_object_types(iSub);
        filter.m_filter = subNew;
      }
      ilfNew = filter;
    }
	  #endregion

    // Either a typed wrapper or null; the caller never receives the untyped input back.
    return ilfNew;
  }

  /// <summary>
  /// Creates a fresh native filter that this wrapper owns and will delete on Dispose.
  /// </summary>
  public ILogFilter() : this(norsavio_interopPINVOKE.new_ILogFilter(), true) {
    // Native calls record an exception instead of throwing across the boundary; checking right
    // after each call turns it into a managed exception before any result is used.
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native filter's XML text; the native result is converted to a managed string.
  /// </summary>
  public string to_xml() {
    string ret = norsavio_interopPINVOKE.ILogFilter_to_xml(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes rhs through getCPtr, so a null rhs reaches native code as a zero handle.
  /// </summary>
  internal void internal_swap_impl(ILogFilter rhs) {
    norsavio_interopPINVOKE.ILogFilter_internal_swap_impl(swigCPtr, ILogFilter.getCPtr(rhs));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public bool is_enabled() {
    bool ret = norsavio_interopPINVOKE.ILogFilter_is_enabled(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void set_enabled(bool enabled) {
    norsavio_interopPINVOKE.ILogFilter_set_enabled(swigCPtr, enabled);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Both the reader and the message go through getCPtr, so a null for either is passed as a zero
  /// handle.
  /// </summary>
  public bool does_match(ILogReader logReader, LogMessage msg) {
    bool ret = norsavio_interopPINVOKE.ILogFilter_does_match(swigCPtr, ILogReader.getCPtr(logReader), LogMessage.getCPtr(msg));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }
}

/// <summary>
/// Managed view of a native log reader, with the same ownership and Dispose rules as ILogFilter;
/// FilteredReader derives from it.
/// </summary>
public class ILogReader : IDisposable {
  private HandleRef swigCPtr;
  protected bool swigCMemOwn;

  internal ILogReader(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwn = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(ILogReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~ILogReader() {
    Dispose();
  }

  /// <summary>
  /// Virtual so FilteredReader can release its own native pointer first and then call this one.
  /// </summary>
  virtual public void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_ILogReader(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
    }
  }

  public bool refresh_log() {
    bool ret = norsavio_interopPINVOKE.ILogReader_refresh_log(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The message and control objects are passed by handle, so the native call works on the caller's
  /// own objects.
  /// </summary>
  public bool seek_first(LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_seek_first(swigCPtr, LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool seek_last(LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_seek_last(swigCPtr, LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Takes the same arguments as seek_first and returns the native result unchanged.
  /// </summary>
  public bool prev(LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_prev(swigCPtr, LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool next(LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_next(swigCPtr, LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Passes the message and bookmark handles to the native call and returns its result.
  /// </summary>
  public bool bookmark(LogMessage msg, BinLogBookmark bookmark) {
    bool ret = norsavio_interopPINVOKE.ILogReader_bookmark(swigCPtr, LogMessage.getCPtr(msg), BinLogBookmark.getCPtr(bookmark));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The timestamp, message and control objects are each passed by handle; null for any of them
  /// becomes a zero handle.
  /// </summary>
  public bool seek_timestamp(MessageTimestamp timestamp, LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_seek_timestamp(swigCPtr, MessageTimestamp.getCPtr(timestamp), LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public bool seek_bookmark(BinLogBookmark bookmark, LogMessage msg, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.ILogReader_seek_bookmark(swigCPtr, BinLogBookmark.getCPtr(bookmark), LogMessage.getCPtr(msg), ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Together with nested_log_header_at_idx this allows walking nested logs by index from zero up
  /// to this count.
  /// </summary>
  public uint nested_log_count() {
    uint ret = norsavio_interopPINVOKE.ILogReader_nested_log_count(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each call wraps the returned pointer in a new BinLogHeader that owns it, so every result
  /// should be disposed on its own.
  /// </summary>
  public BinLogHeader nested_log_header_at_idx(uint idx) {
    BinLogHeader ret = new BinLogHeader(norsavio_interopPINVOKE.ILogReader_nested_log_header_at_idx(swigCPtr, idx), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Looks up by a one-byte source id; the result is a new owning wrapper, as with the index
  /// lookup.
  /// </summary>
  public BinLogHeader nested_log_header_for_id(byte logSourceId) {
    BinLogHeader ret = new BinLogHeader(norsavio_interopPINVOKE.ILogReader_nested_log_header_for_id(swigCPtr, logSourceId), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint topic_count() {
    uint ret = norsavio_interopPINVOKE.ILogReader_topic_count(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Fills the caller's TraceTopic via its handle and returns the native result.
  /// </summary>
  public bool topic_at_idx(uint idx, TraceTopic topic) {
    bool ret = norsavio_interopPINVOKE.ILogReader_topic_at_idx(swigCPtr, idx, TraceTopic.getCPtr(topic));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Same as topic_at_idx but looks up by a 32-bit topic hash.
  /// </summary>
  public bool topic_for_hash(uint topicHash, TraceTopic topic) {
    bool ret = norsavio_interopPINVOKE.ILogReader_topic_for_hash(swigCPtr, topicHash, TraceTopic.getCPtr(topic));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint context_attribute_count() {
    uint ret = norsavio_interopPINVOKE.ILogReader_context_attribute_count(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is a new BinLogContextAttribute that owns its native pointer.
  /// </summary>
  public BinLogContextAttribute context_attribute_at_idx(uint idx) {
    BinLogContextAttribute ret = new BinLogContextAttribute(norsavio_interopPINVOKE.ILogReader_context_attribute_at_idx(swigCPtr, idx), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public BinLogContextAttribute context_attribute_for_id(byte ctxId) {
    BinLogContextAttribute ret = new BinLogContextAttribute(norsavio_interopPINVOKE.ILogReader_context_attribute_for_id(swigCPtr, ctxId), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public uint crypto_key_id_count() {
    uint ret = norsavio_interopPINVOKE.ILogReader_crypto_key_id_count(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The result is a new owning CryptoKeyId wrapper; use crypto_key_id_count for the index range.
  /// </summary>
  public CryptoKeyId crypto_key_id_at_idx(uint idx) {
    CryptoKeyId ret = new CryptoKeyId(norsavio_interopPINVOKE.ILogReader_crypto_key_id_at_idx(swigCPtr, idx), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each read builds a new owning RelativeTime wrapper, so two reads give two distinct objects,
  /// each to be disposed.
  /// </summary>
  public RelativeTime log_time_offset { get {
    RelativeTime ret = new RelativeTime(norsavio_interopPINVOKE.ILogReader_get_log_time_offset(swigCPtr), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  // The setter passes the value's handle, so a null value reaches native code as a zero handle.
  set {
    norsavio_interopPINVOKE.ILogReader_set_log_time_offset(swigCPtr, RelativeTime.getCPtr(value));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

  public void clear_persisted_bookmarks() {
    norsavio_interopPINVOKE.ILogReader_clear_persisted_bookmarks(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Returns the native result.
  /// </summary>
  public bool refresh_persisted_bookmarks() {
    bool ret = norsavio_interopPINVOKE.ILogReader_refresh_persisted_bookmarks(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void save_persisted_bookmarks() {
    norsavio_interopPINVOKE.ILogReader_save_persisted_bookmarks(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  public uint persisted_bookmark_count() {
    uint ret = norsavio_interopPINVOKE.ILogReader_persisted_bookmark_count(swigCPtr);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns a new owning PersistedBookmark wrapper for the given index; persisted_bookmark_count
  /// gives the range.
  /// </summary>
  public PersistedBookmark persisted_bookmark_at_idx(uint idx) {
    PersistedBookmark ret = new PersistedBookmark(norsavio_interopPINVOKE.ILogReader_persisted_bookmark_at_idx(swigCPtr, idx), true);
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The bookmark is passed by handle, and the native call's result is returned unchanged.
  /// </summary>
  public bool remove_persisted_bookmark(PersistedBookmark bookmark) {
    bool ret = norsavio_interopPINVOKE.ILogReader_remove_persisted_bookmark(swigCPtr, PersistedBookmark.getCPtr(bookmark));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public void add_persisted_bookmark(PersistedBookmark bookmark) {
    norsavio_interopPINVOKE.ILogReader_add_persisted_bookmark(swigCPtr, PersistedBookmark.getCPtr(bookmark));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }
}

/// <summary>
/// Reader that applies a filter to a source reader; it keeps its own pointer to the native
/// FilteredReader while the base class holds the upcast pointer.
/// </summary>
public class FilteredReader : ILogReader {
	/// <summary>
	/// Keeping the filter referenced here stops it from being collected, and an owning filter's
	/// finalizer deleting its native object, while this reader is alive.
	/// </summary>
	ILogFilter m_filter;
  private HandleRef swigCPtr;

	/// <summary>
	/// The base class receives the pointer converted by FilteredReaderUpcast while this class keeps
	/// the original; both rely on the single ownership flag inherited from ILogReader.
	/// </summary>
	internal FilteredReader(IntPtr cPtr, bool cMemoryOwn) : base(norsavio_interopPINVOKE.FilteredReaderUpcast(cPtr), cMemoryOwn) {
    swigCPtr = new HandleRef(this, cPtr);
	}

  internal static HandleRef getCPtr(FilteredReader obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~FilteredReader() {
    Dispose();
  }

  /// <summary>
  /// Deletes the native object through the derived pointer and clears the shared ownership flag, so
  /// base.Dispose then only resets its handle and does not delete a second time.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero && swigCMemOwn) {
        swigCMemOwn = false;
        norsavio_interopPINVOKE.delete_FilteredReader(swigCPtr);
      }
      swigCPtr = new HandleRef(null, IntPtr.Zero);
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  /// <summary>
  /// Creates a new native FilteredReader that this wrapper owns.
  /// </summary>
  public FilteredReader() : this(norsavio_interopPINVOKE.new_FilteredReader(), true) {
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Write-only; passes the source reader's handle to native code, and a null value becomes a zero
  /// handle.
  /// </summary>
  public ILogReader source { set {
    norsavio_interopPINVOKE.FilteredReader_set_source(swigCPtr, ILogReader.getCPtr(value));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  } }

  /// <summary>
  /// Stores the managed reference before the native call so that the getter returns the filter that
  /// was set; the getter does not query native code.
  /// </summary>
  public ILogFilter filter { set {
		m_filter = value;
		internal_set_filter(value);
  }

  get {
		return m_filter;
	} }

  /// <summary>
  /// Passes only the filter's handle; keeping the managed reference is left to the filter property.
  /// </summary>
  internal void internal_set_filter(ILogFilter filter) {
    norsavio_interopPINVOKE.FilteredReader_internal_set_filter(swigCPtr, ILogFilter.getCPtr(filter));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The direction is passed to native code as an int, 0 for backward and 1 for forward, following
  /// the enum's order.
  /// </summary>
  public bool search_bookmark(BinLogBookmark bookmark, LogMessage msg, FilteredReader.EScanDirection direction, ReaderControl readerControl) {
    bool ret = norsavio_interopPINVOKE.FilteredReader_search_bookmark(swigCPtr, BinLogBookmark.getCPtr(bookmark), LogMessage.getCPtr(msg), (int)direction, ReaderControl.getCPtr(readerControl));
    if (norsavio_interopPINVOKE.SWIGPendingException.Pending) throw norsavio_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The values depend on declaration order because search_bookmark casts them to int; reordering
  /// them would change what native code receives.
  /// </summary>
  public enum EScanDirection {
    eScanDirection_Backward,
    eScanDirection_Forward
  }

}
