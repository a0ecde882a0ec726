/*
 * Loads and persists the ContactPop plugin's options through LocalSettings: journal-entry switches
 * and modes for inbound and outbound calls, the XML list of contact folders to search, and the ten
 * digit character mappings. The constructor first fills m_mappings with ten blank entries and then
 * reads every stored value, so the cached fields are valid as soon as an instance exists. Property
 * setters write to LocalSettings straight away. The boolean and folder setters then re-read the
 * stored value into the cache, while the mode setters cache the value they were given. Assigning
 * MappingArray stores all ten mappings and rebuilds the array from storage.
 */
using System;

using Outlook9;

using PELMEDEX.Integrations.MSOutlook.Interfaces;
using PELMEDEX.ThinClient.Desktop ;

namespace PELMEDEX.Integrations.MSOutlook.PlugIn.ContactPop
{
	/// <summary>
	/// This class encapsulates the logic and code required to read and save the information
	/// required by the plugin to carry out its duties.
	/// </summary>
	public class ConfigSettings
	{
		#region Local variables and enumerations

		/// <summary>
		/// Indicates the various journal entry mode types (per inbound/outbound call).
		/// </summary>
		public enum CreateMode
		{
			/// <summary>
			/// Indicates that journal contacts should always be created, even for numbers that do not
			/// correspond to a known contact
			/// </summary>
			AlwaysCreate = 1,

			/// <summary>
			/// Indicates that journal contacts should only be created for calls that match a number from
			/// an existing contact.
			/// </summary>
			CreateForRecognized = 2
		}

		/// <summary>
		/// Local variable for holding the 'journal outbound calls' property.
		/// </summary>
		private bool m_bCreateJournalEntryForConnectedOutbound;

		/// <summary>
		/// Local variable for holding the 'journal inbound calls' property.
		/// </summary>
		private bool m_bCreateJournalEntryForConnectedInbound;

		/// <summary>
		/// Key str if journaling is set for outbound calls.
		/// </summary>
		private const string JOURNAL_OUTBOUND_SETTING_STR = "Outlook_ContactPop_CreateJournalForOutbound";

		/// <summary>
		/// Key str of journaling mode for outbound calls.
		/// </summary>
		private const string JOURNAL_OUTBOUND_MODE_STR = "Outlook_ContactPop_CreateJournalForOutbound_Mode";

		/// <summary>
		/// Key str if journaling is set for inbound calls.
		/// </summary>
		private const string JOURNAL_INBOUND_SETTING_STR = "Outlook_ContactPop_CreateJournalForInbound";

		/// <summary>
		/// Key str of journaling mode for inbound calls.
		/// </summary>
		private const string JOURNAL_INBOUND_MODE_STR = "Outlook_ContactPop_CreateJournalForInbound_Mode";

		/// <summary>
		/// Contact extended lookup key string in registry
		/// </summary>
        public const string PERFORM_EXTENDED_CONTACT_LOOKUP = "PerformExtendedContactPopLookup";

		/// <summary>
		/// Phone number character mapping key string in the registry
		/// </summary>
		private const string PHONE_NUMBER_CHARACTER_MAPPINGS = "Outlook_ContactPop_PhoneNumberCharacterMappings";

		/// <summary>
		/// Registry key string for the list of outlook folders selected for the plugin
		/// </summary>
		public const string SELECTED_CONTACT_SEARCH_FOLDERS = "Outlook_ContactPop_SelectedContactFolders";

		private string m_selectedSearchFoldersXML = string.Empty;
		/// <summary>
		/// Both modes default to CreateForRecognized, matching the fallback used when reading.
		/// </summary>
		private CreateMode m_CreateJournalEntryForConnectedInboundMode = CreateMode.CreateForRecognized;
		private CreateMode m_CreateJournalEntryForConnectedOutboundMode = CreateMode.CreateForRecognized;
		/// <summary>
		/// Indexed by digit: entry i holds the characters that map to digit i.
		/// </summary>
		private CharacterMappings[] m_mappings = new CharacterMappings[10]; 

		public static string[] s_DefaultMappings;
		static ConfigSettings()
		{
			// The index is the digit; letters follow the usual telephone keypad layout, and 0 and
			// 1 have no letters. These serve as the fallback when no mappings are stored.
			s_DefaultMappings = new string[10];
			s_DefaultMappings[0] = "";
			s_DefaultMappings[1] = "";
			s_DefaultMappings[2] = "ABCabc";
			s_DefaultMappings[3] = "DEFdef";
			s_DefaultMappings[4] = "GHIghi";
			s_DefaultMappings[5] = "JKLjkl";
			s_DefaultMappings[6] = "MNOmno";
			s_DefaultMappings[7] = "PQRSpqrs";
			s_DefaultMappings[8] = "TUVtuv";
			s_DefaultMappings[9] = "WXYZwxyz";
		}

		#endregion
		/// <summary>
		/// Initializes the settings from the local configuration.
		/// </summary>
		public ConfigSettings()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("ConfigSettings ctor"))
			{
				// ResetMappings runs before ReadConfigSettings so that m_mappings holds ten
				// non-null entries throughout the read.
				ResetMappings();
				ReadConfigSettings();
			}
		}

		private void ResetMappings()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("ConfigSettings.ResetMappings"))
			{
				TraceTopics.ContactPopOutlookPlugin.note("Resetting the internal mapping array.");
				// Replaces the array rather than clearing entries, so an array returned earlier by
				// MappingArray keeps its old objects and no longer reflects this instance.
				m_mappings = new CharacterMappings[10];
				for (int i = 0; i < m_mappings.Length; i++)
				{
					m_mappings[i] = new CharacterMappings();
				}
			}
		}

		/// <summary>
		/// Returns the registered mappings array for editing/checking purposes.
		/// </summary>
		public CharacterMappings[] MappingArray
		{
			get
			{
				return m_mappings;
			}
			set
			{
				// A null array, or one with any length other than ten, is ignored without storing
				// anything or raising an error. Each entry must be non-null, since its SourceChars
				// is read.
				if (value != null && value.Length == 10)
				{
					string [] settings = new string[10];
					for (int i = 0; i < 10; i++)
					{
						// Necessary to get around a current bug in H-323
						settings[i] = " " + value[i].SourceChars; 
					}
					// All ten strings are written under one key as a list; index i in the list is
					// digit i.
					LocalSettings.SetValues(PHONE_NUMBER_CHARACTER_MAPPINGS, settings);
					// Re-reading replaces m_mappings, so the getter afterwards returns new objects
					// built from storage, each SourceChars including the leading space added
					// above.
					ReadAdditionalMappings();
				}
			}
		}

		/// <summary>
		/// Reads the config file for its settings.
		/// </summary>
		private void ReadConfigSettings()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("ConfigSettings.ReadConfigSettings"))
			{
				// Get the journal creation settings
                m_bCreateJournalEntryForConnectedOutbound = LocalSettings.GetValue(JOURNAL_OUTBOUND_SETTING_STR, false);
                m_bCreateJournalEntryForConnectedInbound = LocalSettings.GetValue(JOURNAL_INBOUND_SETTING_STR, false);

                // The stored integer is cast straight to CreateMode; the fallback is
                // CreateForRecognized (2).
                m_CreateJournalEntryForConnectedInboundMode = (CreateMode)LocalSettings.GetValue(JOURNAL_INBOUND_MODE_STR, (int)CreateMode.CreateForRecognized);
                m_CreateJournalEntryForConnectedOutboundMode = (CreateMode)LocalSettings.GetValue(JOURNAL_OUTBOUND_MODE_STR, (int)CreateMode.CreateForRecognized);

                m_selectedSearchFoldersXML = LocalSettings.GetValue(SELECTED_CONTACT_SEARCH_FOLDERS, string.Empty);

				ReadAdditionalMappings();
			}
		}

		/// <summary>
		/// Reads the character mappings from the configuration file.
		/// </summary>
		private void ReadAdditionalMappings()
		{
			using (TraceTopics.ContactPopOutlookPlugin.scope("ConfigSettings.ReadConfigSettings"))
			{
				// s_DefaultMappings is passed as the fallback list for when no mappings are
				// stored.
				string[] settings = LocalSettings.GetValues(PHONE_NUMBER_CHARACTER_MAPPINGS, s_DefaultMappings);
				ResetMappings();
				for (int i = 0; i < 10; i++)
				{
					// DestinationChars is always the single digit matching the index, whatever was
					// stored; for example, entry 7 gets "7".
					m_mappings[i].DestinationChars = i.ToString();
					// A stored list shorter than ten leaves the remaining digits with no source
					// characters; with eight stored values, digits 8 and 9 map nothing.
					if (settings.Length > i)
					{
						m_mappings[i].SourceChars = settings[i];
					}
					else
					{
						m_mappings[i].SourceChars = "";
					}

					TraceTopics.ContactPopOutlookPlugin.note("{} <-- {}", i, m_mappings[i].SourceChars);
				}
			}
		}

		/// <summary>
		/// This journaling control applies to connected and scanned calls for outbound contacts.
		/// </summary>
		public bool CreateJournalEntryForConnectedOutbound
		{
			get
			{
				return m_bCreateJournalEntryForConnectedOutbound;
			}
			set
			{
                LocalSettings.SetValue(JOURNAL_OUTBOUND_SETTING_STR, value);
				// Reading back after writing keeps the cached flag equal to what LocalSettings
				// holds.
				m_bCreateJournalEntryForConnectedOutbound = LocalSettings.GetValue(JOURNAL_OUTBOUND_SETTING_STR, false);
			}
		}

		/// <summary>
		/// This journaling control applies to connected inbound calls only.  To prevent someone who is on DND from being
		/// interrupted while on the phone because a contact item is popped, outlook contacts should generally not be popped
		/// for *inbound scanned only hits* because the operator will not be aware of the tie to avoid these interruptions.
		/// </summary>
		public bool CreateJournalEntryForConnectedInbound
		{
			get
			{
				return m_bCreateJournalEntryForConnectedInbound;
			}
			set
			{
				LocalSettings.SetValue(JOURNAL_INBOUND_SETTING_STR, value);
				m_bCreateJournalEntryForConnectedInbound = LocalSettings.GetValue(JOURNAL_INBOUND_SETTING_STR, false);
			}
		}

		/// <summary>
        /// Controls whether alphanumeric or alpha character mappings in contacts should be ignored or treated as numbers
        /// based on the character to number mappings specified.
		/// </summary>
		public bool UseAlphanumericCharacterMappingLookup
		{
			get
			{
                // Read from configuration on every access, with true as the fallback; nothing is
                // cached.
                return LocalSettings.GetConfigValue("OutlookContactPopUseAlphanumericLookup", true);
			}
			set
			{
                // Assigning this property always throws, so callers can only read it.
                throw new NotImplementedException("Setting the Alphanumeric lookup flag is not supported.");
			}
		}

        public string SearchFoldersXML
        {
            get
            {
                // Never returns null; a null cache becomes an empty string.
                return null == m_selectedSearchFoldersXML ? string.Empty : m_selectedSearchFoldersXML;
            }
            set
            {
                LocalSettings.SetValue(SELECTED_CONTACT_SEARCH_FOLDERS, value);
                m_selectedSearchFoldersXML = LocalSettings.GetValue(SELECTED_CONTACT_SEARCH_FOLDERS, string.Empty);
            }
        }

        public CreateMode CreateJournalEntryForConnectedOutboundMode
        {
            get
            {
                return m_CreateJournalEntryForConnectedOutboundMode;
            }
            set
            {
                LocalSettings.SetValue(JOURNAL_OUTBOUND_MODE_STR, (int)value);
                // Unlike the boolean setters, the given value is cached directly without reading
                // it back.
                m_CreateJournalEntryForConnectedOutboundMode = value;
            }
        }

        public CreateMode CreateJournalEntryForConnectedInboundMode
        {
            get
            {
                return m_CreateJournalEntryForConnectedInboundMode;
            }
            set
            {
                LocalSettings.SetValue(JOURNAL_INBOUND_MODE_STR, (int)value);
                m_CreateJournalEntryForConnectedInboundMode = value;
            }
        }
    }
}
