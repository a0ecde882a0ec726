/*
 * Declares every native entry point the wrappers call, plus a per-thread slot for native errors.
 * The static constructor hands SetPendingException to native code before any entry point runs.
 * Each reported error becomes a .NET exception kept per thread until a wrapper's Pending check
 * throws it. Native objects go in as HandleRef arguments and come back as IntPtr results, and the
 * wrappers decide through their ownership flags which of those objects they delete.
 */
using System;
using System.Runtime.InteropServices;

/// <summary>
/// P/Invoke entry points of the native trace-log reader (stubs/native/i3trace_reader). Native errors arrive through the registered callback and are rethrown by the caller as the pending exception.
/// </summary>
class i3trace_dotnet_reader_interopPINVOKE {
  /// <summary>
  /// Library name given to every DllImport below; the runtime resolves it through its usual native
  /// library probing on first call.
  /// </summary>
  const string L = "i3trace_dotnet_reader_interop";

  /// <summary>
  /// The exception a native call left for its managed caller to throw, one per thread.
  /// </summary>
  public class SWIGPendingException {
    /// <summary>
    /// ThreadStatic gives each thread its own slot, null until set, so an error raised on one
    /// thread is seen only by checks on that thread.
    /// </summary>
    [ThreadStatic] static Exception pendingException;

    public static bool Pending { get { return pendingException != null; } }
    /// <summary>
    /// The first exception wins: if two native errors arrive before Retrieve, the second is
    /// dropped.
    /// </summary>
    public static void Set(Exception e) { if (pendingException == null) pendingException = e; }
    /// <summary>
    /// Returns the exception and empties the slot, so Pending is false for the next call.
    /// </summary>
    public static Exception Retrieve() { Exception e = pendingException; pendingException = null; return e; }
  }

  /// <summary>
  /// kind 1: a file that cannot be opened, 2: a null argument, else a general failure.
  /// </summary>
  delegate void ExceptionDelegate(int kind, string message);
  /// <summary>
  /// Kept in a static readonly field so the delegate handed to native code stays reachable.
  /// Otherwise the garbage collector could reclaim it and leave native code holding an invalid
  /// callback.
  /// </summary>
  static readonly ExceptionDelegate exceptionDelegate = SetPendingException;
  static void SetPendingException(int kind, string message) {
    // The cast to Exception gives the nested conditional one common type. The result goes through
    // Set, so it is dropped if another error is still pending on this thread.
    SWIGPendingException.Set(kind == 1 ? new System.IO.FileNotFoundException(message) : kind == 2 ? (Exception)new ArgumentNullException(message) : new ApplicationException(message));
  }
  [DllImport(L)] static extern void SWIGRegisterExceptionCallback(ExceptionDelegate callback);
  /// <summary>
  /// Runs once, before the first use of any static member of this class, so the callback is
  /// registered before any entry point is called.
  /// </summary>
  static i3trace_dotnet_reader_interopPINVOKE() { SWIGRegisterExceptionCallback(exceptionDelegate); }
  /// <summary>
  /// Has no body: calling it only forces the static constructor, and with it the callback
  /// registration, to run.
  /// </summary>
  internal static void Register() {}

  /// <summary>
  /// Untyped vector entry points used by NativeVector and its subclasses, with the vector handle
  /// always first; new_Vec returns a pointer that the calling wrapper marks as owned.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_Vec();
  [DllImport(L)] public static extern void delete_Vec(HandleRef a0);
  /// <summary>
  /// char is marshaled as a single ANSI byte under DllImport's default character set, so the kind
  /// letter reaches native code as one byte.
  /// </summary>
  [DllImport(L)] public static extern int Vec_count(HandleRef a0, char a1);
  [DllImport(L)] public static extern void Vec_clear(HandleRef a0);
  /// <summary>
  /// The marshaler copies a returned string into a managed string and frees the native buffer with
  /// CoTaskMemFree; this holds for every string result below.
  /// </summary>
  [DllImport(L)] public static extern string Vec_get_s(HandleRef a0, int a1);
  [DllImport(L)] public static extern ulong Vec_get_u(HandleRef a0, int a1);
  /// <summary>
  /// Record and object items come back as raw pointers, and the subclass wrappers pass true as the
  /// ownership flag when they wrap them.
  /// </summary>
  [DllImport(L)] public static extern IntPtr Vec_get_r(HandleRef a0, int a1);
  [DllImport(L)] public static extern IntPtr Vec_get_p(HandleRef a0, int a1);
  [DllImport(L)] public static extern void Vec_add_s(HandleRef a0, string a1);
  [DllImport(L)] public static extern void Vec_add_u(HandleRef a0, ulong a1);
  /// <summary>
  /// Items go in as handles; a null item arrives as the zero handle that getCPtr returns.
  /// </summary>
  [DllImport(L)] public static extern void Vec_add_r(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void Vec_add_p(HandleRef a0, HandleRef a1);
  /// <summary>
  /// Both return raw pointers with no ownership attached; whoever wraps them chooses the ownership
  /// flag.
  /// </summary>
  [DllImport(L)] public static extern IntPtr Rec_copy(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_CryptoKey(string a0);
  [DllImport(L)] public static extern void delete_LogMessage(HandleRef a0);
  [DllImport(L)] public static extern void LogMessage_clear(HandleRef a0);
  /// <summary>
  /// LogMessage accessors take the message handle first and return small integer types, plain
  /// values, raw pointers or strings copied by the marshaler.
  /// </summary>
  [DllImport(L)] public static extern byte LogMessage_log_source_id(HandleRef a0);
  [DllImport(L)] public static extern uint LogMessage_location_in_file(HandleRef a0);
  [DllImport(L)] public static extern uint LogMessage_message_num_in_file(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogMessage_bookmark(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogMessage_persistable_bookmark(HandleRef a0);
  /// <summary>
  /// These three return plain ints. The enums in this program number from 0, so a msg_type result
  /// of 1 cast to EMsgType reads as msg_type_control.
  /// </summary>
  [DllImport(L)] public static extern int LogMessage_msg_type(HandleRef a0);
  [DllImport(L)] public static extern int LogMessage_ctrl_msg_type(HandleRef a0);
  [DllImport(L)] public static extern int LogMessage_user_msg_type(HandleRef a0);
  [DllImport(L)] public static extern uint LogMessage_topic_hash(HandleRef a0);
  [DllImport(L)] public static extern char LogMessage_trace_level(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogMessage_timestamp(HandleRef a0);
  [DllImport(L)] public static extern byte LogMessage_call_level(HandleRef a0);
  [DllImport(L)] public static extern ulong LogMessage_thread_id(HandleRef a0);
  /// <summary>
  /// bool results are marshaled by default as a 4-byte Win32 BOOL, so native code must return a
  /// full int, and any nonzero value reads as true.
  /// </summary>
  [DllImport(L)] public static extern bool LogMessage_in_exception_unwind(HandleRef a0);
  [DllImport(L)] public static extern byte LogMessage_trust_level(HandleRef a0);
  [DllImport(L)] public static extern string LogMessage_function_name(HandleRef a0);
  [DllImport(L)] public static extern string LogMessage_file_name(HandleRef a0);
  [DllImport(L)] public static extern uint LogMessage_line_number(HandleRef a0);
  [DllImport(L)] public static extern string LogMessage_format_msg(HandleRef a0);
  [DllImport(L)] public static extern string LogMessage_data_msg(HandleRef a0);
  [DllImport(L)] public static extern string LogMessage_expand_format_message(HandleRef a0);
  /// <summary>
  /// These return pointers to native vectors, which the internal vector constructors can wrap
  /// together with an ownership flag.
  /// </summary>
  [DllImport(L)] public static extern IntPtr LogMessage_get_active_context_attributes(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogMessage_get_active_context_attribute_values(HandleRef a0);
  [DllImport(L)] public static extern bool LogMessage_is_encrypted(HandleRef a0);
  [DllImport(L)] public static extern bool LogMessage_is_decrypted(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogMessage_crypto_key_id(HandleRef a0);
  [DllImport(L)] public static extern bool LogMessage_decrypt(HandleRef a0);
  [DllImport(L)] public static extern bool LogMessage_equals(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr new_LogMessage();
  [DllImport(L)] public static extern IntPtr LogMessage_copy(HandleRef a0);
  /// <summary>
  /// A getter and setter pair for one string field; the setter's argument is marshaled as an ANSI
  /// copy that lasts only for the call.
  /// </summary>
  [DllImport(L)] public static extern string PersistedBookmark_message_get(HandleRef a0);
  [DllImport(L)] public static extern void PersistedBookmark_message_set(HandleRef a0, string a1);
  /// <summary>
  /// Upcast entries take a raw IntPtr rather than a HandleRef because derived wrappers call them in
  /// their base initializer, before their own HandleRef exists, as TimeRangeReader does.
  /// </summary>
  [DllImport(L)] public static extern IntPtr LogFilterOnTopicNameUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnTopicName(HandleRef a0);
  /// <summary>
  /// Overloaded native constructors are numbered __SWIG_0, __SWIG_1 and so on; each public wrapper
  /// constructor calls one of them and then checks for a pending error.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicName__SWIG_0();
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicName__SWIG_1(string a0, string a1);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicName__SWIG_2(HandleRef a0);
  /// <summary>
  /// Getters that take a second handle write into that caller-supplied vector instead of returning
  /// one.
  /// </summary>
  [DllImport(L)] public static extern void LogFilterOnTopicName_get_topic_names(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnTopicName_set_topic_names(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnTopicName_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOnTopicName_size(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOnUserMsgTypeUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnUserMsgType(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnUserMsgType__SWIG_0();
  [DllImport(L)] public static extern IntPtr new_LogFilterOnUserMsgType__SWIG_1(int a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnUserMsgType__SWIG_2(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnUserMsgType_get_user_msgtypes(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnUserMsgType_set_user_msgtypes(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnUserMsgType_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOnUserMsgType_size(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOnValueContextAttributeUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnValueContextAttribute(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnValueContextAttribute__SWIG_0();
  /// <summary>
  /// Two ways to build a value filter: one name with a single ulong value, or one name with a
  /// vector handle.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogFilterOnValueContextAttribute__SWIG_1(string a0, ulong a1);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnValueContextAttribute__SWIG_2(string a0, HandleRef a1);
  [DllImport(L)] public static extern string LogFilterOnValueContextAttribute_get_attribute_name(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnValueContextAttribute_set_attribute_name(HandleRef a0, string a1);
  [DllImport(L)] public static extern void LogFilterOnValueContextAttribute_get_attribute_values(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnValueContextAttribute_set_attribute_values(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr LogFilterOnWithinScopeUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnWithinScope(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnWithinScope__SWIG_0();
  [DllImport(L)] public static extern IntPtr new_LogFilterOnWithinScope__SWIG_1(string a0, uint a1);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnWithinScope__SWIG_2(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnWithinScope_get_file_and_lines(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnWithinScope_set_file_and_lines(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnWithinScope_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOnWithinScope_size(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOperatorAndUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOperatorAnd(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOperatorAnd();
  /// <summary>
  /// Operator filters exchange their sub-filters through a list handle passed as the second
  /// argument; the Not operator instead takes and returns a single filter pointer.
  /// </summary>
  [DllImport(L)] public static extern void LogFilterOperatorAnd_internal_set_sub_operations(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOperatorAnd_internal_get_sub_operations(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern string LogFilterOperatorAnd_get_label(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOperatorAnd_set_label(HandleRef a0, string a1);
  [DllImport(L)] public static extern void LogFilterOperatorAnd_internal_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOperatorAnd_size(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOperatorOrUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOperatorOr(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOperatorOr();
  [DllImport(L)] public static extern void LogFilterOperatorOr_internal_set_sub_operations(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOperatorOr_internal_get_sub_operations(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern string LogFilterOperatorOr_get_label(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOperatorOr_set_label(HandleRef a0, string a1);
  [DllImport(L)] public static extern void LogFilterOperatorOr_internal_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOperatorOr_size(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOperatorNotUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOperatorNot(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOperatorNot();
  [DllImport(L)] public static extern void LogFilterOperatorNot_internal_set_sub_operation(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr LogFilterOperatorNot_internal_get_sub_operation(HandleRef a0);
  [DllImport(L)] public static extern void delete_NamedLogFilter(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_NamedLogFilter();
  [DllImport(L)] public static extern string NamedLogFilter_name(HandleRef a0);
  [DllImport(L)] public static extern void NamedLogFilter_set_name(HandleRef a0, string a1);
  [DllImport(L)] public static extern void NamedLogFilter_internal_get_filter(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void NamedLogFilter_internal_set_filter(HandleRef a0, HandleRef a1);
  /// <summary>
  /// Properties are keyed and valued by strings. NamedLogFilters also exposes them by position,
  /// through a count and index-based getters for the name and the value.
  /// </summary>
  [DllImport(L)] public static extern string NamedLogFilter_get_property(HandleRef a0, string a1);
  [DllImport(L)] public static extern void NamedLogFilter_set_property(HandleRef a0, string a1, string a2);
  [DllImport(L)] public static extern void NamedLogFilter_internal_clear(HandleRef a0);
  [DllImport(L)] public static extern void delete_NamedLogFilters(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_NamedLogFilters();
  [DllImport(L)] public static extern void NamedLogFilters_internal_get_filters(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void NamedLogFilters_internal_set_filters(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void NamedLogFilters_internal_clear(HandleRef a0);
  [DllImport(L)] public static extern string NamedLogFilters_get_property(HandleRef a0, string a1);
  [DllImport(L)] public static extern void NamedLogFilters_set_property(HandleRef a0, string a1, string a2);
  [DllImport(L)] public static extern int NamedLogFilters_get_property_count(HandleRef a0);
  [DllImport(L)] public static extern string NamedLogFilters_get_property_name_at(HandleRef a0, int a1);
  [DllImport(L)] public static extern string NamedLogFilters_get_property_value_at(HandleRef a0, int a1);
  [DllImport(L)] public static extern IntPtr LogFilterOnSurroundingContextUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnSurroundingContext(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnSurroundingContext();
  [DllImport(L)] public static extern IntPtr LogFilterOnSurroundingContext_internal_get_sub_operation(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnSurroundingContext_internal_set_sub_operation(HandleRef a0, HandleRef a1);
  /// <summary>
  /// The leading and trailing context amounts are separate plain uint values, each with its own
  /// getter and setter.
  /// </summary>
  [DllImport(L)] public static extern uint LogFilterOnSurroundingContext_get_leading_context(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnSurroundingContext_set_leading_context(HandleRef a0, uint a1);
  [DllImport(L)] public static extern uint LogFilterOnSurroundingContext_get_trailing_context(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnSurroundingContext_set_trailing_context(HandleRef a0, uint a1);
  [DllImport(L)] public static extern IntPtr LogFilterOnTopicLevelUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnTopicLevel(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicLevel__SWIG_0();
  /// <summary>
  /// Three argument forms pick different native constructors: two strings and a byte, one string
  /// and a byte, or a vector handle.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicLevel__SWIG_1(string a0, string a1, byte a2);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicLevel__SWIG_2(string a0, byte a1);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTopicLevel__SWIG_3(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnTopicLevel_get_topic_levels(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnTopicLevel_set_topic_levels(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void LogFilterOnTopicLevel_clear(HandleRef a0);
  [DllImport(L)] public static extern uint LogFilterOnTopicLevel_size(HandleRef a0);
  [DllImport(L)] public static extern int MessageTimestamp_compare(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void delete_LogReaderContext(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogReaderContext();
  /// <summary>
  /// The crypto key calls return bool results marshaled as 4-byte values; the list of key ids comes
  /// back as a raw vector pointer.
  /// </summary>
  [DllImport(L)] public static extern bool LogReaderContext_set_crypto_key(HandleRef a0, HandleRef a1, HandleRef a2);
  [DllImport(L)] public static extern bool LogReaderContext_remove_crypto_key(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr LogReaderContext_get_keyed_crypto_key_ids(HandleRef a0);
  [DllImport(L)] public static extern void delete_LogProperties(HandleRef a0);
  [DllImport(L)] public static extern bool LogProperties_has_property(HandleRef a0, string a1);
  [DllImport(L)] public static extern IntPtr LogProperties_get_property(HandleRef a0, string a1);
  [DllImport(L)] public static extern void LogProperties_set_property(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr LogProperties_properties(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogProperties();
  [DllImport(L)] public static extern IntPtr LogFilterOnTrustLevelUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnTrustLevel(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTrustLevel__SWIG_0();
  /// <summary>
  /// The trust level travels as a byte, so only 0 to 255 can be passed or read back.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTrustLevel__SWIG_1(byte a0);
  [DllImport(L)] public static extern byte LogFilterOnTrustLevel_get_trust_level(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnTrustLevel_set_trust_level(HandleRef a0, byte a1);
  [DllImport(L)] public static extern void delete_Rec(HandleRef a0);
  /// <summary>
  /// A record is built from three ulongs and two strings, and its fields are then read or written
  /// by an int slot index.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_Rec(ulong a0, ulong a1, ulong a2, string a3, string a4);
  [DllImport(L)] public static extern ulong Rec_u(HandleRef a0, int a1);
  [DllImport(L)] public static extern void Rec_set_u(HandleRef a0, int a1, ulong a2);
  [DllImport(L)] public static extern string Rec_s(HandleRef a0, int a1);
  [DllImport(L)] public static extern void Rec_set_s(HandleRef a0, int a1, string a2);
  [DllImport(L)] public static extern ulong AbsoluteTime_as_filetime_value(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogReaderUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogReader(HandleRef a0);
  /// <summary>
  /// The reader constructor takes a handle, and open_log takes a file name plus a second handle.
  /// registered_sources takes no handle at all.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogReader(HandleRef a0);
  [DllImport(L)] public static extern void LogReader_open_log(HandleRef a0, string a1, HandleRef a2);
  [DllImport(L)] public static extern void LogReader_close(HandleRef a0);
  [DllImport(L)] public static extern bool LogReader_is_open(HandleRef a0);
  [DllImport(L)] public static extern string LogReader_filename(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogReader_registered_sources();
  [DllImport(L)] public static extern IntPtr TimeRangeReaderUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_TimeRangeReader(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_TimeRangeReader();
  /// <summary>
  /// Used by TimeRangeReader, which passes 0 for the begin timestamp and 1 for the end as the int
  /// argument.
  /// </summary>
  [DllImport(L)] public static extern void TimeRangeReader_set_source(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr TimeRangeReader_timestamp(HandleRef a0, int a1);
  [DllImport(L)] public static extern void TimeRangeReader_set_timestamp(HandleRef a0, int a1, HandleRef a2);
  /// <summary>
  /// Used by CryptoKeyIdVect_t in place of the generic record helpers.
  /// </summary>
  [DllImport(L)] public static extern IntPtr Vec_get_keyid(HandleRef a0, int a1);
  [DllImport(L)] public static extern void Vec_add_keyid(HandleRef a0, HandleRef a1);
  /// <summary>
  /// Free functions with no object handle; the marshaler copies their string results like every
  /// other string result.
  /// </summary>
  [DllImport(L)] public static extern string trace_path_get();
  [DllImport(L)] public static extern string trace_preferences_default_filters_file_get();
  [DllImport(L)] public static extern string depot_path_from_file_id(string a0);
  [DllImport(L)] public static extern string expand_format_message(string a0, string a1);
  [DllImport(L)] public static extern ulong as_nsec_from_filetime(ulong a0);
  /// <summary>
  /// Filter XML conversion runs in both directions: one call returns a string built from a filter
  /// handle, and the other fills the handle passed as its second argument from a string.
  /// </summary>
  [DllImport(L)] public static extern string internal_get_xml_from_filters(HandleRef a0);
  [DllImport(L)] public static extern void internal_get_filters_from_xml(string a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr MergingLogReaderUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_MergingLogReader(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_MergingLogReader();
  /// <summary>
  /// Sources and time offsets are exchanged as vector handles; get_log_time_offsets returns a raw
  /// pointer that whoever wraps it must give an ownership flag.
  /// </summary>
  [DllImport(L)] public static extern void MergingLogReader_set_sources(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern IntPtr MergingLogReader_get_log_time_offsets(HandleRef a0);
  [DllImport(L)] public static extern void MergingLogReader_set_log_time_offsets(HandleRef a0, HandleRef a1);
  [DllImport(L)] public static extern void MergingLogReader_close(HandleRef a0);
  [DllImport(L)] public static extern IntPtr LogFilterOnTraceLevelUpcast(IntPtr a0);
  [DllImport(L)] public static extern void delete_LogFilterOnTraceLevel(HandleRef a0);
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTraceLevel__SWIG_0();
  /// <summary>
  /// The trace level passes as a byte, so 0 to 255 is the full range a caller can set or read back.
  /// </summary>
  [DllImport(L)] public static extern IntPtr new_LogFilterOnTraceLevel__SWIG_1(byte a0);
  [DllImport(L)] public static extern byte LogFilterOnTraceLevel_get_trace_level(HandleRef a0);
  [DllImport(L)] public static extern void LogFilterOnTraceLevel_set_trace_level(HandleRef a0, byte a1);
}
