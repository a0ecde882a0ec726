// Stand-in for the vendor's SIP soft-phone engine interop (PELMEDEX.Interop.SoftphoneEngine): its data types and callbacks.
using System;
using System.Collections.ObjectModel;

namespace PELMEDEX.Interop.SoftphoneEngine
{
    /// <summary>A named engine property with its values.</summary>
    public class SpeProperty
    {
        public string Name;
        public ReadOnlyCollection<string> Values = Array.AsReadOnly(new string[0]);
        public SpeProperty() { }
        public SpeProperty(string name, params string[] values) { Name = name; Values = Array.AsReadOnly(values); }
    }

    /// <summary>An engine error: null when a call succeeded.</summary>
    public class SpeErrorInfo
    {
        public string ErrorCode, ErrorMessage, ErrorXml;
        public SpeErrorInfo(string code, string message)
        {
            ErrorCode = code; ErrorMessage = message;
            ErrorXml = "<error code=\"" + code + "\">" + System.Security.SecurityElement.Escape(message) + "</error>";
        }
    }

    public delegate void NotifyDelegate(IntPtr userData, IntPtr handle, string evt, ReadOnlyCollection<SpeProperty> properties);
    public delegate void ErrorDelegate(IntPtr userData, IntPtr handle, SpeErrorInfo errorInfo);
    public delegate void LibraryNotifyDelegate(IntPtr userData, string evt, ReadOnlyCollection<SpeProperty> properties);
    public delegate void LibraryErrorDelegate(IntPtr userData, SpeErrorInfo errorInfo);

    /// <summary>Callbacks for a station, line or call.</summary>
    public class SpeCallbacks
    {
        public NotifyDelegate Notify;
        public ErrorDelegate Error;
    }

    /// <summary>Callbacks for the library itself.</summary>
    public class SpeLibraryCallbacks
    {
        public LibraryNotifyDelegate LibraryNotify;
        public LibraryErrorDelegate LibraryError;
    }

    [Flags]
    public enum SpeDeviceMask { InputDevice = 1, OutputDevice = 2 }
}
