/*
 * Holds an audio device's friendly name and GUID, and converts between that pair and the single
 * "Name{guid}" string. GetDevicesFromStrings parses strings, ToString writes back the same form,
 * and equality and hashing ignore case. The constructors turn null parts into empty strings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PELMEDEX.SIPSoftStation.Internal
{
    /// <summary>An audio device as the engine names it: "Friendly Name{guid}"; the GUID part may be missing.</summary>
    public class AudioDeviceSettings
    {
        public string DeviceFriendlyName { get; set; }
        public string DeviceGuid { get; set; }

        public AudioDeviceSettings() : this(string.Empty, string.Empty) { }
        public AudioDeviceSettings(string friendlyName, string guid) { DeviceFriendlyName = friendlyName ?? string.Empty; DeviceGuid = guid ?? string.Empty; }

        /// <summary>Parses device strings; empty strings give no device.</summary>
        public static ReadOnlyCollection<AudioDeviceSettings> GetDevicesFromStrings(string[] devices)
        {
            List<AudioDeviceSettings> list = new List<AudioDeviceSettings>();
            foreach (string s in devices)
            {
                // Null, empty and whitespace-only strings are skipped; a null array throws
                // NullReferenceException from the foreach.
                if (string.IsNullOrEmpty(s) || s.Trim().Length == 0) continue;
                int b = s.LastIndexOf('{');
                // A GUID is taken only when '{' follows at least one character and the untrimmed
                // string ends with '}'. For "Mic (USB){ab12}", b is 9, the name is "Mic (USB)",
                // and Substring(10, 4) gives "ab12". Otherwise, as with "{ab12}", "Mic" or a space
                // after '}', the whole trimmed string is the name and the GUID is empty.
                list.Add(b > 0 && s.EndsWith("}") ? new AudioDeviceSettings(s.Substring(0, b).Trim(), s.Substring(b + 1, s.Length - b - 2)) : new AudioDeviceSettings(s.Trim(), string.Empty));
            }
            return list.AsReadOnly();
        }

        /// <summary>Devices are the same when names and GUIDs match, without regard to case.</summary>
        public override bool Equals(object obj)
        {
            AudioDeviceSettings d = obj as AudioDeviceSettings;
            return d != null && string.Equals(d.DeviceFriendlyName, DeviceFriendlyName, StringComparison.OrdinalIgnoreCase)
                && string.Equals(d.DeviceGuid, DeviceGuid, StringComparison.OrdinalIgnoreCase);
        }
        public override int GetHashCode() { return DeviceFriendlyName.ToUpperInvariant().GetHashCode() ^ DeviceGuid.ToUpperInvariant().GetHashCode(); }
        /// <summary>
        /// Two nulls are equal, and a null left side never calls Equals.
        /// </summary>
        public static bool operator ==(AudioDeviceSettings a, AudioDeviceSettings b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(AudioDeviceSettings a, AudioDeviceSettings b) { return !(a == b); }
        public override string ToString() { return DeviceGuid.Length > 0 ? DeviceFriendlyName + "{" + DeviceGuid + "}" : DeviceFriendlyName; }
    }
}
