/*
 * A WinForms user control that lists related interactions in a read-only, single-selection grid
 * and turns user actions on it into events that carry string IDs. Setting Interactions or calling
 * Clear rebuilds every row in UpdateUI on the UI thread. Each row keeps its RelatedInteraction in
 * its Tag, so the click, double-click, context-menu and selection handlers can read the item back
 * and raise the matching event. The Image column shows a composite bitmap of type, recording,
 * survey and notes icons, with a matching tooltip. Right-clicking a column header shows a menu of
 * the resizable columns; that menu is rebuilt whenever ProfileNamespace is set, which also creates
 * the ColumnPersistence for the grid.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.Common.UI.CustomControls.Table;
using PELMEDEX.IceLib.Tracker;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Desktop.FilterGrid;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public class RelatedInteractionsListView : UserControl, IRelatedInteractionsView
    {
        /// <summary>
        /// Cached ID of the selected row, read from the InteractionIdColumn cell in the
        /// SelectionChanged handler. Clear resets it to null; it is not reset when the selection
        /// merely becomes empty.
        /// </summary>
        private string _SelectedInteractionId;
        /// <summary>
        /// The items currently shown; UpdateUI rebuilds the grid from this collection, and null
        /// yields an empty grid.
        /// </summary>
        private Collection<RelatedInteraction> _Interactions;
        /// <summary>
        /// Assigned only in the ProfileNamespace setter, so it stays null until that property is
        /// set.
        /// </summary>
        private ColumnPersistence _ColumnPersistence;
        private string _ProfileNamespace;
        /// <summary>
        /// These four indices must match the column order passed to Columns.AddRange in
        /// InitializeComponent (0 ID, 1 image, 2 date, 3 duration, 4 internal party, 5 external
        /// party, 6 role, 7 organization, 8 location). They are compared with
        /// DataGridViewCellEventArgs.ColumnIndex, which is the collection index and not the display
        /// position, so users dragging columns around does not break them.
        /// </summary>
        private const int INTERNAL_PARTY_COLUMN_INDEX = 4;
        private const int EXTERNAL_PARTY_COLUMN_INDEX = 5;
        private const int ORGANIZATION_COLUMN_INDEX = 7;
        private const int LOCATION_COLUMN_INDEX = 8;
        /// <summary>
        /// Used by the ProfileNamespace setter when it is given null or an empty string.
        /// </summary>
        private readonly string _ProfileNamespaceDefault = "Related Interactions Default Profile Namespace";
        private readonly string _StateKey = "RelatedInteractionsListView";
        /// <summary>
        /// TimeSpan ticks are 100 nanoseconds, so multiplying by ten million treats
        /// RelatedInteraction.Duration as whole seconds; for example 90 gives 900,000,000 ticks,
        /// shown as 00:01:30.
        /// </summary>
        private readonly int _TimeSpanMultiplier = 10000000;
        /// <summary>
        /// These must equal the Name values given to the columns in InitializeComponent, because
        /// UpdateUI looks cells up by these strings.
        /// </summary>
        private readonly string Columns_ImageColumn = "ImageColumn";
        private readonly string Columns_InternalPartyColumn = "InternalPartyColumn";
        private readonly string Columns_ExternalPartyColumn = "ExternalPartyColumn";
        /// <summary>
        /// Placeholder display name that FormatParticipantDisplayName replaces with the localized
        /// unknown-name text; the match ignores case.
        /// </summary>
        private readonly string UnknownNameString = "%0UNKNOWNNAME0%";
        /// <summary>
        /// The row bitmap holds up to four 16-pixel icons side by side (type, recording, survey,
        /// notes), so 4 x 16 = 64 pixels is exactly the width needed.
        /// </summary>
        private readonly int BitmapHeight = 16;
        private readonly int BitmapWidth = 64;
        private readonly int BitmapInterval = 16;

        private IContainer components;
        private DataGridView _DataGridView;
        private ContextMenuStrip _RowsContextMenuStrip;
        private ToolStripMenuItem _InteractionDetailsToolStripMenuItem;
        private ToolStripMenuItem playRecordingToolStripMenuItem;
        private ContextMenuStrip _ColumnHeaderContextMenuStrip;
        private DataGridViewTextBoxColumn InteractionIdColumn;
        private DataGridViewImageColumn ImageColumn;
        private DataGridViewTextBoxColumn DateColumn;
        private DataGridViewTextBoxColumn ColumnDuration;
        private DataGridViewLinkWithImageColumn InternalPartyColumn;
        private DataGridViewLinkWithImageColumn ExternalPartyColumn;
        private DataGridViewTextBoxColumn ExternalPartyRoleColumn;
        private DataGridViewLinkColumn OrganizationColumn;
        private DataGridViewLinkColumn LocationColumn;
        private DataGridViewTextBoxColumn SurveyScoreColumn;
        private DataGridViewTextBoxColumn WrapupCodeColumn;
        private DataGridViewTextBoxColumn AccountCodeColumn;
        private DataGridViewFillerColumn FillerColumn;

        /// <summary>
        /// Constructor.
        /// </summary>
        public RelatedInteractionsListView()
        {
            // InitializeComponent must run first, because InitializeContextMenu reads
            // _DataGridView.Columns and _ColumnHeaderContextMenuStrip, which are created there.
            InitializeComponent();
            InitializeContextMenu();
        }

        /// <summary>
        /// Gets and sets the profile namespace to use when reading and writing
        /// column settings.
        /// </summary>
        public string ProfileNamespace
        {
            get
            {
                return _ProfileNamespace;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // Null or empty falls back to the default, so ColumnPersistence is never built
                    // with an empty namespace.
                    _ProfileNamespace = _ProfileNamespaceDefault;
                }
                else
                {
                    _ProfileNamespace = value;
                }

                // A new ColumnPersistence replaces any earlier one each time the property is set.
                // It receives the grid, the filler column name, the namespace and the fixed state
                // key.
                _ColumnPersistence = new ColumnPersistence(_DataGridView, FillerColumn.Name, _ProfileNamespace, _StateKey);
                // Rebuilds the header menu after the new persistence object exists. Because
                // InitializeContextMenu clears the strip first, repeated sets do not duplicate
                // items.
                InitializeContextMenu();
            }
        }

        /// <summary>
        /// Initializes the column header context menu.
        /// </summary>
        private void InitializeContextMenu()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Clearing first makes the method repeatable; both the constructor and the
                // ProfileNamespace setter call it.
                _ColumnHeaderContextMenuStrip.Items.Clear();
                foreach (DataGridViewColumn dataGridViewColumn in _DataGridView.Columns)
                {
                    // Columns marked Resizable = False are left out of the menu. With the settings
                    // in InitializeComponent these are InteractionIdColumn, ImageColumn and
                    // FillerColumn; every other column is NotSet, which differs from False, so
                    // each of them gets an item.
                    if (dataGridViewColumn.Resizable != DataGridViewTriState.False)
                    {
                        // Each item wraps its column and takes the column's header text and name,
                        // one item per eligible column in collection order.
                        ColumnToolStripItem menuItem = new ColumnToolStripItem(dataGridViewColumn);
                        menuItem.Text = dataGridViewColumn.HeaderText;
                        menuItem.Name = dataGridViewColumn.Name;
                        _ColumnHeaderContextMenuStrip.Items.AddRange(new ToolStripItem[] { menuItem });
                    }
                }
            }
        }

        private void OnSelectedInteractionChanged(string interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // Copying the delegate to a local before the null check means an unsubscribe
                    // on another thread between the check and the call cannot leave a null to
                    // invoke. The same pattern is used by every On... raiser below.
                    EventHandler<EventArgs<string>> handler = SelectedInteractionChanged;
                    if (handler != null)
                    {
                        TraceTopics.RelatedInteractions.note("Invoking event handlers for the SelectedInteractionChanged event.");
                        handler(this, new EventArgs<string>(interactionId));
                    }
                }
                catch (Exception e)
                {
                    // A subscriber that throws is logged and swallowed, so the exception does not
                    // escape into the grid's event handling. Any subscribers after it in the
                    // invocation list are not called.
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the SelectedInteractionChanged event handlers.");
                }
            }
        }

        private void OnContactLinkClicked(string individualId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    EventHandler<EventArgs<string>> handler = ContactLinkClicked;
                    if (handler != null)
                    {
                        TraceTopics.RelatedInteractions.note("Invoking event handlers for the ContactLinkClicked event.");
                        handler(this, new EventArgs<string>(individualId));
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the ContactLinkClicked event handlers.");
                }
            }
        }

        private void OnOrganizationLinkClicked(string organizationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    EventHandler<EventArgs<string>> handler = OrganizationLinkClicked;
                    if (handler != null)
                    {
                        TraceTopics.RelatedInteractions.note("Invoking event handlers for the OrganizationLinkClicked event.");
                        handler(this, new EventArgs<string>(organizationId));
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the OrganizationLinkClicked event handlers.");
                }
            }
        }

        private void OnLocationLinkClicked(string locationId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    EventHandler<EventArgs<string>> handler = LocationLinkClicked;
                    if (handler != null)
                    {
                        TraceTopics.RelatedInteractions.note("Invoking event handlers for the LocationLinkClicked event.");
                        handler(this, new EventArgs<string>(locationId));
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the LocationLinkClicked event handlers.");
                }
            }
        }

        private void OnInteractionDoubleClicked(string interactionId)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    EventHandler<EventArgs<string>> handler = InteractionDoubleClicked;
                    if (handler != null)
                    {
                        TraceTopics.RelatedInteractions.note("Invoking event handlers for the InteractionDoubleClicked event.");
                        handler(this, new EventArgs<string>(interactionId));
                    }
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while invoking the InteractionDoubleClicked event handlers.");
                }
            }
        }

        private void UpdateUI()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Called from the Interactions setter, possibly off the UI thread. BeginInvoke
                // queues the rebuild without blocking the caller, and the queued call re-enters
                // here on the UI thread.
                if (InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in UpdateUI().  Invoking now.");
                    BeginInvoke(new MethodInvoker(UpdateUI));
                    return;
                }

                // Rows are always cleared, so a null _Interactions leaves the grid empty.
                _DataGridView.Rows.Clear();
                if (_Interactions != null)
                {
                    try
                    {
                        // If any item throws, the catch below stops the loop; rows added before
                        // the failure stay in the grid and the rest are skipped.
                        foreach (RelatedInteraction interaction in _Interactions)
                        {
                            // Duration is turned into ticks with _TimeSpanMultiplier, so the
                            // Duration column shows a TimeSpan.
                            TimeSpan interactionTimeSpan = new TimeSpan(_TimeSpanMultiplier * interaction.Duration);
                            DateOrTime interactionStartDateTime = new DateOrTime(interaction.StartDateTime);

                            // Twelve values fill columns 0 to 11 in AddRange order; FillerColumn,
                            // the thirteenth, gets no value.
                            object[] columns = new object[12];
                            columns[0] = interaction.InteractionId;
                            // A new bitmap is built for each row on every rebuild and handed to
                            // the image cell.
                            columns[1] = GetRowBitmap(interaction);
                            columns[2] = interactionStartDateTime;
                            columns[3] = interactionTimeSpan;
                            // These plain names are set first and then replaced below by
                            // TextWithImageCellData values for the same two cells.
                            columns[4] = FormatParticipantDisplayName(interaction.InternalParty.DisplayName);
                            columns[5] = FormatParticipantDisplayName(interaction.ExternalParty.DisplayName);
                            columns[6] = StringHelpers.RoleTypeToString(interaction.ExternalParty.Role);
                            columns[7] = interaction.ExternalOrganizationName;
                            columns[8] = interaction.ExternalLocationName;
                            // An empty string stands in for the score when the interaction has no
                            // survey, so the column shows nothing rather than a default score.
                            columns[9] = interaction.HasSurvey ? interaction.SurveyScore.ToString() : string.Empty;
                            columns[10] = interaction.ExternalWrapupCode;
                            columns[11] = interaction.AccountCode;

                            // Rows.Add returns the new row's index, which is needed to reach its
                            // cells and Tag right away.
                            int rowIndex = _DataGridView.Rows.Add(columns);

                            DataGridViewImageCell imageCell = _DataGridView.Rows[rowIndex].Cells[Columns_ImageColumn] as DataGridViewImageCell;
                            if (imageCell != null)
                            {
                                // The tooltip describes the same flags that GetRowBitmap draws as
                                // icons.
                                imageCell.ToolTipText = GetToolTipText(interaction);
                            }

                            DataGridViewLinkWithImageCell internalPartyCell = _DataGridView.Rows[rowIndex].Cells[Columns_InternalPartyColumn] as DataGridViewLinkWithImageCell;
                            DataGridViewLinkWithImageCell externalPartyCell = _DataGridView.Rows[rowIndex].Cells[Columns_ExternalPartyColumn] as DataGridViewLinkWithImageCell;

                            if (internalPartyCell != null)
                            {
                                Image internalPartyPresenceImage = null;
                                // The party cell value becomes text plus an image; the image is
                                // null here, so the cell carries no presence picture.
                                TextWithImageCellData internalPartyCellData = new TextWithImageCellData(internalPartyPresenceImage, FormatParticipantDisplayName(interaction.InternalParty.DisplayName));
                                internalPartyCell.Value = internalPartyCellData;
                            }

                            if (externalPartyCell != null)
                            {
                                Image externalPartyPresenceImage = null;
                                TextWithImageCellData externalPartyCellData = new TextWithImageCellData(externalPartyPresenceImage, FormatParticipantDisplayName(interaction.ExternalParty.DisplayName));
                                externalPartyCell.Value = externalPartyCellData;
                            }

                            // The Tag is what every click, menu and selection handler reads back
                            // to find the row's RelatedInteraction.
                            _DataGridView.Rows[rowIndex].Tag = interaction;
                        }

                        // Rows added one by one are not kept in order, so an active sort is
                        // reapplied to the same column in the same direction after the rebuild.
                        if (_DataGridView.SortOrder != SortOrder.None)
                        {
                            _DataGridView.Sort(_DataGridView.SortedColumn, (_DataGridView.SortOrder == SortOrder.Ascending ? ListSortDirection.Ascending : ListSortDirection.Descending));
                        }
                    }
                    catch (Exception e)
                    {
                        TraceTopics.RelatedInteractions.exception(e, "Caught an exception while adding related interactions to the DataGridView.");
                    }
                }
            }
        }

        /// <summary>
        /// Gets the tooltip text for the related interaction's Image column cell.
        /// </summary>
        /// <param name="interaction">The related interaction.</param>
        /// <returns>The tooltip text.</returns>
        private string GetToolTipText(RelatedInteraction interaction)
        {
            string typeTooltipFormatString = null;
            string interactionTypeString = null;
            string toolTipText = string.Empty;

            // A null interaction yields an empty tooltip without entering the try block.
            if (interaction == null)
            {
                return string.Empty;
            }

            try
            {
                InteractionType baseInteractionType = ((InteractionType)interaction.InteractionType);

                // Recording is tested before survey and survey before notes, so each of the eight
                // flag combinations maps to exactly one resource format. For example, recording
                // and notes without a survey selects ToolTipRecordingAndNotes.
                if (interaction.HasRecording && interaction.HasSurvey && interaction.HasNotes)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipRecordingAndSurveyAndNotes;
                }
                else if (interaction.HasRecording && interaction.HasSurvey)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipRecordingAndSurvey;
                }
                else if (interaction.HasRecording && interaction.HasNotes)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipRecordingAndNotes;
                }
                else if (interaction.HasRecording)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipRecordingOnly;
                }
                else if (interaction.HasSurvey && interaction.HasNotes)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipSurveyAndNotes;
                }
                else if (interaction.HasSurvey)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipSurveyOnly;
                }
                else if (interaction.HasNotes)
                {
                    typeTooltipFormatString = ResourcesEx.ToolTipNotesOnly;
                }
                else
                {
                    // With no flags set, the tooltip is only the interaction type name.
                    typeTooltipFormatString = "{0}";
                }

                // Any value outside the five known types falls back to the unknown-type text.
                switch (baseInteractionType)
                {
                    case InteractionType.Call:
                        interactionTypeString = ResourcesEx.Call;
                        break;
                    case InteractionType.Email:
                        interactionTypeString = ResourcesEx.Email;
                        break;
                    case InteractionType.Chat:
                        interactionTypeString = ResourcesEx.Chat;
                        break;
                    case InteractionType.Fax:
                        interactionTypeString = ResourcesEx.Fax;
                        break;
                    case InteractionType.Generic:
                        interactionTypeString = ResourcesEx.Generic;
                        break;
                    default:
                        interactionTypeString = ResourcesEx.UnknownInteractionType;
                        break;
                }

                // The chosen format gets the type name as its {0} argument. A format error is
                // logged below and the tooltip stays empty.
                toolTipText = string.Format(CultureInfo.CurrentCulture, typeTooltipFormatString, interactionTypeString);
            }
            catch (Exception e)
            {
                TraceTopics.RelatedInteractions.exception(e, "Caught an exception while formating the cell tooltip text.");
            }

            return toolTipText;
        }

        /// <summary>
        /// Gets the Image column cell bitmap for the specified related interaction.
        /// </summary>
        /// <param name="interaction">The related interaction.</param>
        /// <returns>The Image column bitmap.</returns>
        private Bitmap GetRowBitmap(RelatedInteraction interaction)
        {
            // The caller takes ownership of the bitmap; only the Graphics object is disposed by
            // the using block.
            Bitmap bitmap = new Bitmap(BitmapWidth, BitmapHeight);
            int x = 0;

            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                try
                {
                    // The type icon always takes the first 16-pixel slot. Generic and unknown
                    // types share the same image.
                    InteractionType baseInteractionType = ((InteractionType)interaction.InteractionType);

                    switch (baseInteractionType)
                    {
                        case InteractionType.Call:
                            graphics.DrawImage(ResourcesEx.CallImage, x, 0);
                            x += BitmapInterval;
                            break;
                        case InteractionType.Email:
                            graphics.DrawImage(ResourcesEx.EmailImage, x, 0);
                            x += BitmapInterval;
                            break;
                        case InteractionType.Chat:
                            graphics.DrawImage(ResourcesEx.ChatImage, x, 0);
                            x += BitmapInterval;
                            break;
                        case InteractionType.Fax:
                            graphics.DrawImage(ResourcesEx.FaxImage, x, 0);
                            x += BitmapInterval;
                            break;
                        case InteractionType.Generic:
                            graphics.DrawImage(ResourcesEx.InteractionsImage, x, 0);
                            x += BitmapInterval;
                            break;
                        default:
                            graphics.DrawImage(ResourcesEx.InteractionsImage, x, 0);
                            x += BitmapInterval;
                            break;
                    }

                    // Each optional icon goes into the next free slot. An email with only a
                    // survey, for example, draws email at x = 0 and survey at x = 16, leaving the
                    // last two slots empty.
                    if (interaction.HasRecording)
                    {
                        graphics.DrawIcon(ResourcesEx.RecordingIcon, x, 0);
                        x += BitmapInterval;
                    }

                    if (interaction.HasSurvey)
                    {
                        graphics.DrawImage(ResourcesEx.SurveyImage, x, 0);
                        x += BitmapInterval;
                    }
                    // Notes is the last possible icon, so x is not advanced after it.
                    if (interaction.HasNotes)
                    {
                        graphics.DrawIcon(ResourcesEx.NoteIcon, x, 0);
                    }

                    return bitmap;
                }
                catch (Exception e)
                {
                    TraceTopics.RelatedInteractions.exception(e, "Caught an exception while creating the row bitmap.");
                    // On failure the bitmap is still returned with whatever was drawn before the
                    // exception, so the row still gets an image. This includes a null interaction,
                    // which fails at the first property read.
                    return bitmap;
                }
            }
        }

        private string FormatParticipantDisplayName(string name)
        {
            // A null name does not match and is returned unchanged.
            if (string.Equals(name, UnknownNameString, StringComparison.InvariantCultureIgnoreCase))
            {
                return ResourcesEx.UnknownNameString;
            }

            return name;
        }

        private void _DataGridView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // A row index of -1 is the header row, which has no Tag, so header clicks are
                    // ignored.
                    if (e != null && e.RowIndex >= 0)
                    {
                        RelatedInteraction relatedInteraction = _DataGridView.Rows[e.RowIndex].Tag as RelatedInteraction;
                        if (relatedInteraction != null)
                        {
                            // Only the four link columns raise events. Both party columns raise
                            // ContactLinkClicked, differing only in which party's IndividualId
                            // they pass.
                            switch (e.ColumnIndex)
                            {
                                case INTERNAL_PARTY_COLUMN_INDEX:
                                    OnContactLinkClicked(relatedInteraction.InternalParty.IndividualId);
                                    break;
                                case EXTERNAL_PARTY_COLUMN_INDEX:
                                    OnContactLinkClicked(relatedInteraction.ExternalParty.IndividualId);
                                    break;
                                case ORGANIZATION_COLUMN_INDEX:
                                    OnOrganizationLinkClicked(relatedInteraction.ExternalOrganizationId);
                                    break;
                                case LOCATION_COLUMN_INDEX:
                                    OnLocationLinkClicked(relatedInteraction.ExternalLocationId);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    TraceTopics.RelatedInteractions.exception(exp, "Caught an exception processing a cell content click in the related interactions data grid view.");
                }
            }
        }

        private void _DataGridView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Only left double-clicks count; other buttons are ignored.
                if (e != null && e.Button == MouseButtons.Left)
                {
                    try
                    {
                        // Hit testing limits the action to data cells, so double-clicks on headers
                        // or empty grid space do nothing.
                        DataGridView.HitTestInfo hit = _DataGridView.HitTest(e.X, e.Y);
                        if (hit.Type == DataGridViewHitTestType.Cell)
                        {
                            // The row under the pointer is selected before the event is raised,
                            // which also updates _SelectedInteractionId through the
                            // SelectionChanged handler.
                            _DataGridView.Rows[hit.RowIndex].Selected = true;
                            RelatedInteraction relatedInteraction = _DataGridView.Rows[hit.RowIndex].Tag as RelatedInteraction;
                            if (relatedInteraction != null)
                            {
                                OnInteractionDoubleClicked(relatedInteraction.InteractionId);
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while processing a mouse double-click on the related interactions data grid view.");
                    }
                }
            }
        }

        private void _DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // Only link cells are recolored: white on a selected row, blue otherwise. The
                    // color is reset on every formatting pass, so it follows the selection as it
                    // moves.
                    if (_DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewLinkCell)
                    {
                        DataGridViewLinkCell linkCell = _DataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewLinkCell;
                        if (linkCell != null)
                        {
                            if (linkCell.Selected)
                            {
                                linkCell.LinkColor = Color.White;
                                linkCell.VisitedLinkColor = Color.White;
                            }
                            else
                            {
                                linkCell.LinkColor = Color.Blue;
                                linkCell.VisitedLinkColor = Color.Blue;
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while processing a cell formatting event in the related interactions data grid view.");
                }
            }
        }

        private void _DataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Only right clicks open a menu; left clicks fall through to the grid's normal
                // handling.
                if (e != null && e.Button == MouseButtons.Right)
                {
                    try
                    {
                        DataGridView.HitTestInfo hit = _DataGridView.HitTest(e.X, e.Y);
                        if (hit == null)
                        {
                            return;
                        }
                        else if (hit.Type == DataGridViewHitTestType.ColumnHeader)
                        {
                            // Over a header, the column menu built by InitializeContextMenu is
                            // shown at the pointer.
                            _ColumnHeaderContextMenuStrip.Show(_DataGridView, new Point(e.X, e.Y));
                        }
                        else if (hit.Type == DataGridViewHitTestType.Cell)
                        {
                            // The clicked row is selected first, so the row menu's actions, which
                            // read SelectedRows[0], act on the row under the pointer.
                            _DataGridView.Rows[hit.RowIndex].Selected = true;
                            _RowsContextMenuStrip.Show(_DataGridView, new Point(e.X, e.Y));
                        }
                    }
                    catch (Exception exp)
                    {
                        TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while processing a mouse click event in the related interactions data grid view.");
                    }
                }
            }
        }

        private void _InteractionPropertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // MultiSelect is false, so SelectedRows holds at most one row. The details
                    // menu item raises the same InteractionDoubleClicked event as a double-click,
                    // so both paths reach the same subscribers.
                    if (_DataGridView.SelectedRows.Count > 0)
                    {
                        RelatedInteraction relatedInteraction = _DataGridView.SelectedRows[0].Tag as RelatedInteraction;
                        if (relatedInteraction != null)
                        {
                            OnInteractionDoubleClicked(relatedInteraction.InteractionId);
                        }
                    }
                    else
                    {
                        TraceTopics.RelatedInteractions.status("No interaction is selected.  Not firing InteractionDoubleClicked event.");
                    }
                }
                catch (Exception exp)
                {
                    TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while processing an interaction properties context menu item selection.");
                }
            }
        }

        private void _DataGridView_SelectionChanged(object sender, EventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // When the selection becomes empty, nothing is raised and the cached ID keeps
                    // its last value.
                    if (_DataGridView.SelectedRows.Count > 0)
                    {
                        try
                        {
                            // The ID is read from the InteractionIdColumn cell, not from the row
                            // Tag. A null cell value throws here and is logged by the inner catch,
                            // leaving the cached ID and event untouched.
                            _SelectedInteractionId = _DataGridView.SelectedRows[0].Cells[InteractionIdColumn.Name].Value.ToString();
                            OnSelectedInteractionChanged(_SelectedInteractionId);
                        }
                        catch (Exception exp)
                        {
                            TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while extracting the interaction id of the selected row.");
                        }
                    }
                }
                catch (Exception exp)
                {
                    TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while processing a selection changed event in the related interactions data grid view.");
                }
            }
        }

        private void _DataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e)
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                try
                {
                    // Only the date column gets a comparison; its cells hold DateOrTime objects,
                    // converted with the current culture. The result is 1 when the first date is
                    // later, -1 otherwise (including equal dates), and 0 when either value is not
                    // a DateOrTime.
                    if (e.Column == DateColumn)
                    {
                        DateOrTime date1 = e.CellValue1 as DateOrTime;
                        DateOrTime date2 = e.CellValue2 as DateOrTime;

                        if (date1 == null || date2 == null)
                        {
                            e.SortResult = 0;
                        }
                        else if (date1.ToDateTime(CultureInfo.CurrentCulture) > date2.ToDateTime(CultureInfo.CurrentCulture))
                        {
                            e.SortResult = 1;
                        }
                        else
                        {
                            e.SortResult = -1;
                        }
                    }
                }
                catch (Exception exp)
                {
                    TraceTopics.RelatedInteractions.exception(exp, "Caught an exception while sorting the DataGridView.");
                }
            }
        }

        #region Event Definitions

        /// <summary>
        /// Each event carries a single string: an interaction ID, an individual ID, an organization
        /// ID or a location ID. SelectedInteractionChanged can carry null when the list is cleared.
        /// </summary>
        public event EventHandler<EventArgs<string>> SelectedInteractionChanged;
        public event EventHandler<EventArgs<string>> ContactLinkClicked;
        public event EventHandler<EventArgs<string>> OrganizationLinkClicked;
        public event EventHandler<EventArgs<string>> LocationLinkClicked;
        public event EventHandler<EventArgs<string>> InteractionDoubleClicked;

        #endregion
        #region IRelatedInteractionsView Members

        /// <summary>
        /// Clears the list view of all related interactions.
        /// </summary>
        public void Clear()
        {
            using (TraceTopics.RelatedInteractions.scope())
            {
                // Unlike UpdateUI, this uses the blocking Invoke, so the caller returns only after
                // the grid has been cleared on the UI thread.
                if (InvokeRequired)
                {
                    TraceTopics.RelatedInteractions.status("Invoke is required in RelatedInteractionsListView.Clear().  Invoking now.");
                    Invoke(new MethodInvoker(Clear));
                    return;
                }

                TraceTopics.RelatedInteractions.note("Setting _DataGridView.DataBindings to null.");
                // Rows are added manually in UpdateUI rather than through binding, so setting
                // DataSource to null only detaches any binding; removing the rows is UpdateUI's
                // job.
                _DataGridView.DataSource = null;

                TraceTopics.RelatedInteractions.note("Setting _SelectedInteractionId to null.");
                _SelectedInteractionId = null;

                TraceTopics.RelatedInteractions.note("Setting _Interactions to null.");
                // Nulling the collection before UpdateUI makes the rebuild clear the rows and add
                // nothing back.
                _Interactions = null;

                UpdateUI();
                // Subscribers are told explicitly that nothing is selected, because the
                // SelectionChanged handler raises nothing when no row is selected.
                OnSelectedInteractionChanged(null);
            }
        }

        /// <summary>
        /// Gets the ID of the selected interaction.
        /// </summary>
        public string SelectedInteractionId
        {
            get
            {
                return _SelectedInteractionId;
            }
        }

        [Browsable(false)]
        public Collection<RelatedInteraction> Interactions
        {
            get
            {
                return _Interactions;
            }
            set
            {
                // In the designer the value is neither stored nor rendered. At run time every set,
                // even with the same collection, triggers a full rebuild.
                if (!DesignMode)
                {
                    _Interactions = value;
                    UpdateUI();
                }
            }
        }

        [Browsable(false)]
        public RelatedInteraction SelectedRelatedInteraction
        {
            get
            {
                // Unlike SelectedInteractionId, which is cached, this reads the selected row's Tag
                // live, and returns null when no row is selected.
                if (_DataGridView.SelectedRows.Count > 0)
                {
                    return _DataGridView.SelectedRows[0].Tag as RelatedInteraction;
                }

                return null;
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // components owns the two context menu strips created with it; the grid itself is a
            // child control and is disposed by the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid and its thirteen columns. The order passed to Columns.AddRange fixes the
        /// indices used by the *_COLUMN_INDEX constants and by UpdateUI's value array. The grid is
        /// set to read-only, single-selection, full-row select, with column reordering allowed and
        /// row headers hidden, and it wires up all six grid event handlers. BeginInit and
        /// SuspendLayout are paired with EndInit and ResumeLayout at the end, so layout is not
        /// applied while columns are still being set up.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            DataGridViewCellStyle alternatingRowsCellStyle = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RelatedInteractionsListView));
            DataGridViewCellStyle internalPartyCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle externalPartyCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle surveyScoreCellStyle = new DataGridViewCellStyle();
            _DataGridView = new DataGridView();
            _RowsContextMenuStrip = new ContextMenuStrip(components);
            _InteractionDetailsToolStripMenuItem = new ToolStripMenuItem();
            playRecordingToolStripMenuItem = new ToolStripMenuItem();
            _ColumnHeaderContextMenuStrip = new ContextMenuStrip(components);
            InteractionIdColumn = new DataGridViewTextBoxColumn();
            ImageColumn = new DataGridViewImageColumn();
            DateColumn = new DataGridViewTextBoxColumn();
            ColumnDuration = new DataGridViewTextBoxColumn();
            InternalPartyColumn = new DataGridViewLinkWithImageColumn();
            ExternalPartyColumn = new DataGridViewLinkWithImageColumn();
            ExternalPartyRoleColumn = new DataGridViewTextBoxColumn();
            OrganizationColumn = new DataGridViewLinkColumn();
            LocationColumn = new DataGridViewLinkColumn();
            SurveyScoreColumn = new DataGridViewTextBoxColumn();
            WrapupCodeColumn = new DataGridViewTextBoxColumn();
            AccountCodeColumn = new DataGridViewTextBoxColumn();
            FillerColumn = new DataGridViewFillerColumn();
            ((ISupportInitialize)_DataGridView).BeginInit();
            _RowsContextMenuStrip.SuspendLayout();
            SuspendLayout();
            // 
            // _DataGridView
            // 
            _DataGridView.AllowUserToAddRows = false;
            _DataGridView.AllowUserToDeleteRows = false;
            _DataGridView.AllowUserToOrderColumns = true;
            _DataGridView.AllowUserToResizeRows = false;
            alternatingRowsCellStyle.BackColor = SystemColors.Info;
            alternatingRowsCellStyle.ForeColor = SystemColors.ControlText;
            _DataGridView.AlternatingRowsDefaultCellStyle = alternatingRowsCellStyle;
            _DataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _DataGridView.BackgroundColor = SystemColors.Window;
            _DataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            _DataGridView.Columns.AddRange(new DataGridViewColumn[] {
                InteractionIdColumn,
                ImageColumn,
                DateColumn,
                ColumnDuration,
                InternalPartyColumn,
                ExternalPartyColumn,
                ExternalPartyRoleColumn,
                OrganizationColumn,
                LocationColumn,
                SurveyScoreColumn,
                WrapupCodeColumn,
                AccountCodeColumn,
                FillerColumn});
            resources.ApplyResources(_DataGridView, "_DataGridView");
            _DataGridView.MultiSelect = false;
            _DataGridView.Name = "_DataGridView";
            _DataGridView.ReadOnly = true;
            _DataGridView.RowHeadersVisible = false;
            _DataGridView.RowTemplate.Height = 18;
            _DataGridView.RowTemplate.ReadOnly = true;
            _DataGridView.RowTemplate.Resizable = DataGridViewTriState.False;
            _DataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            _DataGridView.ShowEditingIcon = false;
            _DataGridView.SortCompare += new DataGridViewSortCompareEventHandler(_DataGridView_SortCompare);
            _DataGridView.MouseClick += new MouseEventHandler(_DataGridView_MouseClick);
            _DataGridView.MouseDoubleClick += new MouseEventHandler(_DataGridView_MouseDoubleClick);
            _DataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(_DataGridView_CellFormatting);
            _DataGridView.SelectionChanged += new EventHandler(_DataGridView_SelectionChanged);
            _DataGridView.CellContentClick += new DataGridViewCellEventHandler(_DataGridView_CellContentClick);
            // 
            // _RowsContextMenuStrip
            // 
            _RowsContextMenuStrip.Items.AddRange(new ToolStripItem[] {
                _InteractionDetailsToolStripMenuItem,
                playRecordingToolStripMenuItem});
            _RowsContextMenuStrip.Name = "_ContextMenuStrip";
            resources.ApplyResources(_RowsContextMenuStrip, "_RowsContextMenuStrip");
            // 
            // _InteractionDetailsToolStripMenuItem
            // 
            resources.ApplyResources(_InteractionDetailsToolStripMenuItem, "_InteractionDetailsToolStripMenuItem");
            _InteractionDetailsToolStripMenuItem.Name = "_InteractionDetailsToolStripMenuItem";
            _InteractionDetailsToolStripMenuItem.Click += new EventHandler(_InteractionPropertiesToolStripMenuItem_Click);
            // 
            // playRecordingToolStripMenuItem
            // 
            resources.ApplyResources(playRecordingToolStripMenuItem, "playRecordingToolStripMenuItem");
            playRecordingToolStripMenuItem.Name = "playRecordingToolStripMenuItem";
            // 
            // _ColumnHeaderContextMenuStrip
            // 
            _ColumnHeaderContextMenuStrip.Name = "_ColumnHeaderContextMenuStrip";
            resources.ApplyResources(_ColumnHeaderContextMenuStrip, "_ColumnHeaderContextMenuStrip");
            // 
            // InteractionIdColumn
            // 
            InteractionIdColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(InteractionIdColumn, "InteractionIdColumn");
            InteractionIdColumn.Name = "InteractionIdColumn";
            InteractionIdColumn.ReadOnly = true;
            InteractionIdColumn.Resizable = DataGridViewTriState.False;
            // 
            // ImageColumn
            // 
            ImageColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ImageColumn.FillWeight = 54.70953F;
            resources.ApplyResources(ImageColumn, "ImageColumn");
            ImageColumn.Name = "ImageColumn";
            ImageColumn.ReadOnly = true;
            ImageColumn.Resizable = DataGridViewTriState.False;
            // 
            // DateColumn
            // 
            DateColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            DateColumn.FillWeight = 54.70953F;
            resources.ApplyResources(DateColumn, "DateColumn");
            DateColumn.Name = "DateColumn";
            DateColumn.ReadOnly = true;
            // 
            // ColumnDuration
            // 
            ColumnDuration.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            ColumnDuration.FillWeight = 54.70953F;
            resources.ApplyResources(ColumnDuration, "ColumnDuration");
            ColumnDuration.Name = "ColumnDuration";
            ColumnDuration.ReadOnly = true;
            // 
            // InternalPartyColumn
            // 
            InternalPartyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            internalPartyCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            internalPartyCellStyle.ForeColor = Color.Blue;
            InternalPartyColumn.DefaultCellStyle = internalPartyCellStyle;
            InternalPartyColumn.FillWeight = 54.70953F;
            resources.ApplyResources(InternalPartyColumn, "InternalPartyColumn");
            InternalPartyColumn.Name = "InternalPartyColumn";
            InternalPartyColumn.ReadOnly = true;
            InternalPartyColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // ExternalPartyColumn
            // 
            ExternalPartyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            externalPartyCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            externalPartyCellStyle.ForeColor = Color.Blue;
            ExternalPartyColumn.DefaultCellStyle = externalPartyCellStyle;
            ExternalPartyColumn.FillWeight = 70F;
            resources.ApplyResources(ExternalPartyColumn, "ExternalPartyColumn");
            ExternalPartyColumn.Name = "ExternalPartyColumn";
            ExternalPartyColumn.ReadOnly = true;
            ExternalPartyColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // ExternalPartyRoleColumn
            // 
            ExternalPartyRoleColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(ExternalPartyRoleColumn, "ExternalPartyRoleColumn");
            ExternalPartyRoleColumn.Name = "ExternalPartyRoleColumn";
            ExternalPartyRoleColumn.ReadOnly = true;
            // 
            // OrganizationColumn
            // 
            OrganizationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            OrganizationColumn.FillWeight = 70F;
            resources.ApplyResources(OrganizationColumn, "OrganizationColumn");
            OrganizationColumn.Name = "OrganizationColumn";
            OrganizationColumn.ReadOnly = true;
            OrganizationColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // LocationColumn
            // 
            LocationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            LocationColumn.FillWeight = 54.70953F;
            resources.ApplyResources(LocationColumn, "LocationColumn");
            LocationColumn.Name = "LocationColumn";
            LocationColumn.ReadOnly = true;
            LocationColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            // 
            // SurveyScoreColumn
            // 
            SurveyScoreColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            surveyScoreCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            SurveyScoreColumn.DefaultCellStyle = surveyScoreCellStyle;
            resources.ApplyResources(SurveyScoreColumn, "SurveyScoreColumn");
            SurveyScoreColumn.Name = "SurveyScoreColumn";
            SurveyScoreColumn.ReadOnly = true;
            // 
            // WrapupCodeColumn
            // 
            WrapupCodeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(WrapupCodeColumn, "WrapupCodeColumn");
            WrapupCodeColumn.Name = "WrapupCodeColumn";
            WrapupCodeColumn.ReadOnly = true;
            // 
            // AccountCodeColumn
            // 
            AccountCodeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            resources.ApplyResources(AccountCodeColumn, "AccountCodeColumn");
            AccountCodeColumn.Name = "AccountCodeColumn";
            AccountCodeColumn.ReadOnly = true;
            // 
            // FillerColumn
            // 
            FillerColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            FillerColumn.DataPropertyName = "{324D9C9C-443B-433c-BA98-122D5211ECF6}";
            resources.ApplyResources(FillerColumn, "FillerColumn");
            FillerColumn.Name = "FillerColumn";
            FillerColumn.ReadOnly = true;
            FillerColumn.Resizable = DataGridViewTriState.False;
            // 
            // RelatedInteractionsListView
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_DataGridView);
            Name = "RelatedInteractionsListView";
            ((ISupportInitialize)_DataGridView).EndInit();
            _RowsContextMenuStrip.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
