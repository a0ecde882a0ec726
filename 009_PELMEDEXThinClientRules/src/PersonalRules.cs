/*
 * Loads a personal rule list from XML, from a file, a stream or the user's server-side storage,
 * and binds every loaded rule to a rule catalog. It writes the list back the same way. Reading
 * deserializes into a temporary instance with PersonalRulesSerializer, binds that instance's rules
 * through UpdateDefs, and then takes over its RuleList. Downloads and uploads go through
 * ConnManager.UserSettings inside one static lock, using an in-memory buffer. Add, Remove and
 * Insert raise a static PersonalRulesChanged event, so one subscriber hears about changes to every
 * instance and uses the event args to tell which instance changed.
 */
using System;
using System.Xml.Serialization;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Rules
{
    /// <summary>
    /// PersonalRules is the container class that holds all the rules for a personality instance.
    /// </summary>
    [Serializable()]
    public class PersonalRules
    {
        /// <summary>
        /// The parameterless DownloadFromServer and UploadToServer overloads use this name for the
        /// server-side file.
        /// </summary>
        public const string DefaultServerFileName = "PersonalRules.xml";

        /// <summary>
        /// Creates a PersonalRules object to act as a personality instance's default rule container.
        /// </summary>
        public PersonalRules()
            : base()
        {
        }

        /// <summary>
        /// An empty stream leaves the rule list empty and logs a warning. The stream is neither
        /// closed nor rewound here, so the caller owns it and must position it at the start of the
        /// XML.
        /// </summary>
        public PersonalRules(Catalog p_Cat, System.IO.Stream p_StreamXML)
            : this()
        {
            using (TraceTopics.PersonalRules.scope("PersonalRules stream"))
            {
                this.ReadFromStream(p_Cat, p_StreamXML);
            }
        }

        /// <summary>
        /// Creates a PersonalRules object from the specified xml file, using the specified rule catalog
        /// to help determine how individual rules should be treated.
        /// </summary>
        public PersonalRules(Catalog p_Cat, string p_FilePathXML)
        {
            // FileMode.Open makes a missing file throw. The using block closes the file once it is
            // parsed, even when parsing fails.
            using (TraceTopics.PersonalRules.scope("PersonalRules file"))
            {
                TraceTopics.PersonalRules.note("Opening File: {}", p_FilePathXML);
                using (System.IO.FileStream fileStream = new System.IO.FileStream(p_FilePathXML, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                {
                    this.ReadFromStream(p_Cat, fileStream);
                }
            }
        }

        /// <summary>
        /// Depends only on whether a default catalog exists. Nothing is checked on the server.
        /// </summary>
        public static bool AreAvailableForUse
        {
            get
            {
                return Catalog.DefaultCatalogExists;
            }
        }

        /// <summary>
        /// Reads p_Stream.Length, so the stream must support seeking. Length counts the whole
        /// stream, not the bytes left after the current position.
        /// </summary>
        private void ReadFromStream(Catalog p_Cat, System.IO.Stream p_Stream)
        {
            PersonalRules loadedRules = null;
            using (TraceTopics.PersonalRules.scope("ReadFromStream"))
            {
                if ((p_Stream.Length > 0))
                {
                    XmlSerializer serializer = new PersonalRulesSerializer();
                    // Unknown elements and attributes are only logged, so XML with extra content
                    // still loads and the extra content is dropped.
                    serializer.UnknownNode += new XmlNodeEventHandler(serializer_UnknownNode);
                    serializer.UnknownAttribute += new XmlAttributeEventHandler(serializer_UnknownAttribute);
                    System.Xml.XmlReaderSettings readerSettings = new System.Xml.XmlReaderSettings();
                    // Any document that contains a DTD makes the reader throw, and with no
                    // resolver nothing outside the stream is fetched.
                    readerSettings.DtdProcessing = System.Xml.DtdProcessing.Prohibit;
                    readerSettings.XmlResolver = null;
                    using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(p_Stream, readerSettings))
                    {
                        loadedRules = ((PELMEDEX.ThinClient.Rules.PersonalRules)(serializer.Deserialize(reader)));
                    }
                    // Bind to the catalog before taking the list, so the rules that end up in this
                    // instance already have their definitions.
                    loadedRules.UpdateDefs(p_Cat);
                    // This instance adopts the loaded list object itself. Any rules it held before
                    // are replaced, not merged.
                    this.RuleList = loadedRules.RuleList;
                }
                else
                {
                    TraceTopics.PersonalRules.warning("(Stream length 0)");
                }
            }
        }

        public static PELMEDEX.ThinClient.Rules.PersonalRules DownloadFromServer()
        {
            PELMEDEX.ThinClient.Rules.PersonalRules rules;
            using (TraceTopics.PersonalRules.scope("PersonalRules.DownloadFromServer"))
            {
                // Builds a new default catalog on every call instead of reusing one.
                rules = PELMEDEX.ThinClient.Rules.PersonalRules.DownloadFromServer(Catalog.CreateDefaultCatalog());
            }
            return rules;
        }

        public static PELMEDEX.ThinClient.Rules.PersonalRules DownloadFromServer(PELMEDEX.ThinClient.Rules.Catalog ruleCatalog)
        {
            return PELMEDEX.ThinClient.Rules.PersonalRules.DownloadFromServer(PELMEDEX.ThinClient.Rules.PersonalRules.DefaultServerFileName, ruleCatalog);
        }

        /// <summary>
        /// Fills a memory buffer from server storage and parses it into rules. On any failure the
        /// user is asked whether to continue: answering No rethrows the exception, and answering
        /// Yes returns an empty PersonalRules.
        /// </summary>
        public static PELMEDEX.ThinClient.Rules.PersonalRules DownloadFromServer(string personalRulesFileName, PELMEDEX.ThinClient.Rules.Catalog ruleCatalog)
        {
            PELMEDEX.ThinClient.Rules.PersonalRules rules = null;
            using (TraceTopics.PersonalRules.scope("PersonalRules.DownloadFromServer(personalRulesFileName, ruleCatalog)"))
            {
                bool succeeded;
                using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream())
                {
                    System.IO.BinaryWriter writer;
                    try
                    {
                        TraceTopics.PersonalRules.status("Creating memory stream to hold PersonalRules.xml file downloaded from server.");
                        writer = new System.IO.BinaryWriter(memoryStream);
                        TraceTopics.PersonalRules.status("Downloading {} file from server...", personalRulesFileName);
                        succeeded = false;
                        lock (s_RulesTransmissionLock)
                        {
                            TraceTopics.PersonalRules.status("Getting rules");
                            // UserSettingsGetFile writes the file's bytes through the writer, so
                            // the buffer's position ends up after the last byte.
                            succeeded = ConnManager.UserSettings.UserSettingsGetFile(personalRulesFileName, writer);
                            TraceTopics.PersonalRules.status("result of get: {}", succeeded);
                            // Rewind the buffer so the XML reader starts at the first downloaded
                            // byte. Without this it would see no content and deserialization would
                            // fail.
                            memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                        }
                        if ((succeeded == false))
                        {
                            // A false result is turned into an exception, so it goes through the
                            // same log-and-ask path as parse errors.
                            throw (new System.Exception(ConnManager.ErrorState.GetLastErrorText()));
                        }
                        TraceTopics.PersonalRules.status("Loading personal rules from memory stream.");
                        rules = new PELMEDEX.ThinClient.Rules.PersonalRules(ruleCatalog, memoryStream);
                    }
                    catch (System.Exception ex)
                    {
                        TraceTopics.PersonalRules.exception(ex, "Exception occurred loading personal rules file.");
                        // ShowErrorAndAskToContinue returns true when the user picks No. A plain
                        // throw keeps the original stack trace.
                        if (PELMEDEX.ThinClient.Rules.PersonalRules.ShowErrorAndAskToContinue(ex.Message))
                        {
                            throw;
                        }
                        rules = new PELMEDEX.ThinClient.Rules.PersonalRules();
                    }
                    finally
                    {
                        // Also closed by the using block. Close on a MemoryStream may be repeated
                        // without error.
                        memoryStream.Close();
                    }
                }
            }
            return rules;
        }

        /// <summary>
        /// Shows a Yes/No box with the error text put into a localized message, using "?" when the
        /// text is null. Returns true only for No, meaning the caller should stop rather than
        /// continue with empty rules.
        /// </summary>
        private static bool ShowErrorAndAskToContinue(string errorText)
        {
            string message = Localization.LoadString("PERSONAL_RULES_NOT_LOADABLE");
            message = string.Format(message, ((errorText == null) ? "?" : errorText));
            return (PELMEDEX.Windows.Forms.LocalizedMessageBox.Show(message, PELMEDEX.ThinClient.Rules.UI.RulesMain.MessageBoxTitle, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No);
        }

        /// <summary>
        /// Serializes this instance into a memory buffer and hands it to UserSettingsPutFile under
        /// the shared lock. Exceptions are caught and returned as false with a localized
        /// errorString. If the put call itself returns false, errorString stays empty.
        /// </summary>
        public bool UploadToServer(string personalRulesFileName, out string errorString)
        {
            bool succeeded = false;
            errorString = "";
            using (TraceTopics.PersonalRules.scope("Upload personal rules to {}", personalRulesFileName))
            {
                System.IO.MemoryStream memoryStream;
                System.IO.BinaryReader reader;
                try
                {
                    memoryStream = new System.IO.MemoryStream();
                    TraceTopics.PersonalRules.status("Serializing rules to memory stream.");
                    this.WriteXML(memoryStream);
                    // Rewind after serializing, because the reader must start from the first
                    // written byte, not from the end.
                    memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
                    TraceTopics.PersonalRules.status("Getting ready to upload memory stream to server as PersonalRules.xml");
                    reader = new System.IO.BinaryReader(memoryStream);
                    lock (s_RulesTransmissionLock)
                    {
                        TraceTopics.PersonalRules.status("Invoking UserSettingsPutFile to PersonalRules.xml in PersonalStorage");
                        succeeded = ConnManager.UserSettings.UserSettingsPutFile(personalRulesFileName, reader);
                        TraceTopics.PersonalRules.status("Put result: {}", succeeded);
                    }
                    TraceTopics.PersonalRules.status("UserSettingsPutFile returned {}", succeeded);
                    memoryStream.Close();
                }
                catch (System.Exception ex)
                {
                    TraceTopics.PersonalRules.exception(ex, "Exception caught while saving personal rules.");
                    if ((ex.Message != null))
                    {
                        // The localized text is a format string that takes the exception message
                        // as its first argument.
                        errorString = string.Format(Localization.LoadString("SAVE_EXCEPTION_CAUGHT_W_INFO"), ex.Message);
                    }
                    else
                    {
                        errorString = Localization.LoadString("SAVE_EXCEPTION_CAUGHT_NO_INFO");
                    }
                }
            }
            TraceTopics.PersonalRules.status("upload to server returning: {}", succeeded);
            return succeeded;
        }

        public bool UploadToServer(out string errorString)
        {
            bool succeeded;
            using (TraceTopics.PersonalRules.scope(""))
            {
                // Same as the named overload, using DefaultServerFileName.
                succeeded = this.UploadToServer(PELMEDEX.ThinClient.Rules.PersonalRules.DefaultServerFileName, out errorString);
            }
            return succeeded;
        }

        public bool UploadToServer()
        {
            string errorString;
            // Discards any error text and reports only success or failure.
            return this.UploadToServer(out errorString);
        }

        /// <summary>
        /// Static, so downloads and uploads from all instances never overlap in their calls to
        /// ConnManager.UserSettings.
        /// </summary>
        private static object s_RulesTransmissionLock = new object();

        /// <summary>
        /// Holds the Rule objects for this personality instance.
        /// </summary>
        internal RuleArrayList RuleList = new RuleArrayList();

        /// <summary>
        /// Gets or sets the Rule objects for this object.
        /// </summary>
        public PELMEDEX.ThinClient.Rules.Rule[] Rules
        {
            get
            {
                // Returns null rather than an empty array when there are no rules. Use AllRules
                // for an array that is never null.
                if ((this.RuleList.Count == 0))
                {
                    return null;
                }
                return this.AllRules;
            }
            set
            {
                // Assigning replaces the whole list. Assigning null leaves the list empty. Neither
                // case raises PersonalRulesChanged.
                this.RuleList.Clear();
                if ((value != null))
                {
                    this.RuleList.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Gets all the Rule objects for this personality instance.
        /// </summary>
        public PELMEDEX.ThinClient.Rules.Rule[] AllRules
        {
            get
            {
                // Returns a new array on each call, so changing the array does not change the
                // list. Any element that is not a Rule makes the cast in ToArray throw.
                return ((PELMEDEX.ThinClient.Rules.Rule[])(this.RuleList.ToArray(typeof(PELMEDEX.ThinClient.Rules.Rule))));
            }
        }

        public void UpdateDefs(PELMEDEX.ThinClient.Rules.Catalog p_Catalog)
        {
            foreach (PELMEDEX.ThinClient.Rules.Rule rule in this.RuleList)
            {
                // Each rule gets the catalog through SetCatalog, so rules added after this call
                // are not bound until UpdateDefs runs again.
                rule.SetCatalog(p_Catalog);
            }
        }

        public void WriteXML(string p_FilepathXML)
        {
            using (TraceTopics.PersonalRules.scope("WriteXML file"))
            {
                TraceTopics.PersonalRules.note("Opening File: {}", p_FilepathXML);
                // FileMode.Create overwrites an existing file, truncating it first.
                using (System.IO.FileStream fileStream = new System.IO.FileStream(p_FilepathXML, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    this.WriteXML(fileStream);
                }
            }
        }

        /// <summary>
        /// Writes at the stream's current position and leaves the stream open and positioned after
        /// the XML. UploadToServer relies on this to rewind and read the bytes back.
        /// </summary>
        public void WriteXML(System.IO.Stream p_Stream)
        {
            using (TraceTopics.PersonalRules.scope("WriteXML stream"))
            {
                XmlSerializer serializer = new PersonalRulesSerializer();
                serializer.Serialize(p_Stream, this);
            }
        }

        public void Add(Rule rule)
        {
            RuleList.Add(rule);
            // The event is raised after the list changes, so handlers already see the new rule.
            OnPersonalRulesChanged(new PersonalRulesChangedEventArgs(this, PersonalRulesChangedType.RuleAdded, rule));
        }

        public void Remove(Rule rule)
        {
            // ArrayList.Remove does nothing when the rule is absent, but RuleDeleted is still
            // raised in that case.
            RuleList.Remove(rule);
            OnPersonalRulesChanged(new PersonalRulesChangedEventArgs(this, PersonalRulesChangedType.RuleDeleted, rule));
        }

        public void Insert(int index, Rule rule)
        {
            // An out-of-range index throws before the event, so listeners hear only about inserts
            // that succeed. Insert reports RuleAdded, the same change type as Add.
            RuleList.Insert(index, rule);
            OnPersonalRulesChanged(new PersonalRulesChangedEventArgs(this, PersonalRulesChangedType.RuleAdded, rule));
        }

        /// <summary>
        /// Returns the first rule the predicate accepts, or null when none does. A null predicate
        /// throws through FindIndex.
        /// </summary>
        public Rule Find(Predicate<Rule> match)
        {
            int index = FindIndex(match);
            if (index >= 0)
            {
                return RuleList[index] as Rule;
            }
            return null;
        }

        /// <summary>
        /// Returns the positions in ascending order. For rules [A, B, A] and a predicate matching
        /// A, the result is {0, 2}. An empty list gives an empty array. Elements that are not a
        /// Rule reach the predicate as null because of the as cast.
        /// </summary>
        public int[] FindAllIndexes(Predicate<Rule> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            System.Collections.Generic.List<int> matchedIndexes = new System.Collections.Generic.List<int>();

            for (int i = 0; i < RuleList.Count; i++)
            {
                if (match(RuleList[i] as Rule))
                {
                    matchedIndexes.Add(i);
                }
            }

            return matchedIndexes.ToArray();
        }

        public int FindIndex(Predicate<Rule> match)
        {
            if (match == null)
            {
                throw new ArgumentNullException("match");
            }

            // Scans from index 0, so the first match wins. The result is -1 when nothing matches.
            for (int i = 0; i < RuleList.Count; i++)
            {
                if (match(RuleList[i] as Rule))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// A static backing delegate, shared by every PersonalRules instance.
        /// </summary>
        private static EventHandler<PersonalRulesChangedEventArgs> PersonalRulesChangedEvent;
        public static event EventHandler<PersonalRulesChangedEventArgs> PersonalRulesChanged
        {
            // Synchronized on a static accessor locks on the type, so concurrent subscribe and
            // unsubscribe calls cannot lose each other's changes.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                PersonalRulesChangedEvent += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                PersonalRulesChangedEvent -= value;
            }
        }
        private static void OnPersonalRulesChanged(PersonalRulesChangedEventArgs e)
        {
            // Copy to a local first, so an unsubscribe between the null check and the call cannot
            // leave a null delegate to invoke.
            EventHandler<PersonalRulesChangedEventArgs> handler = PersonalRulesChangedEvent;
            if (handler != null)
            {
                // The sender is always null, so handlers must use e.Instance to find the changed
                // instance.
                handler(null, e);
            }
        }

        protected static void serializer_UnknownNode(object sender, System.Xml.Serialization.XmlNodeEventArgs e)
        {
            // Log only. Deserialization continues past the unknown node.
            TraceTopics.PersonalRules.warning("Unknown Node: Name={}, Text={}", e.Name, e.Text);
        }

        protected static void serializer_UnknownAttribute(object sender, System.Xml.Serialization.XmlAttributeEventArgs e)
        {
            System.Xml.XmlAttribute attr = e.Attr;
            TraceTopics.PersonalRules.warning("Unknown Attribute: Name={}, Value='{}'", attr.Name, attr.Value);
        }
    }

    /// <summary>
    /// Provides extra information when a personal rule changes.
    /// </summary>
    public class PersonalRulesChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Immutable once built. The rule is the one added or removed, and it is never
        /// null-checked.
        /// </summary>
        public PersonalRulesChangedEventArgs(PELMEDEX.ThinClient.Rules.PersonalRules instance, PELMEDEX.ThinClient.Rules.PersonalRulesChangedType changeType, PELMEDEX.ThinClient.Rules.Rule rule)
        {
            this.m_Instance = instance;
            this.m_ChangeType = changeType;
            this.m_Rule = rule;
        }

        private PELMEDEX.ThinClient.Rules.PersonalRules m_Instance;
        /// <summary>
        /// Gets the personal rules instance that the rule has changed for.
        /// </summary>
        public PELMEDEX.ThinClient.Rules.PersonalRules Instance
        {
            get
            {
                return m_Instance;
            }
        }

        private PELMEDEX.ThinClient.Rules.PersonalRulesChangedType m_ChangeType;
        /// <summary>
        /// Gets the type of change made to the personal rule.
        /// </summary>
        public PELMEDEX.ThinClient.Rules.PersonalRulesChangedType ChangeType
        {
            get
            {
                return m_ChangeType;
            }
        }

        private PELMEDEX.ThinClient.Rules.Rule m_Rule;
        /// <summary>
        /// Gets the rule that changed.
        /// </summary>
        public PELMEDEX.ThinClient.Rules.Rule Rule
        {
            get
            {
                return m_Rule;
            }
        }
    }
}
