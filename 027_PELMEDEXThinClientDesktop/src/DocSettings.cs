/*
 * Holds the client's login and connection settings as a case-insensitive map of string keys to
 * string values, loaded from and saved to a text file of key=value lines. Typed properties wrap
 * the GetValue and SetValue overloads, which convert values and fall back to a default when a key
 * is absent or unparsable. ReadFile clears the map before decoding, so anything set earlier is
 * lost. WriteFile writes each non-empty entry but skips the password unless SavePassword is true.
 * The password is kept as user-scope DPAPI ciphertext, with an in-memory plain-text fallback used
 * only when encryption throws.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Specialized;
using System.Text;

using PELMEDEX.IceLib.Connection;

using PELMEDEX.ThinClient.Services;

using PELMEDEX.Windows.Forms;
using System.Globalization;
using System.Threading;

namespace PELMEDEX.ThinClient.Desktop
{
	public class DocSettings
	{
		/// <summary>
		/// The true argument makes keys case-insensitive, so "host" and "Host" lines in a file
		/// share one entry and the later line wins.
		/// </summary>
		private HybridDictionary _mapValues = new HybridDictionary(true);

		public DocSettings() { }

		public DocSettings(string fileName)
		{
			// Quiet mode: a missing or unreadable file shows no message and leaves the map empty,
			// so every property returns its default.
			ReadFile(fileName, true);
		}

		public static string DefaultFile
		{
			get
			{
				return Path.Combine(LocalSettings.LocalStoragePath, @"Profiles\Default.i3client");
			}
		}


		/// <summary>
		/// GetUnknownSettings compares map keys against these strings, so each must match the key
		/// the corresponding property passes to GetValue and SetValue, ignoring case.
		/// </summary>
		public static readonly string[] KnownSettings = new string[]{
																 "WindowsLoginAuthencication",
																 "Username",
																 "Password",
																 "SavePassword",
																 "Workstation",
																 "PhoneNumber",
																 "Persistent",
																 "SIPSoftphone",
																 "RemoteStation",
																 "Host",
																 "Port",
																 "Language",
																 "ShowSplashScreen",
																 "ConfirmMultipleInstances",
																 "ActivateExistingInstance",
																 "SettingsVersion"
															 };






		/// <summary>
		/// Collects every map key that matches no KnownSettings entry, ignoring case; a file line
		/// "Theme=Dark" yields {"Theme"}, in dictionary enumeration order.
		/// </summary>
		public string[] GetUnknownSettings()
		{
			ArrayList alSettings = new ArrayList();
			bool bIsKnown;
			foreach (DictionaryEntry deEntry in _mapValues)
			{
				bIsKnown = false;
				foreach (string strKnown in DocSettings.KnownSettings)
				{
					if (String.Compare(strKnown, deEntry.Key.ToString(), true) == 0)
					{
						bIsKnown = true;
						break;
					}
				}
				if (!bIsKnown)
				{
					alSettings.Add(deEntry.Key);
				}
			}
			return (string[])alSettings.ToArray(typeof(string));
		}

		public bool WindowsLoginAuthentication
		{
			// The key string must stay as written: files already saved use it, and another
			// spelling would be read back as an unknown setting.
			get { return GetValue("WindowsLoginAuthencication", true); }
			set { SetValue("WindowsLoginAuthencication", value); }
		}

		public string Username
		{
			get { return GetValue("Username", System.Windows.Forms.SystemInformation.UserName); }
			set { SetValue("Username", value); }
		}
		/// <summary>
		/// Non-null only after the setter's encryption threw; while set, the getter returns it
		/// instead of decrypting. A later successful encryption clears it.
		/// </summary>
		private string _strPasswordPlainText = null;

		public string Password
		{
			get
			{
				//We couldnt encrypt the password... return it decrypted....? yes its a bit weird
				if (_strPasswordPlainText != null)
				{
					return _strPasswordPlainText;
				}
				else
				{
					//Protect the Password from other users... Uses Windows 2000/XP User-specific key  This is "CryptProtectData"
					global::Interop.Dpapi.DataProtector dpProtector = new global::Interop.Dpapi.DataProtector(global::Interop.Dpapi.Store.USE_USER_STORE);
					// The stored value is DPAPI ciphertext for the current Windows user. If
					// decryption throws, for example on a file written by another user, the error
					// is traced and an empty string is returned.
					string strEncryptedPassword = GetValue("Password");
					if ((strEncryptedPassword != null) && (strEncryptedPassword.Length > 0))
					{
						try
						{
							return dpProtector.Decrypt(strEncryptedPassword);
						}
                        catch (Exception ex)
                        {
                            TraceTopics.Desktop.exception(ex, "DocSettings Excception when decrypting password");
                        }
					}
				}
				return string.Empty;
			}
			set
			{
				try
				{
					if ((value == null) || (value.Length == 0))
					{
						// An empty value is stored rather than removed, and WriteFile omits empty
						// values, so the key disappears from the saved file.
						SetValue("Password", string.Empty);
					}
					else
					{
						//Protect the Password from other users... Uses Windows 2000/XP User-specific key  This is "CryptProtectData"
						global::Interop.Dpapi.DataProtector dpProtector = new global::Interop.Dpapi.DataProtector(global::Interop.Dpapi.Store.USE_USER_STORE);
						string strEncryptedPassword = dpProtector.Encrypt(value);
						SetValue("Password", strEncryptedPassword);
						_strPasswordPlainText = null;
					}
				}
				catch (Exception ex)
				{
					// The map keeps its previous Password entry; the new password exists only in
					// this object's memory and is never written to disk.
					_strPasswordPlainText = value;
					TraceTopics.Desktop.exception(ex, "DocSettings Excception when encrypting password");

				}
			}
		}

		public bool SavePassword
		{
			get { return GetValue("SavePassword", false); }
			set { SetValue("SavePassword", value); }
		}

		public string Workstation
		{
			get
			{
				string str = GetValue("Workstation", string.Empty);
				// Falls back to "localhost" only when both Workstation and PhoneNumber are empty;
				// with a phone number set, an empty workstation stays empty.
				if ((str.Length == 0) && (PhoneNumber.Length == 0))
				{
					str = @"localhost";
				}
				return str;
			}
			set { SetValue("Workstation", value); }
		}

		public string PhoneNumber
		{
			get { return GetValue("PhoneNumber", string.Empty); }
			set { SetValue("PhoneNumber", value); }
		}

		public bool Persistent
		{
			get { return GetValue("Persistent", false); }
			set { SetValue("Persistent", value); }
		}

		public bool SIPSoftphone
		{
			get { return GetValue("SIPSoftphone", false); }
			set 
			{
				SetValue("SIPSoftphone", value); 
				// Raised after every assignment, even when the value does not change.
				OnSIPSoftphoneChanged();
			}
		}

		public event EventHandler SIPSoftphoneChanged;

		protected virtual void OnSIPSoftphoneChanged()
		{
			// Copying the delegate first means a handler removed on another thread between the
			// check and the call cannot leave a null to invoke.
			EventHandler handler = SIPSoftphoneChanged;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public bool RemoteStation
		{
			get { return GetValue("RemoteStation", false); }
			set { SetValue("RemoteStation", value); }
		}

		public string Host
		{
			get { return GetValue("Host", HostEndpoint.DefaultHost); }
			set { SetValue("Host", value); }
		}

		public int Port
		{
			// 3952 is returned both when the key is missing and when its text fails int.Parse.
			get { return GetValue("Port", 3952); }
			set { SetValue("Port", value); }
		}

		public string Language
		{
			get { return GetValue("Language", string.Empty); }
			set { SetValue("Language", value); }
		}

		public bool ShowSplashScreen
		{
			get { return GetValue("ShowSplashScreen", true); }
			set { SetValue("ShowSplashScreen", value); }
		}

		public bool ConfirmMultipleInstances
		{
			get { return GetValue("ConfirmMultipleInstances", true); }
			set { SetValue("ConfirmMultipleInstances", value); }
		}

		public bool ActivateExistingInstance
		{
			get { return GetValue("ActivateExistingInstance", false); }
			set { SetValue("ActivateExistingInstance", value); }
		}

		public Version SettingsVersion
		{
			get
			{
				Version toReturn = new Version(0, 0, 0, 0);
				string versionString = GetValue("SettingsVersion");
				if (!string.IsNullOrEmpty(versionString))
				{
					try
					{
						toReturn = new Version(versionString);
					}
                    catch (Exception)
                    {
                        TraceTopics.Desktop.warning("Invalid version string received from DocSettings SettingsVersion string: {}", versionString);
                    }
				}
				return toReturn;
			}
			set
			{
				Version defaultVersion = new Version(0, 0, 0, 0);
				if (value != null && value > defaultVersion)
				{
					SetValue("SettingsVersion", value.ToString(2));
				}
				else
				{
					// An empty string is dropped by WriteFile, so a reset version is absent from
					// the saved file.
					SetValue("SettingsVersion", string.Empty);
				}
			}
		}

		private CultureInfo _uiCulture;
		/// <summary>
		/// Gets the culture corresponding to the LCID for Language. Localization of our applications should be done using this.
		/// </summary>
		public CultureInfo UICulture
		{
			get
			{
				if (Language.Length == 0)
				{
					CultureInfo osCulture = Thread.CurrentThread.CurrentCulture;
					_uiCulture = Globalization.CultureUtilities.GetLanguagePackCultureInfo(osCulture.Name);
				}
				// Language is read on every access, so a changed setting replaces the cached
				// culture; an empty Language follows the operating system culture.
				else if (_uiCulture == null || !String.Equals(Language, _uiCulture.Name, StringComparison.OrdinalIgnoreCase))
				{
					// new CultureInfo throws for an unrecognised name, so a bad Language value
					// surfaces as an exception from this getter.
					_uiCulture = new CultureInfo(Language);
				}
				return _uiCulture;
			}
		}

		/// <summary>
		/// Gets the current thread's culture.  Culture specific formatting should be obtain via this property.
		/// </summary>
		public CultureInfo Culture { get { return Thread.CurrentThread.CurrentCulture; } }

		public string GetValue(string strKey)
		{
			// Returns null for an absent key, as the as-cast does for a missing entry.
			return _mapValues[strKey] as string;
		}

		public string GetValue(string strKey, string strDefault)
		{
			// A key that is present but empty returns the empty string, not strDefault.
			if (_mapValues.Contains(strKey)) return GetValue(strKey);
			return strDefault;
		}

		public bool GetValue(string strKey, bool bDefault)
		{
			if (_mapValues.Contains(strKey))
			{
				string strTolower = _mapValues[strKey] as string;
				// The comparison is case-sensitive against "True": a file line "SavePassword=true"
				// reads as false. Values written through SetValue(object) use bool.ToString and
				// round-trip.
				return (string.Compare(strTolower, Boolean.TrueString) == 0);
			}
			else
			{
				return bDefault;
			}
		}

		public int GetValue(string strKey, int iDefault)
		{
			try
			{
				if (_mapValues.Contains(strKey))
				{
					// A value such as "abc" or a null entry throws inside this try; the error is
					// traced and iDefault is returned.
					return int.Parse((string)_mapValues[strKey]);
				}
				else
				{
					return iDefault;
				}
			}
            catch (Exception ex)
            {
                TraceTopics.Desktop.exception(ex, "DocSettings.GetValueAsInt key:{} value:{}", strKey, _mapValues[strKey]);
            }
			return iDefault;
		}

		public HybridDictionary GetDictionary()
		{
		    HybridDictionary result;

			using (TraceTopics.Desktop.scope("DocSettings.GetDictionary"))
			{
				// The live map is returned, not a copy, so callers' changes alter these settings
				// and what WriteFile saves.
				result = _mapValues;
			}

		    return result;
		}

		public void SetValue(string strKey, string strValue)
		{
			_mapValues[strKey] = strValue;
			TraceTopics.Desktop.note("DocSettings.SetValue key:{} value:{}", strKey, strValue);
		}

		public void SetValue(string strKey, object Value)
		{
			// Booleans become "True" or "False" here, which is the form the bool GetValue overload
			// expects.
			SetValue(strKey, Value.ToString());
		}

		public bool ReadFile(string strFile, bool bQuiet)
		{
			bool bReturn;
			using (ScopeTrace scope = TraceTopics.Desktop.scope("DocSettings.ReadFile file: {}", strFile))
			{

				// Clearing first means a missing or failed file leaves an empty map, not the
				// previous contents.
				_mapValues.Clear();
				if (!File.Exists(strFile))
				{
					TraceTopics.Desktop.warning("DocSettings.ReadFile file does not exist file:{}", strFile); 
					if (!bQuiet)
					{
						string strMsg = string.Format(Localization.LoadString("FILE_NOT_FOUND_ERROR"), strFile);
						LocalizedMessageBox.Show(strMsg, Localization.LoadString("APTITLE"));
					}

					bReturn = false;
				}
				else
				{
					try
					{
						using (StreamReader sr = File.OpenText(strFile))
						{
							string strLine;
							while ((strLine = sr.ReadLine()) != null)
							{
								DecodeLine(strLine);
							}
						}

						bReturn = true;
					}
					catch (Exception ex)
					{
						TraceTopics.Desktop.exception(ex, "DocSettings.ReadFile file:{}", strFile);
						if (!bQuiet)
						{
							string strMsg = string.Format(Localization.LoadString("FILE_READ_ERROR"), strFile, ex.Message);
							LocalizedMessageBox.Show(strMsg, Localization.LoadString("APTITLE"));
						}
						bReturn = false;
					}
				}
			}
			return bReturn;
		}

		private void DecodeLine(string strLine)
		{
			// Only the first '=' separates key from value: "Password=ab==" splits into four parts,
			// and rejoining parts 1..3 restores "ab==". Environment variables such as
			// %USERPROFILE% in the value are expanded. Keys are not trimmed, so "Host = x" stores
			// key "Host ".
			string[] strParts = strLine.Split('=');
			if (strParts.Length >= 2)
			{
				string strValue = string.Join("=", strParts, 1, strParts.Length - 1);
				SetValue(strParts[0], Environment.ExpandEnvironmentVariables(strValue));
			}
			else
			{
				// Lines without '=', blank lines included, are traced and skipped.
				TraceTopics.Desktop.warning("DocSettings.DecodeLine invalid line:{}", strLine);
			}
		}

		public bool WriteFile(string strFile, bool bQuiet)
		{
			bool bReturn;

			using (ScopeTrace scope = TraceTopics.Desktop.scope("DocSettings.WriteFile file: {}", strFile))
			{
				try
				{
					StringBuilder sb = new StringBuilder();
					foreach (DictionaryEntry de in _mapValues)
					{
						// Dont Save Password Unless user wants to
						if ((string.Compare((string)de.Key, "password", true) != 0) || SavePassword)
						{
							// Empty values are skipped, so a cleared setting reads back as its
							// property default.
							if ((de.Value != null) && (de.Value.ToString().Length > 0))
							{
								sb.Append(de.Key + "=" + de.Value.ToString());
								sb.Append(Environment.NewLine);
							}
						}
					}

					// The text is fully built before the file is opened, so a failure while
					// building leaves any existing file untouched; CreateText then overwrites it.
					using (StreamWriter sw = File.CreateText(strFile))
					{
						sw.Write(sb.ToString());
					}

					bReturn = true;
				}
				catch (Exception ex)
				{
					TraceTopics.Desktop.exception(ex, "DocSettings.WriteFile file:{}", strFile);
					if (!bQuiet)
					{
						string strMsg = string.Format(Localization.LoadString("FILE_SAVE_ERROR"), strFile, ex.Message);
						LocalizedMessageBox.Show(strMsg, Localization.LoadString("APTITLE"));
					}
					bReturn = false;
				}
			}
			return bReturn;
		}
	}
}
