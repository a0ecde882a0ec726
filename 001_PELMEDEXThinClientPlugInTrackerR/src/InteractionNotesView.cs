/*
 * Shows the notes of one related interaction together with that interaction's details, and passes
 * note edits and link clicks on to outside handlers. Notes come in through SetNotes, AddNote,
 * UpdateNote and DeleteNote. These keep three stores in step: the _Notes list, the _OriginalNotes
 * cache of each note's last known text keyed by AnnotationId, and the combo box. Entry 0 of the
 * combo box is a fixed root entry, and the entries after it are the notes sorted by id. User
 * actions (typing, the public checkbox, the toolbar buttons) change the selected note object in
 * place and then call the INoteActions object held in NoteActions, so that object must be assigned
 * before the control is used. The details pane is filled from the RelatedInteraction property, and
 * its link labels raise the ContactLinkClicked, OrganizationLinkClicked and LocationLinkClicked
 * events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.ObjectModel;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.Client.Common.UI;


namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public partial class InteractionNotesView : UserControl, INotesView, IRelatedInteractionDetailsView
    {
        /// <summary>
        /// Master list of the notes shown. It is null until SetNotes receives a non-null
        /// collection, and null again after SetNotes(null). Only notes with a non-null AnnotationId
        /// are ever added, so every entry here has an id.
        /// </summary>
        private Collection<AnnotationView> _Notes;
        /// <summary>
        /// Last known text of each note, keyed by AnnotationId. _NotesTextBox_TextChanged compares
        /// against it to set _IsDirty. UpdateNote and DeleteNote use its keys to decide whether an
        /// id belongs to this view at all.
        /// </summary>
        private Dictionary<long, string> _OriginalNotes = new Dictionary<long, string>();
        /// <summary>
        /// Receives the add, delete and update requests raised by the toolbar, the text box and the
        /// checkbox. The handlers call it without a null check.
        /// </summary>
        private INoteActions _NoteActions;
        private RelatedInteraction _RelatedInteraction;
        /// <summary>
        /// Guards reads and writes of _Notes in UpdateUI, AddNote and
        /// DeleteNoteFromNotesCollection.
        /// </summary>
        private object _NotesLock = new object();
        private string _InteractionId;
        /// <summary>
        /// True when the selected note's text differs, ignoring case, from its cached original.
        /// When the text box loses focus while this is true, a save is started through
        /// NoteActions.UpdateNote.
        /// </summary>
        private bool _IsDirty;
        /// <summary>
        /// One-shot flag set by AddNote. The next UpdateUI reads it to select the last combo entry
        /// instead of the root entry, then clears it.
        /// </summary>
        private bool _AddedNote;
        /// <summary>
        /// Set only while _NotesComboBox_SelectedIndexChanged updates the checkbox from a note's
        /// IsPrivate value. It stops _IsPrivateCheckBox_CheckedChanged from treating that change as
        /// a user edit and starting a save.
        /// </summary>
        private bool _ChangingIsPrivateCheckBox;

        /// <summary>
        /// A participant display name equal to this value, ignoring case, is replaced by the
        /// localized unknown-name text in FormatParticipantDisplayName.
        /// </summary>
        private readonly string UnknownNameString = "%0UNKNOWNNAME0%"; 

        public InteractionNotesView()
        {
            InitializeComponent();
            // The renderer can only be set here because _ToolStrip is created inside
            // InitializeComponent.
            _ToolStrip.Renderer = new RelatedInteractionsRenderer(new RelatedInteractionsColorTable());
            // ApplyResources may have given the detail labels design-time text. Clearing them
            // leaves the pane blank until RelatedInteraction is set.
            _DateValueLabel.Text = string.Empty;
            _InternalPartyValueLinkLabel.Text = string.Empty;
            _ExternalPartyValueLinkLabel.Text = string.Empty;
            _OrganizationValueLinkLabel.Text = string.Empty;
            _LocationValueLinkLabel.Text = string.Empty;
            _SurveyScoreValueLabel.Text = string.Empty;
            _WrapupCodeValueLabel.Text = string.Empty;
            _AccountCodeValueLabel.Text = string.Empty;
        }

        /// <summary>
        /// Rebuilds the combo box and text box from _Notes, on the UI thread. A null _Notes puts
        /// the control into a disabled, empty state.
        /// </summary>
        private void UpdateUI()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in UpdateUI().  Calling BeginInvoke().");

                    // Invoke is synchronous: the calling thread waits until the rebuild has run on
                    // the UI thread.
                    this.Invoke(new MethodInvoker(UpdateUI));
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("Invoke is not required in UpdateUI().");

                    try
                    {
                        if (_Notes == null)
                        {
                            // SetButtonsStates(false) disables all three toolbar buttons,
                            // including Add.
                            SetButtonsStates(false);
                            _NoteIsPublicCheckBox.Enabled = false;
                            _NotesTextBox.Enabled = false;
                            // Clearing the items also clears the selection. This means the later
                            // SelectedIndex assignment is a real change and raises
                            // SelectedIndexChanged, which refills the text box.
                            _NotesComboBox.Items.Clear();
                            _NotesTextBox.Text = string.Empty;
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("Resetting the UI controls for a UI update.");
                            _NotesComboBox.Items.Clear();
                            _NotesTextBox.Text = string.Empty;
                            _AddNoteToolStripButton.Enabled = true;
                            _NoteIsPublicCheckBox.Enabled = true;
                            _NotesTextBox.Enabled = true;

                            // The root entry is a plain string at index 0. Every other part of the
                            // control treats index 0 as "no single note": the `> 0` checks, the
                            // `Count < 2` checks and the read-only view of all notes.
                            _NotesComboBox.Items.Add(ResourcesEx.RootNoteNoteText);
                            
                            AnnotationView[] notes;

                            TraceTopics.RelatedInteractions.note("Locking _NotesLock before array copy.");
                            // A snapshot is taken under the lock so the sort and the combo fill
                            // work on a stable array, even if _Notes changes afterwards. The array
                            // holds the same note objects as _Notes, so edits made through the
                            // combo items also change the entries in _Notes.
                            lock (_NotesLock)
                            {
                                //Create an array with the right number of entries
                                notes = new AnnotationView[_Notes.Count];

                                //Shove all of the annotations into the right sized array
                                _Notes.CopyTo(notes, 0);
                            }

                            TraceTopics.RelatedInteractions.note("Sorting the notes array by AnnotationId.");
                            // Example: notes with ids 12, 3 and 7 end up as combo entries 1, 2 and
                            // 3 holding ids 3, 7 and 12.
                            Array.Sort(notes, new Comparison<AnnotationView>(CompareNotesByAnnotationId));
                                
                            foreach (AnnotationView note in notes)
                            {
                                _NotesComboBox.Items.Add(note);
                            }

                            // Each note appears in the list under its ICUserId property.
                            _NotesComboBox.DisplayMember = "ICUserId";

                            // If we added a note, then highlight the new note
                            if (_AddedNote)
                            {
                                // After sorting, the last entry is the note with the largest
                                // AnnotationId. The check `Count > 1` makes sure at least one note
                                // follows the root entry.
                                if (_NotesComboBox.Items.Count > 1)
                                { 
                                    _NotesComboBox.SelectedIndex = _NotesComboBox.Items.Count - 1;
                                }
                                _AddedNote = false;
                            }
                            // Else if we did not add a note, then select the first note
                            else if (_NotesComboBox.Items.Count > 0)
                            {
                                _NotesComboBox.SelectedIndex = 0;
                            }

                            // This reset comes after the selection change. The TextChanged events
                            // raised while refilling the text box therefore leave no dirty state
                            // behind.
                            _IsDirty = false;
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Fills the details labels from _RelatedInteraction, or blanks them all when it is null.
        /// Unlike UpdateUI, it marshals with BeginInvoke, so a call from another thread returns
        /// before the labels change.
        /// </summary>
        private void UpdateDetailsUI()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke was required in UpdateDetailsUI");
                    this.BeginInvoke(new MethodInvoker(UpdateDetailsUI));
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("Invoke was NOT required in UpdateDetailsUI");

                    if (_RelatedInteraction != null)
                    {
                        // The display text for the start time comes from the DateOrTime wrapper's
                        // ToString.
                        PELMEDEX.ThinClient.Desktop.FilterGrid.DateOrTime startTime = new PELMEDEX.ThinClient.Desktop.FilterGrid.DateOrTime(_RelatedInteraction.StartDateTime);
                        _DateValueLabel.Text = startTime.ToString();
                        _InternalPartyValueLinkLabel.Text = FormatParticipantDisplayName(_RelatedInteraction.InternalParty.DisplayName);
                        _ExternalPartyValueLinkLabel.Text = FormatParticipantDisplayName(_RelatedInteraction.ExternalParty.DisplayName);
                        _OrganizationValueLinkLabel.Text = _RelatedInteraction.ExternalOrganizationName;
                        _LocationValueLinkLabel.Text = _RelatedInteraction.ExternalLocationName;
                        // When the interaction has no survey score, the label is left empty
                        // instead of showing a number.
                        _SurveyScoreValueLabel.Text = _RelatedInteraction.SurveyScore.HasValue ? _RelatedInteraction.SurveyScore.Value.ToString() : string.Empty;
                        _WrapupCodeValueLabel.Text = _RelatedInteraction.ExternalWrapupCode;
                        _AccountCodeValueLabel.Text = _RelatedInteraction.AccountCode;
                    }
                    else
                    {
                        _DateValueLabel.Text = string.Empty;
                        _InternalPartyValueLinkLabel.Text = string.Empty;
                        _ExternalPartyValueLinkLabel.Text = string.Empty;
                        _OrganizationValueLinkLabel.Text = string.Empty;
                        _LocationValueLinkLabel.Text = string.Empty;
                        _SurveyScoreValueLabel.Text = string.Empty;
                        _WrapupCodeValueLabel.Text = string.Empty;
                        _AccountCodeValueLabel.Text = string.Empty;
                    }
                }
            }
        }

        
        /// <summary>
        /// If the name is "%0UNKNOWNNAME0%" (ignoring case), then the resources string
        /// for an unknown name will be returned.  Otherwise, name will be returned.
        /// </summary>
        /// <param name="name">Name of the participant</param>
        /// <returns>Either formatted or unformatted participant name</returns>
        private string FormatParticipantDisplayName(string name)
        {
            if (string.Equals(name, UnknownNameString, StringComparison.InvariantCultureIgnoreCase))
            {
                return ResourcesEx.UnknownNameString;
            }

            return name;
        }

        /// <summary>
        /// Enables or disables Delete, Copy and Add together.
        /// </summary>
        private void SetButtonsStates(bool enable)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                TraceTopics.RelatedInteractions.note("Setting button states to {}.", enable);
                _DeleteToolStripButton.Enabled = enable;
                _CopyToolStripButton.Enabled = enable;
                _AddNoteToolStripButton.Enabled = enable;
            }
        }

        /// <summary>
        /// Comparison used by Array.Sort in UpdateUI to order notes by ascending AnnotationId.
        /// Example: ids 5 and 9 give -1, so 5 sorts first; equal ids give 0. Equal references give
        /// 0, and a null note sorts before a non-null one. If an exception occurs it is traced and
        /// 0 is returned, which leaves that pair's order to the sort.
        /// </summary>
        private static int CompareNotesByAnnotationId(AnnotationView note1, AnnotationView note2)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (note1 == note2)
                {
                    return 0;
                }

                if (note1 == null)
                {
                    return -1;
                }

                if (note2 == null)
                {
                    return 1;
                }

                try
                {
                    if (note1.AnnotationId == note2.AnnotationId)
                    {
                        return 0;
                    }
                    else if (note1.AnnotationId > note2.AnnotationId)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex);
                }

                return 0;
            }
        }

        /// <summary>
        /// Linear search of the combo items for the note with the given id. It returns the combo's
        /// own object, or null when no note matches.
        /// </summary>
        private AnnotationView FindNoteInComboBoxFromId(long noteId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Fewer than two items means the list holds at most the root entry, so there is no
                // note to find.
                if (_NotesComboBox.Items.Count < 2)
                {
                    return null;
                }

                foreach (object o in _NotesComboBox.Items)
                {
                    // The root entry is a string, so the `as` cast yields null for it and it is
                    // skipped.
                    AnnotationView note = o as AnnotationView;

                    if (note != null)
                    {
                        if (note.AnnotationId != null)
                        {
                            if (note.AnnotationId.Value == noteId)
                            {
                                return note;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the note with the given id from the combo box and selects the root entry again.
        /// It returns false when there are no notes, the id is not found, or removal throws.
        /// </summary>
        private bool DeleteNoteFromComboBox(long noteId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (_NotesComboBox.Items.Count < 2)
                {
                    TraceTopics.RelatedInteractions.warning(
                        "Could not delete note with id {} because the there are no notes in the ComboBox.  Very strange...",
                        noteId);
                    return false;
                }

                AnnotationView note = null;

                try
                {
                    foreach (object o in _NotesComboBox.Items)
                    {
                        AnnotationView noteTemp = o as AnnotationView;

                        if (noteTemp != null)
                        {
                            if (noteTemp.AnnotationId != null)
                            {
                                if (noteTemp.AnnotationId.Value == noteId)
                                {
                                    note = noteTemp;
                                    break;
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex);
                    return false;
                }

                if (note != null)
                {
                    try
                    {
                        _NotesComboBox.Items.Remove(note);

                        if (_NotesComboBox.Items.Count > 0)
                        {
                            // Returning to index 0 raises SelectedIndexChanged, which shows the
                            // remaining notes' combined text as read-only and disables Delete.
                            _NotesComboBox.SelectedIndex = 0;
                        }

                        return true;
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                        return false;
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.warning(
                        "Could not find note with id {} in the ComboBox.  Not deleting note from ComboBox.",
                        noteId);
                    return false;
                }
            }
        }

        /// <summary>
        /// Removes the note with the given id from _Notes. Finding the note and removing it each
        /// take the lock separately. It returns false if the id is missing or either step throws.
        /// </summary>
        private bool DeleteNoteFromNotesCollection(long noteId)
        {
            AnnotationView note = null;

            try
            {
                lock (_NotesLock)
                {
                    foreach (AnnotationView noteTemp in _Notes)
                    {
                        if (noteTemp != null)
                        {
                            if (noteTemp.AnnotationId != null)
                            {
                                if (noteTemp.AnnotationId.Value == noteId)
                                {
                                    note = noteTemp;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceTopics.RelatedInteractions.exception(ex);
                return false;
            }

            if (note != null)
            {
                try
                {
                    lock (_NotesLock)
                    {
                        _Notes.Remove(note);
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    TraceTopics.RelatedInteractions.exception(ex);
                    return false;
                }
            }
            else
            {
                TraceTopics.RelatedInteractions.warning(
                    "Could not find note with id {} in _Notes (the AnnotationView collection).  Not deleting note from _Notes.",
                    noteId);
                return false;
            }
        }

        /// <summary>
        /// Private backing fields for the three public link events declared below. The public
        /// events forward subscriptions to these through custom add and remove accessors.
        /// </summary>
        private event EventHandler<PELMEDEX.EventArgs<string>> ContactLinkClickedEvent;

        private event EventHandler<PELMEDEX.EventArgs<string>> OrganizationLinkClickedEvent;

        private event EventHandler<PELMEDEX.EventArgs<string>> LocationLinkClickedEvent;

        private void OnContactLinkClicked(string individualId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // The delegate is copied to a local before the null check. If the last handler
                // unsubscribes between the check and the call, the call still runs on the copied
                // delegate instead of a null field.
                EventHandler<PELMEDEX.EventArgs<string>> contactLinkClicked = ContactLinkClickedEvent;

                if (contactLinkClicked != null)
                {
                    TraceTopics.RelatedInteractions.note("Invoking event handlers for the ContactLinkClicked event.");
                    contactLinkClicked(this, new PELMEDEX.EventArgs<string>(individualId));
                }
            }
        }

        private void OnOrganizationLinkClicked(string organizationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                EventHandler<PELMEDEX.EventArgs<string>> organizationLinkClicked = OrganizationLinkClickedEvent;

                if (organizationLinkClicked != null)
                {
                    TraceTopics.RelatedInteractions.note("Invoking event handlers for the OrganizationLinkClicked event.");
                    organizationLinkClicked(this, new PELMEDEX.EventArgs<string>(organizationId));
                }
            }
        }

        private void OnLocationLinkClicked(string locationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                EventHandler<PELMEDEX.EventArgs<string>> locationLinkClicked = LocationLinkClickedEvent;

                if (locationLinkClicked != null)
                {
                    TraceTopics.RelatedInteractions.note("Invoking event handlers for the LocationLinkClicked event.");
                    locationLinkClicked(this, new PELMEDEX.EventArgs<string>(locationId));
                }
            }
        }

        /// <summary>
        /// The subscriber receives the IndividualId of the internal or external party whose link
        /// was clicked.
        /// </summary>
        public event EventHandler<PELMEDEX.EventArgs<string>> ContactLinkClicked
        {
            add
            {
                ContactLinkClickedEvent += value;
            }

            remove
            {
                ContactLinkClickedEvent -= value;
            }
        }

        public event EventHandler<PELMEDEX.EventArgs<string>> OrganizationLinkClicked
        {
            add
            {
                OrganizationLinkClickedEvent += value;
            }

            remove
            {
                OrganizationLinkClickedEvent -= value;
            }
        }

        public event EventHandler<PELMEDEX.EventArgs<string>> LocationLinkClicked
        {
            add
            {
                LocationLinkClickedEvent += value;
            }

            remove
            {
                LocationLinkClickedEvent -= value;
            }
        }

        /// <summary>
        /// Hidden from the designer's property grid. Assigning a value, including null, refreshes
        /// the details pane at once.
        /// </summary>
        [Browsable(false)]
        public RelatedInteraction RelatedInteraction
        {
            get
            {
                return _RelatedInteraction;
            }

            set
            {
                _RelatedInteraction = value;
                UpdateDetailsUI();
            }
        }

        /// <summary>
        /// Replaces the whole note set and rebuilds the UI. The collection is cleared and refilled,
        /// not replaced, so the same _Notes instance stays in use once it exists. Notes without an
        /// AnnotationId are skipped. When two notes share an id, both go into _Notes but only the
        /// first one's text is cached. Passing null removes the notes and clears InteractionId,
        /// which puts the control into its disabled state.
        /// </summary>
        public void SetNotes(ReadOnlyCollection<AnnotationView> notes)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (notes != null)
                {
                    if (_Notes != null)
                    {
                        TraceTopics.RelatedInteractions.note("Clearing _Notes.");
                        _Notes.Clear();
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.status("Creating _Notes object before adding notes to it (because it is null).");
                        _Notes = new Collection<AnnotationView>();
                    }

                    TraceTopics.RelatedInteractions.note("Clearing the original notes cache.");
                    _OriginalNotes.Clear();

                    TraceTopics.RelatedInteractions.note("Adding {} notes to _Notes.", notes.Count);

                    foreach (AnnotationView note in notes)
                    {
                        if (note.AnnotationId != null)
                        {
                            TraceTopics.RelatedInteractions.note("Adding note with id {} and text {} to _Notes.", note.AnnotationId.Value, note.Text);
                            _Notes.Add(note);

                            if (!_OriginalNotes.ContainsKey(note.AnnotationId.Value))
                            {
                                _OriginalNotes.Add(note.AnnotationId.Value, note.Text);
                            }
                        }
                    }
                }
                else
                {
                    TraceTopics.RelatedInteractions.status("Setting _Notes to null.");
                    _Notes = null;

                    TraceTopics.RelatedInteractions.status("Setting _Interaction to null.");
                    _InteractionId = null;
                }

                UpdateUI();
            }
        }

        /// <summary>
        /// Returns the note shown in the combo box only when a real note is selected (index above
        /// 0) and it has both an AnnotationId and an IsPrivate value. In every other case it
        /// returns null.
        /// </summary>
        public AnnotationView SelectedNote
        {
            get
            {
                if (_NotesComboBox.SelectedIndex > 0)
                {
                    AnnotationView note = _NotesComboBox.Items[_NotesComboBox.SelectedIndex] as AnnotationView;

                    if (note != null)
                    {
                        if (note.AnnotationId != null)
                        {
                            if (note.IsPrivate != null)
                            {
                                return note;
                            }
                        }
                    }

                    return null;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Reports the inverse of the "public" checkbox, so a checked box means the value is false.
        /// </summary>
        public bool IsPrivate
        {
            get
            {
                return !_NoteIsPublicCheckBox.Checked;
            }
        }

        public string InteractionId
        {
            get
            {
                return _InteractionId;
            }
            set
            {
                _InteractionId = value;
            }
        }

        public INoteActions NoteActions
        {
            get
            {
                return _NoteActions;
            }

            set
            {
                _NoteActions = value;
            }
        }

        /// <summary>
        /// Adds one note received from elsewhere and rebuilds the UI with the new note selected. It
        /// needs _Notes to exist, meaning SetNotes was first called with a non-null collection;
        /// otherwise the Add throws, and the exception is traced but not rethrown.
        /// </summary>
        public void AddNote(AnnotationView note)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in AddNote.  Invoking now.");
                    this.Invoke(new Action<AnnotationView>(AddNote), note);
                }
                else
                {
                    try
                    {
                        if (note != null)
                        {
                            TraceTopics.RelatedInteractions.verbose("Locking _NotesLock so the new note can be added to the _Notes collection.");
                            lock (_NotesLock)
                            {
                                if (note.AnnotationId != null)
                                {
                                    TraceTopics.RelatedInteractions.status("Adding new note with id {} to the _Notes collection.", note.AnnotationId.Value);
                                    this._Notes.Add(note);
                                    // Unlike SetNotes, the indexer is used here, so a note whose
                                    // id is already cached overwrites the cached text instead of
                                    // being ignored.
                                    _OriginalNotes[note.AnnotationId.Value] = note.Text;
                                    _AddedNote = true;
                                }
                                else
                                {
                                    TraceTopics.RelatedInteractions.status("NOT adding new note to the _Notes collection because it's id was null.");
                                }
                            }

                            TraceTopics.RelatedInteractions.verbose("Calling UpdateUI().");
                            UpdateUI();
                        }
                        else
                        {
                            TraceTopics.RelatedInteractions.status("NOT adding new note because the note object was null.");
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Applies a changed note's privacy and text to the matching combo entry, and records that
        /// text as the new original. Ids that are not in _OriginalNotes or not in the combo are
        /// ignored. The text box is not rewritten here, so a new text appears the next time the
        /// note is selected.
        /// </summary>
        public void UpdateNote(AnnotationView note)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in UpdateNote.  Invoking now.");
                    this.Invoke(new Action<AnnotationView>(UpdateNote), note);
                }
                else
                {
                    try
                    {
                        if (note != null)
                        {
                            if (note.AnnotationId != null)
                            {
                                if (_OriginalNotes.ContainsKey(note.AnnotationId.Value))
                                {
                                    AnnotationView noteInComboBox = FindNoteInComboBoxFromId(note.AnnotationId.Value);

                                    if (noteInComboBox != null)
                                    {
                                        noteInComboBox.IsPrivate = note.IsPrivate;
                                        noteInComboBox.Text = note.Text;
                                        _OriginalNotes[note.AnnotationId.Value] = noteInComboBox.Text;
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        /// <summary>
        /// Removes a note everywhere only when its id is positive and known. The `&amp;&amp;` means
        /// _Notes is touched only after the combo removal succeeded, and the cache entry is dropped
        /// only if both removals succeeded.
        /// </summary>
        public void DeleteNote(long noteId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in DeleteNote.  Invoking now.");
                    this.Invoke(new Action<long>(DeleteNote), noteId);
                }
                else
                {
                    try
                    {
                        if ((noteId > 0) && (_OriginalNotes.ContainsKey(noteId)))
                        {
                            if (DeleteNoteFromComboBox(noteId) && DeleteNoteFromNotesCollection(noteId))
                            {
                                _OriginalNotes.Remove(noteId);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceTopics.RelatedInteractions.exception(ex);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Shown in the designer. True means the details pane (Panel2 of the split container) is
        /// expanded; false collapses it.
        /// </summary>
        [Browsable(true)]
        public bool IsDetailsPaneVisible
        {
            get
            {
                return !_SplitContainer.Panel2Collapsed;
            }
            set
            {
                _SplitContainer.Panel2Collapsed = !value;
            }
        }

        private void _AddNoteToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                _NoteActions.AddNote();
            }
        }

        private void _DeleteNoteToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Delete is passed on only while a real note is selected, never for the root entry
                // at index 0.
                if (_NotesComboBox.SelectedIndex > 0)
                {
                    _NoteActions.DeleteNote();
                }
            }
        }

        private void _CopyNoteToolStripButton_Click(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // With the root entry selected, this copies the combined text of all notes.
                // Otherwise it copies the selected note's text.
                _NotesTextBox.SelectAll();
                _NotesTextBox.Copy();
            }
        }

        /// <summary>
        /// Writes every text change straight into the selected note object, then sets _IsDirty by
        /// comparing with its cached original while ignoring case. Example: the original "Call
        /// back" edited to "call back" is not dirty, but "Call back later" is. At index 0 nothing
        /// is written, which is why building the combined text does not change any note.
        /// </summary>
        private void _NotesTextBox_TextChanged(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (_NotesComboBox.SelectedIndex > 0)
                {
                    AnnotationView annotation = _NotesComboBox.Items[_NotesComboBox.SelectedIndex] as AnnotationView;

                    if (annotation != null)
                    {
                        if (annotation.AnnotationId != null)
                        {
                            annotation.Text = _NotesTextBox.Text;

                            if (_OriginalNotes.ContainsKey(annotation.AnnotationId.Value))
                            {
                                if (string.Equals(annotation.Text, _OriginalNotes[annotation.AnnotationId.Value], StringComparison.InvariantCultureIgnoreCase))
                                {
                                    _IsDirty = false;
                                }
                                else
                                {
                                    _IsDirty = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        private void _NotesTextBox_Leave(object sender, EventArgs e)
        {
            // _IsDirty is not cleared here. It stays true until a later text change matches the
            // original or UpdateUI runs.
            if (_IsDirty)
            {
                TraceTopics.RelatedInteractions.status("Leaving Notes Textbox.  Form is dirty, so initiating save.");
                _NoteActions.UpdateNote();
            }
            else
            {
                TraceTopics.RelatedInteractions.status("Leaving Notes Textbox.  Form is NOT dirty, NOT initiating save.");
            }
        }

        private void _IsPrivateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Skips the programmatic checkbox updates made while a note is being selected.
                if (!_ChangingIsPrivateCheckBox)
                {
                    if (_NotesComboBox.SelectedIndex >= 0)
                    {
                        AnnotationView note = _NotesComboBox.Items[_NotesComboBox.SelectedIndex] as AnnotationView;

                        if (note != null)
                        {
                            if (note.AnnotationId != null)
                            {
                                if (note.IsPrivate != null)
                                {
                                    // The trace records the note's IsPrivate value before the
                                    // change.
                                    TraceTopics.RelatedInteractions.status("Changing IsPrivate property of note with id {} to {}.",
                                        note.AnnotationId.Value, note.IsPrivate.Value);
                                    // The note object is updated first, so the save started next
                                    // sees the new privacy value.
                                    note.IsPrivate = !_NoteIsPublicCheckBox.Checked;
                                    _NoteActions.UpdateNote();
                                    return;
                                }
                            }
                        }

                        // This is reached when the selected item is the root string or lacks an id
                        // or a privacy value.
                        TraceTopics.RelatedInteractions.warning("Selected node is not null, but cannot change the IsPrivate property because note, note.AnnotationId.HasValue and/or note.IsPrivate.HasValue had a null value.");
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.warning("Selected node was null.  Not updating IsPrivate property of any notes.");
                    }
                }
            }
        }

        private void _NotesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // The root entry shows every note's text, one per line in combo order, in a
                // read-only box. Delete and the privacy checkbox are disabled because no single
                // note is selected.
                if (_NotesComboBox.SelectedIndex == 0)
                {
                    _NotesTextBox.Text = string.Empty;
                    _NotesTextBox.ReadOnly = true;

                    _DeleteToolStripButton.Enabled = false;
                    _NoteIsPublicCheckBox.Enabled = false;
                    _AddNoteToolStripButton.Enabled = true;
                    _CopyToolStripButton.Enabled = true;

                    foreach (object o in _NotesComboBox.Items)
                    {
                        if (o is AnnotationView)
                        {
                            AnnotationView note = o as AnnotationView;

                            if (note != null)
                            {
                                // Each append raises TextChanged, which ignores index 0, so no
                                // note is changed.
                                _NotesTextBox.Text += note.Text;
                                _NotesTextBox.Text += Environment.NewLine;
                            } 
                        }
                    }
                }
                else
                {
                    _NotesTextBox.ReadOnly = false;
                    _NoteIsPublicCheckBox.Enabled = true;

                    if (_NotesComboBox.SelectedIndex >= 0)
                    {
                        _DeleteToolStripButton.Enabled = true;
                        _AddNoteToolStripButton.Enabled = true;
                        _CopyToolStripButton.Enabled = true;

                        AnnotationView note = _NotesComboBox.Items[_NotesComboBox.SelectedIndex] as AnnotationView;

                        if (note != null)
                        {
                            // Setting the text raises TextChanged. That copies the same text back
                            // into the note and recomputes _IsDirty against the cached original.
                            _NotesTextBox.Text = note.Text;
                            if (note.IsPrivate != null)
                            {
                                // The guard is raised around the checkbox change so the
                                // CheckedChanged handler does not start a save for a value that
                                // came from the note itself.
                                _ChangingIsPrivateCheckBox = true;
                                _NoteIsPublicCheckBox.Checked = !note.IsPrivate.Value;
                                _ChangingIsPrivateCheckBox = false;
                            }
                        }
                        else
                        {
                            _NotesTextBox.Text = string.Empty;
                        }
                    }
                    else
                    {
                        // A negative index means nothing is selected, so all three buttons are
                        // disabled and the box is emptied.
                        _DeleteToolStripButton.Enabled = false;
                        _AddNoteToolStripButton.Enabled = false;
                        _CopyToolStripButton.Enabled = false;
                        _NotesTextBox.Text = string.Empty;
                    }
                }
            }
        }

        private void _InternalPartyValueLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Both the interaction and the party are checked for null before the party's
                // IndividualId is raised.
                if (this.RelatedInteraction != null)
                {
                    if (this.RelatedInteraction.InternalParty != null)
                    {
                        OnContactLinkClicked(this.RelatedInteraction.InternalParty.IndividualId);
                    }
                }
            }
        }

        private void _ExternalPartyValueLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.RelatedInteraction != null)
                {
                    if (this.RelatedInteraction.ExternalParty != null)
                    {
                        OnContactLinkClicked(this.RelatedInteraction.ExternalParty.IndividualId);
                    }
                }
            }
        }

        private void _OrganizationValueLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.RelatedInteraction != null)
                {
                    // Raises the organization event with ExternalOrganizationId. Only the
                    // interaction itself is checked for null.
                    OnOrganizationLinkClicked(this.RelatedInteraction.ExternalOrganizationId);
                }
            }
        }

        private void _LocationValueLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                if (this.RelatedInteraction != null)
                {
                    // Raises the location event with ExternalLocationId, in the same way as the
                    // organization link.
                    OnLocationLinkClicked(this.RelatedInteraction.ExternalLocationId);
                }
            }
        }
    }
}
