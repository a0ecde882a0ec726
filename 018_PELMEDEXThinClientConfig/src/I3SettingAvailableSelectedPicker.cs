/*
 * Implements a two-list picker for a multi-valued string setting: a master list of selectable
 * items is split between an "available" and a "selected" list box, depending on whether each
 * item's underlying value appears in the buffered string array. Moving an item (button or
 * double-click) changes the list boxes first, then rebuilds the buffer's current array from the
 * selected list and raises ControlValueChanged. Loading and saving go through an IDataManager
 * chosen from SettingType. The buffer keeps an original and a current array, and IsModified
 * compares them. Hosts call SetDataManager or SettingType, add items, then LoadInitialValue before
 * the lists reflect stored data.
 */
namespace PELMEDEX.ThinClient.Config
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class I3SettingAvailableSelectedPicker : UserControl, IUserSettingControlCallback
    {
        private ListBox available;
        private ListBox selected;
        private Button moveRight;
        private Button moveLeft;
        private Label availableStatic;
        private Label selectedStatic;
        private ControlSettingType m_settingType;
        private IDataManager m_dataManager;
        private PELMEDEX.ThinClient.Config.DataBuffer.StringArraySettingData m_dataBuffer;
        /// <summary>
        /// True only while LoadInitialValue runs, so that IsModified reports nothing while the
        /// buffer and the lists are half rebuilt.
        /// </summary>
        private bool m_bLoading;
        /// <summary>
        /// Records whether the most recent LoadInitialValue fully succeeded, including the list
        /// rebuild.
        /// </summary>
        private bool m_bLoaded;
        /// <summary>
        /// While true, UpdateListboxes does nothing, so a batch of AddSelectableItem calls costs no
        /// rebuilds. Clearing the flag triggers a single rebuild.
        /// </summary>
        private bool m_bSuppressListboxUpdates;
        /// <summary>
        /// Master list of ISelectableItem entries. The two list boxes only ever hold items from it,
        /// split by the current value.
        /// </summary>
        private ArrayList m_items;
        private Container components;

        public event EventHandler ControlValueChanged;

        /// <summary>
        /// The buffer and item list exist before InitializeComponent wires the list events.
        /// UpdateDataManager then runs with the default DSAttribute type, so a data manager is in
        /// place even if SettingType is never set.
        /// </summary>
        public I3SettingAvailableSelectedPicker()
        {
            this.m_settingType = ControlSettingType.DSAttribute;
            this.m_dataBuffer = new PELMEDEX.ThinClient.Config.DataBuffer.StringArraySettingData();
            this.m_items = new ArrayList();
            this.InitializeComponent();
            this.UpdateDataManager();
            this.available.DoubleClick += new EventHandler(this.available_DoubleClick);
            this.selected.DoubleClick += new EventHandler(this.selected_DoubleClick);
        }

        /// <summary>
        /// Each accepted item triggers a full rebuild of both lists, placed by the current value. A
        /// null item is rejected with false and leaves the lists untouched.
        /// </summary>
        public bool AddSelectableItem(ISelectableItem SelectableItem)
        {
            if (SelectableItem != null)
            {
                this.m_items.Add(SelectableItem);
                this.UpdateListboxes();
                return true;
            }
            return false;
        }

        private void available_DoubleClick(object sender, EventArgs e)
        {
            this.ProcessMoveRight();
        }

        private void available_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected void FireEvents()
        {
            if (!base.DesignMode && (this.ControlValueChanged != null))
            {
                this.ControlValueChanged(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            ComponentResourceManager manager = new ComponentResourceManager(typeof(I3SettingAvailableSelectedPicker));
            this.available = new ListBox();
            this.selected = new ListBox();
            this.moveRight = new Button();
            this.moveLeft = new Button();
            this.availableStatic = new Label();
            this.selectedStatic = new Label();
            base.SuspendLayout();

            manager.ApplyResources(this.available, "available");
            this.available.Name = "available";
            this.available.Sorted = true;
            this.available.SelectedIndexChanged += new EventHandler(this.available_SelectedIndexChanged);

            manager.ApplyResources(this.selected, "selected");
            this.selected.Name = "selected";
            this.selected.Sorted = true;
            this.selected.SelectedIndexChanged += new EventHandler(this.selected_SelectedIndexChanged);

            manager.ApplyResources(this.moveRight, "moveRight");
            this.moveRight.Name = "moveRight";
            this.moveRight.Click += new EventHandler(this.moveRight_Click);

            manager.ApplyResources(this.moveLeft, "moveLeft");
            this.moveLeft.Name = "moveLeft";
            this.moveLeft.Click += new EventHandler(this.moveLeft_Click);

            manager.ApplyResources(this.availableStatic, "availableStatic");
            this.availableStatic.Name = "availableStatic";
            manager.ApplyResources(this.selectedStatic, "selectedStatic");
            this.selectedStatic.Name = "selectedStatic";

            base.Controls.Add(this.selectedStatic);
            base.Controls.Add(this.availableStatic);
            base.Controls.Add(this.moveLeft);
            base.Controls.Add(this.moveRight);
            base.Controls.Add(this.selected);
            base.Controls.Add(this.available);
            base.Name = "I3SettingAvailableSelectedPicker";
            manager.ApplyResources(this, "$this");
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Nothing needs preparing here, so this reports success.
        /// </summary>
        public bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// ModifiedString is written only when the caller passes a non-null string, so passing null
        /// asks just for the flag. The comparison of current against original is left to the
        /// buffer.
        /// </summary>
        public bool IsModified(ref string ModifiedString)
        {
            if (this.m_bLoading)
            {
                return false;
            }
            string[] currentStringArrayValue = null;
            this.m_dataBuffer.GetCurrentStringArrayValue(ref currentStringArrayValue);
            if (this.m_dataBuffer.ShouldDisplayAsModified(currentStringArrayValue))
            {
                if (ModifiedString != null)
                {
                    ModifiedString = Localization.LoadString("SELECTED_ITEMS_CHANGED");
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The loaded array becomes both current and original, so IsModified is false right after a
        /// successful load. If listbox updates are suppressed, UpdateListboxes returns false and
        /// the load reports failure even though the buffer was filled.
        /// </summary>
        public bool LoadInitialValue()
        {
            bool flag = false;
            this.m_bLoading = true;
            if (this.m_dataManager != null)
            {
                object obj2;
                flag = this.m_dataManager.LoadValue(this.m_dataBuffer, out obj2);
                if (flag)
                {
                    this.m_dataBuffer.SetCurrentStringArrayValue((string[]) obj2);
                    this.m_dataBuffer.SaveCurrentToOriginal();
                    flag = this.UpdateListboxes();
                }
            }
            else
            {
                flag = false;
            }
            this.m_bLoading = false;
            this.m_bLoaded = flag;
            return flag;
        }

        private void moveLeft_Click(object sender, EventArgs e)
        {
            this.ProcessMoveLeft();
        }

        private void moveRight_Click(object sender, EventArgs e)
        {
            this.ProcessMoveRight();
        }

        /// <summary>
        /// Splits the width evenly between the two lists and puts the buttons in the gap. For a
        /// width of 300, each list is 300/2-25 = 125 wide, the selected list starts at x = 174, and
        /// both buttons sit at x = 125+8 = 133. Any exception while positioning is discarded.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            try
            {
                int width = base.Width;
                this.available.Width = (width / 2) - 25;
                Point location = this.selected.Location;
                location.X = (width / 2) + 24;
                this.selected.Location = location;
                location = this.moveRight.Location;
                location.X = this.available.Width + 8;
                this.moveRight.Location = location;
                location = this.moveLeft.Location;
                location.X = this.moveRight.Location.X;
                this.moveLeft.Location = location;
                this.selected.Width = this.available.Width;
                this.availableStatic.Width = this.available.Width;
                this.selectedStatic.Width = this.selected.Width;
                location = this.selectedStatic.Location;
                location.X = this.selected.Location.X;
                this.selectedStatic.Location = location;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The item moves to the other list and stays selected there, so a second click moves it
        /// back. The buffer is refreshed before FireEvents, so listeners read the new value.
        /// UpdateButtons runs last because both selections have changed.
        /// </summary>
        private void ProcessMoveLeft()
        {
            if (this.selected.SelectedItem != null)
            {
                object selectedItem = this.selected.SelectedItem;
                this.selected.Items.Remove(selectedItem);
                this.available.Items.Add(selectedItem);
                this.available.SelectedItem = selectedItem;
                this.UpdateCurrentValueFromSelected();
                this.FireEvents();
                this.UpdateButtons();
            }
        }

        /// <summary>
        /// Mirror of ProcessMoveLeft: the selected entry of the available list moves into the
        /// selected list. The buffer is then rebuilt from the selected list.
        /// </summary>
        private void ProcessMoveRight()
        {
            if (this.available.SelectedItem != null)
            {
                object selectedItem = this.available.SelectedItem;
                this.available.Items.Remove(selectedItem);
                this.selected.Items.Add(selectedItem);
                this.selected.SelectedItem = selectedItem;
                this.UpdateCurrentValueFromSelected();
                this.FireEvents();
                this.UpdateButtons();
            }
        }

        public void RemoveAllSelectableItems()
        {
            this.m_items.Clear();
            this.UpdateListboxes();
        }

        /// <summary>
        /// Only the master list changes here. The list boxes keep showing the item until the next
        /// UpdateListboxes call.
        /// </summary>
        public void RemoveSelectableItem(object SelectableItem)
        {
            this.m_items.Remove(SelectableItem);
        }

        public bool RevertToOriginal()
        {
            return false;
        }

        /// <summary>
        /// With no data manager there is nothing to persist, so this reports success. With a
        /// manager, an unset current value yields false. After a successful save, current is copied
        /// to original, so the control no longer shows as modified.
        /// </summary>
        public bool SaveCurrentValue()
        {
            bool flag = false;
            if (this.m_dataManager != null)
            {
                if (this.m_dataBuffer.IsCurrentValueSet())
                {
                    string[] currentStringArrayValue = null;
                    if (this.m_dataBuffer.GetCurrentStringArrayValue(ref currentStringArrayValue))
                    {
                        flag = this.m_dataManager.SaveCurrentValue(this.m_dataBuffer, currentStringArrayValue);
                        if (flag)
                        {
                            this.m_dataBuffer.SaveCurrentToOriginal();
                            this.FireEvents();
                        }
                    }
                }
                return flag;
            }
            return true;
        }

        private void selected_DoubleClick(object sender, EventArgs e)
        {
            this.ProcessMoveLeft();
        }

        private void selected_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.UpdateButtons();
        }

        /// <summary>
        /// Any object that isn't an IDataManager is refused, and the existing manager is kept.
        /// </summary>
        public bool SetDataManager(object DataManager)
        {
            if (DataManager is IDataManager)
            {
                this.m_dataManager = (IDataManager) DataManager;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds both lists from scratch. Each master item whose underlying value appears
        /// anywhere in the current array goes to "selected", and every other item goes to
        /// "available". Array strings with no matching item are simply not shown. A null array puts
        /// every item in "available". Both boxes are sorted, so insertion order does not affect the
        /// display.
        /// </summary>
        private bool UpdateListboxes()
        {
            if (this.m_bSuppressListboxUpdates)
            {
                return false;
            }
            bool flag = true;
            try
            {
                this.available.Items.Clear();
                this.selected.Items.Clear();
                string[] strArray = null;
                this.m_dataBuffer.GetCurrentStringArrayValue(ref strArray);
                foreach (ISelectableItem item in this.m_items)
                {
                    bool flag2 = false;
                    if (strArray != null)
                    {
                        for (int i = 0; i < strArray.Length; i++)
                        {
                            if (strArray[i] == item.UnderlyingValue)
                            {
                                flag2 = true;
                                break;
                            }
                        }
                    }
                    if (flag2)
                    {
                        this.selected.Items.Add(item);
                    }
                    else
                    {
                        this.available.Items.Add(item);
                    }
                }
                return flag;
            }
            catch (Exception)
            {
                flag = false;
                return flag;
            }
        }

        /// <summary>
        /// A move button is enabled only while its source list has a selection, i.e. SelectedIndex
        /// is not -1.
        /// </summary>
        private void UpdateButtons()
        {
            this.moveRight.Enabled = this.available.SelectedIndex != -1;
            this.moveLeft.Enabled = this.selected.SelectedIndex != -1;
        }

        /// <summary>
        /// The resulting array follows the selected list box's sorted display order, not the order
        /// in which items were moved. An empty selected list yields a zero-length array rather than
        /// null.
        /// </summary>
        private void UpdateCurrentValueFromSelected()
        {
            string[] source = new string[this.selected.Items.Count];
            int num = 0;
            foreach (ISelectableItem item in this.selected.Items)
            {
                source[num++] = item.UnderlyingValue;
            }
            this.m_dataBuffer.SetCurrentStringArrayValue(source);
        }

        /// <summary>
        /// Passes an empty string array as the default value the data manager falls back on.
        /// </summary>
        private void UpdateDataManager()
        {
            SettingControlStaticHelpers.FixDataManager(this.SettingType, new string[0], ref this.m_dataManager);
        }

        public void UpdateForState()
        {
        }

        /// <summary>
        /// Without a data manager, any value the buffer can return counts as valid. If the buffer
        /// cannot return a value, the localized error is written only into a non-null ErrorReason.
        /// </summary>
        public bool ValueIsValid(ref string ErrorReason)
        {
            string[] currentStringArrayValue = null;
            if (this.m_dataBuffer.GetCurrentStringArrayValue(ref currentStringArrayValue))
            {
                return ((this.m_dataManager == null) || this.m_dataManager.ValidateValue(this.m_dataBuffer, currentStringArrayValue, ref ErrorReason));
            }
            if (ErrorReason != null)
            {
                ErrorReason = Localization.LoadString("ERROR_UNABLE_TO_LOAD_VALUE_FROM_CALLOUT");
            }
            return false;
        }

        public bool SuppressListboxUpdates
        {
            get
            {
                return this.m_bSuppressListboxUpdates;
            }
            // Only the transition to false triggers a rebuild. Setting the same value again has no
            // effect.
            set
            {
                if (this.m_bSuppressListboxUpdates != value)
                {
                    this.m_bSuppressListboxUpdates = value;
                    if (!this.m_bSuppressListboxUpdates)
                    {
                        this.UpdateListboxes();
                    }
                }
            }
        }

        public string ValueMember
        {
            get
            {
                return this.available.ValueMember;
            }
            // Both list boxes share one ValueMember, and the lists are rebuilt so the change takes
            // effect immediately.
            set
            {
                this.available.ValueMember = value;
                this.selected.ValueMember = value;
                this.UpdateListboxes();
            }
        }

        public string SettingName
        {
            get
            {
                return this.m_dataBuffer.SettingName;
            }
            set
            {
                this.m_dataBuffer.SettingName = value;
            }
        }

        public ControlSettingType SettingType
        {
            get
            {
                return this.m_settingType;
            }
            // Only DSAttribute, Callback and LocalSetting are accepted, and each replaces the data
            // manager. StringSource and any other value leave the type unchanged.
            set
            {
                if (value != this.m_settingType)
                {
                    switch (value)
                    {
                        case ControlSettingType.DSAttribute:
                        case ControlSettingType.Callback:
                        case ControlSettingType.LocalSetting:
                            this.m_settingType = value;
                            this.UpdateDataManager();
                            break;

                        case ControlSettingType.StringSource:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the buffer's original array, which is set by a successful load or save.
        /// </summary>
        public object InitialValueLoadedByControl
        {
            get
            {
                if (this.m_dataBuffer != null)
                {
                    string[] originalStringArrayValue = null;
                    this.m_dataBuffer.GetOriginalStringArrayValue(ref originalStringArrayValue);
                    return originalStringArrayValue;
                }
                return null;
            }
        }
    }
}
