/*
 * Stores per-user settings as registry values under a key built from RootKey and the current
 * subkey, and finds a matching folder under local application data. A key containing backslashes
 * is split at its last backslash into a subkey path and a value name. The typed getters read the
 * raw value and return the caller's default when it is missing or won't parse; the setters create
 * subkeys as needed. Changing LocalStorageSubkey redirects all later reads, writes, paths and
 * removals.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;

namespace PELMEDEX.ThinFax.Desktop
{
	/// <summary>
	/// Per-user, per-machine settings under HKCU\Software\Example Vendor\InteractionFax\1.0\&lt;LocalStorageSubkey&gt;, and the
	/// user's local storage folder. A key "A\B" is value B of subkey A.
	/// </summary>
	public static class LocalSettings
	{
		public const string RootKey = @"Software\Example Vendor\InteractionFax\1.0";
		private static string _subkey = "Default";

		public static string LocalStorageSubkey
		{
			get { return _subkey; }
			set { _subkey = value; }
		}

		/// <summary>
		/// Rebuilt on every access, so a new LocalStorageSubkey takes effect immediately.
		/// </summary>
		private static string StorageKey { get { return RootKey + "\\" + _subkey; } }

		/// <summary>The user's folder for the program's files.</summary>
		public static string LocalStoragePath
		{
			get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Example Vendor\InteractionFax"), _subkey); }
		}

		private static object Read(string key)
		{
			// For "Main\Position", i is 4, so subkey Main is opened and value Position is read.
			// With no backslash, i is -1, StorageKey itself is opened, and Substring(0) yields the
			// whole key as the value name.
			int i = key.LastIndexOf('\\');
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(i < 0 ? StorageKey : StorageKey + "\\" + key.Substring(0, i)))
				return k == null ? null : k.GetValue(key.Substring(i + 1));
		}

		private static void Write(string key, object value, RegistryValueKind kind)
		{
			int i = key.LastIndexOf('\\');
			// CreateSubKey opens or creates the whole path, so a write never finds the subkey
			// missing.
			using (RegistryKey k = Registry.CurrentUser.CreateSubKey(i < 0 ? StorageKey : StorageKey + "\\" + key.Substring(0, i)))
				k.SetValue(key.Substring(i + 1), value, kind);
		}

		public static string GetValue(string key, string defaultValue) { object v = Read(key); return v == null ? defaultValue : v.ToString(); }
		/// <summary>
		/// A DWord value comes back as a boxed int, so ToString followed by TryParse yields it
		/// again; text values parse the same way.
		/// </summary>
		public static int GetValue(string key, int defaultValue) { object v = Read(key); int r; return v != null && int.TryParse(v.ToString(), out r) ? r : defaultValue; }
		public static bool GetValue(string key, bool defaultValue) { object v = Read(key); bool r; return v != null && bool.TryParse(v.ToString(), out r) ? r : defaultValue; }
		public static string[] GetValues(string key, string[] defaultValues) { string[] v = Read(key) as string[]; return v ?? defaultValues; }

		public static void SetValue(string key, string value) { Write(key, value ?? string.Empty, RegistryValueKind.String); }
		public static void SetValue(string key, int value) { Write(key, value, RegistryValueKind.DWord); }
		/// <summary>
		/// Booleans are stored as the text "True" or "False", which bool.TryParse reads back.
		/// </summary>
		public static void SetValue(string key, bool value) { Write(key, value.ToString(), RegistryValueKind.String); }
		public static void SetValues(string key, string[] values) { Write(key, values, RegistryValueKind.MultiString); }

		public static void SaveFormPosition(Form form, string name)
		{
			// When the form is minimized or maximized, RestoreBounds supplies its normal-state
			// rectangle, so that size is what gets saved.
			Rectangle r = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
			SetValue(name + @"\Position", string.Format("{0},{1},{2},{3}", r.X, r.Y, r.Width, r.Height));
		}

		/// <summary>Puts the form where it was saved, if that place is on a screen.</summary>
		public static void LoadFormPosition(Form form, string name)
		{
			// A missing value gives an empty string, which splits into one element and fails the
			// length check.
			string[] p = GetValue(name + @"\Position", string.Empty).Split(',');
			int x, y, w, h;
			if (p.Length != 4 || !int.TryParse(p[0], out x) || !int.TryParse(p[1], out y) || !int.TryParse(p[2], out w) || !int.TryParse(p[3], out h)) return;
			Rectangle r = new Rectangle(x, y, w, h);
			if (Array.Exists(Screen.AllScreens, s => s.WorkingArea.IntersectsWith(r))) form.Bounds = r;
		}

		/// <summary>Deletes the user's local storage folder.</summary>
		public static void RemoveLocalStoragePath()
		{
			if (Directory.Exists(LocalStoragePath)) Directory.Delete(LocalStoragePath, true);
		}

		/// <summary>Deletes the user's settings key.</summary>
		public static void RemoveLocalStorageSubkey()
		{
			// Checking first avoids DeleteSubKeyTree failing on an absent key; the using closes
			// the handle before the deletion.
			using (RegistryKey k = Registry.CurrentUser.OpenSubKey(StorageKey))
				if (k == null) return;
			Registry.CurrentUser.DeleteSubKeyTree(StorageKey);
		}
	}
}
