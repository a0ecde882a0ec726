using System;

/// <summary>
/// Module functions of the reader: where trace logs live, and message text helpers.
/// </summary>
public class i3trace_dotnet_reader_interop {
  /// <summary>
  /// The trace log folder: PELMEDEX_TRACE_DIR, else ~/.pelmedex/logs.
  /// </summary>
  public static string trace_path {
    get { return i3trace_dotnet_reader_interopPINVOKE.trace_path_get(); }
  }

  /// <summary>
  /// File of the filters the viewer loads at start.
  /// </summary>
  public static string trace_preferences_default_filters_file {
    get { return i3trace_dotnet_reader_interopPINVOKE.trace_preferences_default_filters_file_get(); }
  }

  /// <summary>
  /// The depot path of a source file named in a message. Without a depot it is the file name as logged.
  /// </summary>
  public static string depot_path_from_file_id(string fileId) {
    return i3trace_dotnet_reader_interopPINVOKE.depot_path_from_file_id(fileId);
  }

  /// <summary>
  /// Replaces each {} of the format with the next value of data and each {n} with value n (values separated by '\0'); values with no place follow the text.
  /// </summary>
  public static string expand_format_message(string formatMsg, string dataMsg) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.expand_format_message(formatMsg, dataMsg);
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Nanoseconds since 1970 of a Windows FILETIME.
  /// </summary>
  public static ulong as_nsec_from_filetime(ulong filetime) {
    return i3trace_dotnet_reader_interopPINVOKE.as_nsec_from_filetime(filetime);
  }

  internal static string internal_get_xml_from_filters(NamedLogFilters filters) {
    string ret = i3trace_dotnet_reader_interopPINVOKE.internal_get_xml_from_filters(NamedLogFilters.getCPtr(filters));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  internal static void internal_get_filters_from_xml(string xml, NamedLogFilters filters) {
    i3trace_dotnet_reader_interopPINVOKE.internal_get_filters_from_xml(xml, NamedLogFilters.getCPtr(filters));
    if (i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Pending) throw i3trace_dotnet_reader_interopPINVOKE.SWIGPendingException.Retrieve();
  }
}
