/*
 * Shows a list of contacts with presence icons in a single-column details ListView hosted inside a
 * user control. Each row is a PersonaListViewItem whose Name is the contact's sign-in name, so the
 * add, update, remove and contains calls all find rows by that key. Adding a contact that is
 * already shown refreshes its row instead of duplicating it. A refresh copies the contact into the
 * row's Tag, builds display and tooltip text from its presence properties, stores the availability
 * and then picks an icon key from it. The list view's context menu opens only over the selected
 * row, and that row's contact is exposed as SelectedContact and handed to the menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Interop.CommunicatorAPI;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;
using PELMEDEX.Client.Common.UI;
using PELMEDEX.ThinClient.Common;

namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
    public class PersonaList : UserControl
    {
        /// <summary>
        /// Row the context menu was last opened over; reset to null whenever an opening is
        /// cancelled.
        /// </summary>
        private ListViewItem m_itemSelected = null;
        private Boolean m_supportsGroups = false;
        private CommuncatorGroupComparer m_groupComparer = new CommuncatorGroupComparer();
        /// <summary>
        /// Contact taken from that row's Tag and exposed through SelectedContact; null after a
        /// cancelled opening or when the Tag is not a Contact.
        /// </summary>
        private Contact m_selectedContact = null;

        private System.ComponentModel.IContainer components = null;
        private ListView personaListView;
        private ColumnHeader contactsColumnHeader;
        internal ImageList presenceIcons;
        private ToolTip personaToolTip;

        /// <summary>
        /// Clears any tooltips the designer assigned and lets the tooltip show even when the
        /// control is inactive. Rows are kept sorted ascending; with no ListViewItemSorter the list
        /// view sorts by item Text, so rows are ordered by the formatted display text, not by the
        /// sign-in key.
        /// </summary>
        public PersonaList()
        {
            InitializeComponent();
            personaToolTip.RemoveAll();
            personaToolTip.ShowAlways = true;
            personaToolTip.SetToolTip(this, String.Empty);

            personaListView.Sorting = SortOrder.Ascending;
        }

        #region Overridden Properties

        /// <summary>
        /// Each appearance override here writes the value to both the inner list view and the base
        /// control, so the hosted list matches what is set on the user control, and the getter
        /// reads the base value.
        /// </summary>
        [Localizable(true)]
        public override Color BackColor
        {
            get { return base.BackColor; }
            set
            {
                personaListView.BackColor = value;
                base.BackColor = value;
            }
        }

        [Localizable(true)]
        public override Image BackgroundImage
        {
            get { return base.BackgroundImage; }
            set
            {
                personaListView.BackgroundImage = value;
                base.BackgroundImage = value;
            }
        }

        [Localizable(true)]
        public override ImageLayout BackgroundImageLayout
        {
            get { return base.BackgroundImageLayout; }
            set
            {
                personaListView.BackgroundImageLayout = value;
                base.BackgroundImageLayout = value;
            }
        }

        /// <summary>
        /// Has no base counterpart, so the value lives only on the inner list view.
        /// </summary>
        [Localizable(true)]
        public Boolean BackgroundImageTiled
        {
            get { return personaListView.BackgroundImageTiled; }
            set { personaListView.BackgroundImageTiled = value; }
        }

        [Localizable(true)]
        public override Cursor Cursor
        {
            get { return base.Cursor; }
            set
            {
                personaListView.Cursor = value;
                base.Cursor = value;
            }
        }

        [Localizable(true)]
        public override Font Font
        {
            get { return base.Font; }
            set
            {
                personaListView.Font = value;
                base.Font = value;
            }
        }

        [Localizable(true)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                personaListView.ForeColor = value;
                base.ForeColor = value;
            }
        }

        [Localizable(true)]
        public SortOrder Sorting
        {
            get { return personaListView.Sorting; }
            set { personaListView.Sorting = value; }
        }

        #endregion

        /// <summary>
        /// Read-only; it is filled in by ContextMenuStripOpening when the menu opens over the
        /// selected row.
        /// </summary>
        public Contact SelectedContact
        {
            get { return m_selectedContact; }
        }

        /// <summary>
        /// Routes the menu to the inner list view rather than the user control. The setter detaches
        /// the Opening handler from the old strip before attaching it to the new one, so replacing
        /// the menu does not leave the handler wired twice or left on a discarded strip.
        /// </summary>
        public override ContextMenuStrip ContextMenuStrip
        {
            get
            {
                return personaListView.ContextMenuStrip;
            }
            set
            {
                ContextMenuStrip currentContextMenuStrip = personaListView.ContextMenuStrip;
                if (currentContextMenuStrip != null)
                {
                    currentContextMenuStrip.Opening -= new System.ComponentModel.CancelEventHandler(this.ContextMenuStripOpening);
                }

                personaListView.ContextMenuStrip = value;
                if (personaListView.ContextMenuStrip != null)
                {
                    personaListView.ContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.ContextMenuStripOpening);
                }
            }
        }

        /// <summary>
        /// Clears the rows before disposing the designer components, which include the presence
        /// image list and the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                personaListView.Items.Clear();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Decides whether the context menu may open. It finds the row under the mouse and cancels
        /// when there is none or when that row is not selected; otherwise it records the row and
        /// its contact.
        /// </summary>
        private void ContextMenuStripOpening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            Point cursorLocation = personaListView.PointToClient(Control.MousePosition);
            ListViewItem item = personaListView.GetItemAt(cursorLocation.X, cursorLocation.Y);
            if (item == null)
            {
                e.Cancel = true;
                m_itemSelected = null;
                m_selectedContact = null;
            }
            else
            {
                if (!item.Selected)
                {
                    e.Cancel = true;
                    m_itemSelected = null;
                    m_selectedContact = null;
                }
                else
                {
                    // Only an OcsContextMenuStrip receives the contact; any other strip opens
                    // without the stored row or contact being updated.
                    OcsContextMenuStrip contextMenu = sender as OcsContextMenuStrip;
                    if (contextMenu == null)
                    {
                        return;
                    }

                    m_itemSelected = item;
                    m_selectedContact = m_itemSelected.Tag as Contact;

                    // If the Tag is not a Contact, the menu still opens but keeps whatever Contact
                    // it held before.
                    if (m_selectedContact != null)
                    {
                        contextMenu.Contact = m_selectedContact;
                    }
                }
            }
        }

        /// <summary>
        /// Maps the availability stored on the row to an image key using ascending thresholds, with
        /// Blocked overriding everything else. Ranges: below 3000 is unknown, 3000–4499 online,
        /// 4500–5999 idle online, 6000–7499 busy, 7500–8999 idle busy, 9000–11999 do not disturb,
        /// 12000–17999 away, and 18000 and up offline. For example, 7600 fails the Busy+1500 (7500)
        /// test and passes the DoNotDisturb (9000) test, giving presenceIdleBusy. Because it reads
        /// item.Availability, UpdateEntry must run first.
        /// </summary>
        private static void UpdateStatusIcon(PersonaListViewItem item, Contact contact)
        {
            try
            {
                Boolean blocked = contact.Blocked;
                Availability availability = item.Availability;

                if (blocked)
                {
                    item.ImageKey = "presenceBlock";
                    return;
                }

                if (availability < Availability.Available)
                {
                    item.ImageKey = "presenceUnknown";
                }
                else if (availability < Availability.Inactive)
                {
                    item.ImageKey = "presenceOnline";
                }
                else if (availability < Availability.Busy)
                {
                    item.ImageKey = "presenceIdleOnline";
                }
                else if (availability < Availability.Busy + 1500)
                {
                    item.ImageKey = "presenceBusy";
                }
                else if (availability < Availability.DoNotDisturb)
                {
                    item.ImageKey = "presenceIdleBusy";
                }
                else if (availability < Availability.BeRightBack)
                {
                    item.ImageKey = "presenceDnd";
                }
                else if (availability < Availability.Away)
                {
                    item.ImageKey = "presenceAway";
                }
                else if (availability < Availability.AppearOffline)
                {
                    item.ImageKey = "presenceAway";
                }
                else
                {
                    item.ImageKey = "presenceOffline";
                }
            }
            catch (COMException comException)
            {
                TraceTopics.OcsPlugin.exception(comException, "Error updating image key for contact, setting to \"offline\"");
                item.ImageKey = "presenceOffline";
            }
        }

        /// <summary>
        /// Adds or refreshes each contact in turn; a COM failure on one contact is logged and the
        /// remaining contacts are still processed.
        /// </summary>
        public void UpdateContactRange(IEnumerable<Contact> contacts)
        {
            if (contacts == null)
            {
                return;
            }

            using (new ControlRedrawLock(personaListView, false))
            {
                foreach (Contact contact in contacts)
                {
                    try
                    {
                        this.AddEntry(contact);
                    }
                    catch (COMException comException)
                    {
                        TraceTopics.OcsPlugin.exception(comException, "Trapping error updating contact (from range of contacts)");
                    }
                }
            }
        }

        /// <summary>
        /// Single-contact form of UpdateContactRange; null is ignored.
        /// </summary>
        public void UpdateContact(Contact contact)
        {
            if (contact == null)
            {
                return;
            }

            using (new ControlRedrawLock(personaListView, false))
            {
                try
                {
                    this.AddEntry(contact);
                }
                catch (COMException comException)
                {
                    TraceTopics.OcsPlugin.exception(comException, "Trapping error updating contact");
                }
            }
        }

        /// <summary>
        /// Same upsert as UpdateContact, so an existing row is refreshed rather than duplicated.
        /// </summary>
        public void Add(Contact contact)
        {
            if (contact != null)
            {
                using (new ControlRedrawLock(personaListView, false))
                {
                    try
                    {
                        this.AddEntry(contact);
                    }
                    catch (COMException comException)
                    {
                        TraceTopics.OcsPlugin.exception(comException, "Trapping error adding contact");
                    }
                }
            }
        }

        /// <summary>
        /// Like UpdateContactRange, but the loop is also bracketed by BeginUpdate and EndUpdate so
        /// the list view does not redraw until every contact is processed.
        /// </summary>
        public void AddRange(IEnumerable<Contact> contacts)
        {
            if (contacts == null)
            {
                return;
            }

            using (new ControlRedrawLock(personaListView, false))
            {
                personaListView.BeginUpdate();

                foreach (Contact contact in contacts)
                {
                    try
                    {
                        this.AddEntry(contact);
                    }
                    catch (COMException comException)
                    {
                        TraceTopics.OcsPlugin.exception(comException, "Trapping error adding contact (from range of contacts)");
                    }
                }

                personaListView.EndUpdate();
            }
        }

        /// <summary>
        /// Upserts a row for the contact and skips the local user's own entry.
        /// </summary>
        private void AddEntry(Contact contact)
        {
            if (contact.IsSelf)
            {
                return;
            }
            
            PersonaListViewItem item = this.GetListViewItemForContact(contact);
            if (item == null)
            {
                item = new PersonaListViewItem();
                item.Text = contact.SigninName;
                item.ImageKey = "presenceUnknown"; // this will get changed after updateEntry()
                // Name must be copied while Text still holds the sign-in name, because UpdateEntry
                // overwrites Text with the display text; lookups and removals depend on this key.
                item.Name = item.Text;

                personaListView.Items.Add(item);
            }
            // UpdateEntry sets Availability, which UpdateStatusIcon reads, so these two calls must
            // stay in this order.
            this.UpdateEntry(item, contact);
            UpdateStatusIcon(item, contact);

            // Refits the only column to its longest text after each entry.
            personaListView.Columns[0].AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }

        /// <summary>
        /// Finds an existing row by its sign-in name key; returns null when no row has that key or
        /// the row is not a PersonaListViewItem.
        /// </summary>
        private PersonaListViewItem GetListViewItemForContact(Contact contact)
        {
            PersonaListViewItem result = null;
            String key = contact.SigninName;
            if (personaListView.Items.ContainsKey(key))
            {
                result = personaListView.Items[key] as PersonaListViewItem;
            }
            return result;
        }

        private void UpdateEntry(PersonaListViewItem item, Contact contact)
        {
            try
            {
                // Tag is set first so the row points to its contact even if a later presence read
                // throws; such a failure leaves the remaining fields with their old values.
                item.Tag = contact;
                item.Text = PersonaList.GetFormattedListViewText(contact);
                item.ToolTipText = contact.PresenceProperties.ToolTip;
                item.Availability = contact.PresenceProperties.Availability;

                // When the presence properties give no tooltip, one is built from the friendly
                // name, the computer-state text and the sign-in name.
                if (String.IsNullOrEmpty(item.ToolTipText))
                {
                    item.ToolTipText = PersonaList.GetFormattedToolTip(contact);
                }
            }
            catch (COMException comException)
            {
                TraceTopics.OcsPlugin.exception(comException, "Error updating list view item entry");
            }
        }

        /// <summary>
        /// Uses the custom status when it is set, otherwise the display text for the computer
        /// state, and places it with the friendly name into the resource format string.
        /// </summary>
        private static String GetFormattedListViewText(Contact contact)
        {
            String status = contact.PresenceProperties.CustomStatus;
            if (String.IsNullOrEmpty(status))
            {
                status = ComputerStateHelper.GetDisplayText(contact.PresenceProperties.ComputerState);
            }

            return String.Format(PresenceControlsResources.ListViewTextFormat, contact.FriendlyName, status);
        }

        private static String GetFormattedToolTip(Contact contact)
        {
            return String.Format(PresenceControlsResources.ListViewToolTipFormat, contact.FriendlyName, ComputerStateHelper.GetDisplayText(contact.PresenceProperties.ComputerState), contact.SigninName);
        }

        /// <summary>
        /// Removes rows by sign-in name key and silently skips contacts that have no row.
        /// </summary>
        public void RemoveRange(IEnumerable<Contact> contacts)
        {
            if (contacts == null)
            {
                return;
            }

            using (new ControlRedrawLock(personaListView, false))
            {
                personaListView.BeginUpdate();

                String contactId;
                foreach (Contact contact in contacts)
                {
                    contactId = contact.SigninName;
                    if (personaListView.Items.ContainsKey(contactId))
                    {
                        personaListView.Items.RemoveByKey(contactId);
                    }
                }

                personaListView.EndUpdate();
            }
        }

        /// <summary>
        /// Does nothing for null or for a contact without a row.
        /// </summary>
        public void Remove(Contact contact)
        {
            if (contact == null)
            {
                return;
            }

            if (personaListView.Items.ContainsKey(contact.SigninName))
            {
                using (new ControlRedrawLock(personaListView, false))
                {
                    personaListView.BeginUpdate();
                    personaListView.Items.RemoveByKey(contact.SigninName);
                    personaListView.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Removes every row; SelectedContact is left as it was.
        /// </summary>
        public void Clear()
        {
            using (new ControlRedrawLock(personaListView, false))
            {
                personaListView.Items.Clear();
            }
        }

        /// <summary>
        /// Checks by sign-in name key, so any Contact object with the same sign-in name counts as
        /// present.
        /// </summary>
        public Boolean Contains(Contact contact)
        {
            if (contact == null)
            {
                return false;
            }

            return personaListView.Items.ContainsKey(contact.SigninName);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout: a details-view list with a hidden header, single selection, item
        /// tooltips and an image list whose key names are the strings that UpdateStatusIcon and
        /// AddEntry assign.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonaList));
            this.personaListView = new System.Windows.Forms.ListView();
            this.contactsColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.presenceIcons = new System.Windows.Forms.ImageList(this.components);
            this.personaToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // personaListView
            // 
            this.personaListView.BackColor = System.Drawing.Color.White;
            this.personaListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.contactsColumnHeader});
            resources.ApplyResources(this.personaListView, "personaListView");
            this.personaListView.FullRowSelect = true;
            this.personaListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.personaListView.MultiSelect = false;
            this.personaListView.Name = "personaListView";
            this.personaListView.ShowItemToolTips = true;
            this.personaListView.SmallImageList = this.presenceIcons;
            this.personaListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.personaListView.UseCompatibleStateImageBehavior = false;
            this.personaListView.View = System.Windows.Forms.View.Details;
            // 
            // contactsColumnHeader
            // 
            resources.ApplyResources(this.contactsColumnHeader, "contactsColumnHeader");
            // 
            // presenceIcons
            // 
            this.presenceIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("presenceIcons.ImageStream")));
            this.presenceIcons.TransparentColor = System.Drawing.Color.White;
            this.presenceIcons.Images.SetKeyName(0, "presenceAway");
            this.presenceIcons.Images.SetKeyName(1, "presenceBlock");
            this.presenceIcons.Images.SetKeyName(2, "presenceBusy");
            this.presenceIcons.Images.SetKeyName(3, "presenceDnd");
            this.presenceIcons.Images.SetKeyName(4, "presenceIdleBusy");
            this.presenceIcons.Images.SetKeyName(5, "presenceIdleOnline");
            this.presenceIcons.Images.SetKeyName(6, "presenceOffline");
            this.presenceIcons.Images.SetKeyName(7, "presenceOnline");
            this.presenceIcons.Images.SetKeyName(8, "presenceUnknown");
            // 
            // PersonaList
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.personaListView);
            this.Name = "PersonaList";
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Row type that carries the contact's availability alongside its text; UpdateStatusIcon
        /// and PersonaListItemComparer read it.
        /// </summary>
        private class PersonaListViewItem : ListViewItem
        {
            private Availability m_availability;

            public Availability Availability
            {
                get { return m_availability; }
                set 
                {
                    m_availability = value;
                }
            }
        }

        /// <summary>
        /// Orders list view groups by name, case-insensitively in the current culture, and places a
        /// group whose Tag reports IsAllContacts after all others. Nulls, the same group, equal
        /// names or Tags that are not a Group compare as equal.
        /// </summary>
        private class CommuncatorGroupComparer : IComparer, IComparer<ListViewGroup>
        {
            public int Compare(ListViewGroup x, ListViewGroup y)
            {
                if (x == null || y == null || x == y || x.Name == y.Name)
                {
                    return 0;
                }

                Group xCommGroup = x.Tag as Group;
                Group yCommGroup = y.Tag as Group;

                if (xCommGroup == null || yCommGroup == null) 
                { 
                    return 0; 
                }

                if (xCommGroup.IsAllContacts) { return 1; }
                if (yCommGroup.IsAllContacts) { return -1;  }

                return String.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase);
            }

            /// <summary>
            /// Non-generic entry point; any argument that is not a ListViewGroup becomes null and
            /// so compares as equal.
            /// </summary>
            public int Compare(object x, object y)
            {
                return this.Compare(x as ListViewGroup, y as ListViewGroup);
            }
        }

        /// <summary>
        /// Orders rows by ascending availability with Unknown last, and by text when availabilities
        /// match. For example, rows at 3000 and 6000 give -1, so the available contact comes first,
        /// while an Unknown row sorts after both.
        /// </summary>
        private class PersonaListItemComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                PersonaListViewItem xItem = x as PersonaListViewItem;
                PersonaListViewItem yItem = y as PersonaListViewItem;

                if (xItem == null || yItem == null || xItem == yItem)
                {
                    return 0;
                }

                if (xItem.Availability == yItem.Availability)
                {
                    return String.Compare(xItem.Text, yItem.Text, StringComparison.CurrentCultureIgnoreCase);
                }

                if (xItem.Availability == Availability.Unknown)
                {
                    return 1;
                }

                if (yItem.Availability == Availability.Unknown)
                {
                    return -1;
                }

                // Equal values were handled above, so <= here acts as a strict less-than.
                return xItem.Availability <= yItem.Availability ? -1 : 1;
            }
        }
    }
}
