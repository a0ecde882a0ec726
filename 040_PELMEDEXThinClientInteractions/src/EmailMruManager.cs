/*
 * Keeps a per-user list of recently used email display names and addresses in isolated storage,
 * grouped under the lowercased first letter of the display name. A single instance, created by the
 * static initializer, sets up the shared MruManager and loads it from storage. The static methods
 * then add, look up and remove groups on that shared object. AddMru writes the whole list back
 * after each call, GetAddresses and RemoveMru reload it first, and Save writes it on demand.
 * Storage errors are traced rather than thrown, except that Save lets non-storage exceptions
 * through.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;
using System.IO.IsolatedStorage;

using PELMEDEX.Collections;
using PELMEDEX.IO;
using PELMEDEX.IceLib.Interactions;
namespace PELMEDEX.ThinClient.Interactions
{
    public class EmailMruManager
    {
        public static readonly string ProviderId = "IC_EMAIL_FORM"
;
        private static readonly String _MruFileName = String.Format("{0}.mru", ProviderId);
        private static MruManager<String, List<EmailAddressMru>> _MruManager;

        /// <summary>
        /// Static fields initialize in declaration order. _MruManager has no initializer, so the
        /// value this constructor assigns is not overwritten afterwards, and any static method that
        /// touches _MruManager triggers this initialization first.
        /// </summary>
        private static readonly EmailMruManager _Instance = new EmailMruManager();
        public static EmailMruManager Instance { get { return _Instance; } }

        private EmailMruManager()
        {
            _MruManager = new MruManager<String, List<EmailAddressMru>>(ProviderId, 500);
            try
            {  
                // OpenOrCreate gives an empty file on first run. If storage access is denied, the
                // manager stays in memory without loaded entries.
                _MruManager.Load(IsolatedStorageUtilities.GetIsolatedStorageFileStream(_MruFileName, FileMode.OpenOrCreate));
            }
            catch (IsolatedStorageException err)
            {
                TraceTopics.Interactions.exception(err, "There is a rare occurence where access to the Isolated Storage on the machine is denied by the OS.");
            }

        }

        public static void AddMru(EmailAddress emailAddress)
        {
            try
            {
                
                // A null address, a null display name, or a display name that is blank after
                // trimming is ignored without any message.
                if (emailAddress == null
                    || emailAddress.DisplayName == null
                   )
                    return;
                String displayName = emailAddress.DisplayName.Trim();
                if (displayName.Length == 0)
                    return;

                if (_MruManager == null)
                    return;

                // The key is only the first character of the trimmed name, lowercased with the UI
                // culture. For example, " Alice Smith" trims to "Alice Smith" and is filed under
                // "a", together with every other name that starts with A.
                String key = displayName.ToLower(CultureInfo.CurrentUICulture)[0].ToString();

                if (_MruManager.MostRecentlyUsedList.Contains(key))
                {
                    List<EmailAddressMru> altTypes;
                    if(_MruManager.MostRecentlyUsedList.TryGetValue(key, out altTypes))
                    {
                        // An entry counts as a duplicate only when both the display name and the
                        // address match, ignoring case. The untrimmed display name is both
                        // compared and stored, so " Bob" and "Bob" become separate entries under
                        // the same key.
                        var emailResults = altTypes.Find(temp => String.Equals(temp.DisplayName, emailAddress.DisplayName, StringComparison.CurrentCultureIgnoreCase) && String.Equals(temp.EmailAddress, emailAddress.Address, StringComparison.CurrentCultureIgnoreCase));
                        if(emailResults == null)
                        {
                            // Key exists so add this alterate
                            altTypes.Add(new EmailAddressMru(emailAddress.DisplayName, emailAddress.Address));
                        }
                    }
                    else
                    {
                        // Key exists so add this alterate
                        altTypes = new List<EmailAddressMru>();
                        altTypes.Add(new EmailAddressMru(emailAddress.DisplayName, emailAddress.Address));
                    }
                }
                else
                {
                    List<EmailAddressMru> emailMruInfo = new List<EmailAddressMru>();
                    emailMruInfo.Add(new EmailAddressMru(emailAddress.DisplayName, emailAddress.Address));

                    _MruManager.MostRecentlyUsedList.Add(key, emailMruInfo);
                }

                // FileMode.Create truncates the file, so the full list is rewritten on every call,
                // including when the address was already present.
                _MruManager.Save(IsolatedStorageUtilities.GetIsolatedStorageFileStream(_MruFileName, FileMode.Create));

            }
            catch (IsolatedStorageException err)
            {
                TraceTopics.Interactions.exception(err, "There is a rare occurence where access to the Isolated Storage on the machine is denied by the OS.");
            }
            catch (Exception err)
            {
                TraceTopics.Interactions.exception(err);
            }

        }
        /// <summary>
        /// Returns the stored entries filed under key, or null for an empty key, an unknown key or
        /// any error. The list is reloaded from storage first, and the key is lowercased with the
        /// same culture AddMru uses, so "A" finds the entries filed under "a". Keys written by
        /// AddMru are one character long.
        /// </summary>
        public static List<EmailAddressMru> GetAddresses(string key)
        {
            try
            {
                if(string.IsNullOrEmpty(key))
                    return null;
                _MruManager.Load(IsolatedStorageUtilities.GetIsolatedStorageFileStream(_MruFileName, FileMode.OpenOrCreate));
                List<EmailAddressMru> altTypes = null;
                String lowerCaseKey = key.ToLower(CultureInfo.CurrentUICulture);

                if (_MruManager.MostRecentlyUsedList.TryGetValue(lowerCaseKey, out altTypes))
                {
                    return altTypes;
                }
                return null;
            }
            catch (IsolatedStorageException err)
            {
                TraceTopics.Interactions.exception(err, "There is a rare occurence where access to the Isolated Storage on the machine is denied by the OS.");
                return null;
            }
            catch (Exception err)
            {
                TraceTopics.Interactions.exception(err);
                return null;
            }
        }
        /// <summary>
        /// Reloads, then removes the group for key exactly as given, without the lowercasing that
        /// GetAddresses applies. Nothing is written here, so the removal reaches storage only when
        /// Save or AddMru next writes the list.
        /// </summary>
        public static void RemoveMru(string key)
        {
            try
            {
                if (string.IsNullOrEmpty(key))
                    return;
                _MruManager.Load(IsolatedStorageUtilities.GetIsolatedStorageFileStream(_MruFileName, FileMode.OpenOrCreate));
                _MruManager.MostRecentlyUsedList.Remove(key);
            }
            catch (IsolatedStorageException err)
            {
                TraceTopics.Interactions.exception(err, "There is a rare occurence where access to the Isolated Storage on the machine is denied by the OS.");
            }
            catch (Exception err)
            {
                TraceTopics.Interactions.exception(err);
            }
        }
        /// <summary>
        /// Rewrites storage from the in-memory list. Only isolated storage errors are caught, so
        /// any other exception reaches the caller.
        /// </summary>
        public static void Save()
        {
            try
            {
                _MruManager.Save(IsolatedStorageUtilities.GetIsolatedStorageFileStream(_MruFileName, FileMode.Create));
            }
            catch (IsolatedStorageException err)
            {
                TraceTopics.Interactions.exception(err, "There is a rare occurence where access to the Isolated Storage on the machine is denied by the OS.");
            }
        }
    }

    /// <summary>
    /// One stored pair of display name and address. AddMru treats two pairs as the same when both
    /// fields match, ignoring case.
    /// </summary>
    public class EmailAddressMru
    {
        String _displayName;
        String _emailAddress;
        public String DisplayName { get { return _displayName; } set { _displayName = value; } }
        public String EmailAddress { get { return _emailAddress; } set { _emailAddress = value; } }
        public EmailAddressMru()
        {
         // Serialization only
        }
        public EmailAddressMru(String displayName, String emailAddress)
        {
            _displayName = displayName;
            _emailAddress = emailAddress;

        }
    }
}
