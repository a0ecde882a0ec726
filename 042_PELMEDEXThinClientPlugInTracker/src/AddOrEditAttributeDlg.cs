/*
 * Dialog that lets the user pick a tracker attribute type and enter or choose its value, writing
 * the result into an AttributeInfo holder. Construction loads the attribute types into the type
 * dropdown. The editing constructor then saves the holder's fields, sets a localized title and
 * uses InitControls to show the stored type and value. While the dialog is open, the change
 * handlers write edits straight into the shared holder. They show a dropdown when the chosen type
 * has legal values and a free text box otherwise. The OK click fills in the type's name and Id,
 * and in the editing case closing with any other result restores the saved fields.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Tracker;

namespace PELMEDEX.ThinClient.PlugIn.Tracker
{
    /// <summary>
    /// Summary description for AddOrEditAttributeDlg.
    /// </summary>
    public class AddOrEditAttributeDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Parameterless delegate used to re-run UpdateAttributeTypesDropdown on the UI thread
        /// through BeginInvoke.
        /// </summary>
        private delegate void InvokeDelegate();

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button _OkButton;
        private System.Windows.Forms.Button _CancelButton;
        private Collection<TrackerAttributeType> _AttributeTypes;
        private System.Windows.Forms.ComboBox _AttributeTypeComboBox;
        private System.Windows.Forms.TextBox _AttributeValueTextBox;
        private System.Windows.Forms.ComboBox _AttributeValueComboBox;

        /// <summary>
        /// Object the dialog edits in place; handlers write into it as the user types or selects,
        /// so the caller's object changes before OK is pressed.
        /// </summary>
        private AttributeInfo _AttributeInfo = null;
        /// <summary>
        /// Snapshot of the holder's fields taken by the editing constructor and used by
        /// RestoreUnlessOk to undo edits; the default constructor leaves these null.
        /// </summary>
        private string _OriginalName;
        private string _OriginalValue;
        private string _OriginalId;


        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;


        /// <summary>
        /// Add mode: starts with an empty holder and keeps the title from resources. It takes no
        /// snapshot, hooks no restore handler and does not call InitControls.
        /// </summary>
        public AddOrEditAttributeDlg()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The legal-values dropdown and the text box take turns being visible; the dialog
            // starts with the text box shown.
            _AttributeValueComboBox.Visible = false;

            GetAttributeTypes();

            _AttributeInfo = new AttributeInfo();
        }


        public AddOrEditAttributeDlg(AttributeInfo attributeInfo)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _AttributeValueComboBox.Visible = false;

            GetAttributeTypes();

            // A null argument falls back to a new holder, so the rest of the dialog can use
            // _AttributeInfo without null checks.
            if (attributeInfo != null)
                _AttributeInfo = attributeInfo;
            else
                _AttributeInfo = new AttributeInfo();

            // The snapshot must be taken before InitControls or any handler runs, since those
            // write into this same object.
            _OriginalName = _AttributeInfo.Name;
            _OriginalValue = _AttributeInfo.Value;
            _OriginalId = _AttributeInfo.Id;
            this.FormClosed += new FormClosedEventHandler(RestoreUnlessOk);

            string strEdit = Localization.LoadString("EDIT_ATTRIBUTE_TITLE");
            this.Text = strEdit;

            // InitControls searches the type dropdown by name, so it depends on GetAttributeTypes
            // having filled it first.
            InitControls();
        }

        /// <summary>
        /// Runs after the form has closed. Any result other than OK, such as Cancel or the close
        /// box, copies the snapshot back and undoes everything the handlers wrote.
        /// </summary>
        private void RestoreUnlessOk(object sender, FormClosedEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK)
            {
                _AttributeInfo.Name = _OriginalName;
                _AttributeInfo.Value = _OriginalValue;
                _AttributeInfo.Id = _OriginalId;
            }
        }

        public AttributeInfo AttributeInfo
        {
            get
            {
                return _AttributeInfo;
            }

            set
            {
                _AttributeInfo = value;
            }
        }


        /// <summary>
        /// Fetches the attribute types that apply to attributes and fills the type dropdown. Only
        /// IceLibException is caught: it is logged and the dropdown is left unfilled. Other
        /// exceptions propagate out of the constructor.
        /// </summary>
        private void GetAttributeTypes()
        {
            ScopeTrace scope = TraceTopics.TrackerPlugin.scope("GetAttributeTypes");
            using (scope)
            {
                try
                {
                    if (_AttributeTypes == null)
                        _AttributeTypes = new Collection<TrackerAttributeType>();

                    _AttributeTypes = TrackerPlugIn.TrackerAdmin.GetTrackerAttributeTypes(AppliesToTypes.Attribute);

                    UpdateAttributeTypesDropdown();
                }
                catch (IceLib.IceLibException x)
                {
                    TraceTopics.TrackerPlugin.error("Caught exception during BeginGetAttributeTypes.  Message: {}",
                                                    x.Message);
                    return;
                }
            }
        }


        /// <summary>
        /// When called off the UI thread, it queues itself with BeginInvoke and returns at once, so
        /// the fill happens later on the UI thread.
        /// </summary>
        private void UpdateAttributeTypesDropdown()
        {
            if (this.InvokeRequired == true)
            {
                this.BeginInvoke(new InvokeDelegate(UpdateAttributeTypesDropdown));
                return;
            }

            _AttributeTypeComboBox.Items.Clear();

            // With no types, the dropdown is left empty and disabled, so the OK handler finds no
            // selected type.
            if (_AttributeTypes.Count == 0)
            {
                _AttributeTypeComboBox.Enabled = false;
                return;
            }

            _AttributeTypeComboBox.Enabled = true;

            foreach (TrackerAttributeType type in _AttributeTypes)
            {
                // Items are the type objects themselves; DisplayMember makes their Name the shown
                // text.
                _AttributeTypeComboBox.Items.Add(type);
                _AttributeTypeComboBox.DisplayMember = "Name";
                TraceTopics.TrackerPlugin.note("Attribute Type:  {}", type.Name);
            }
            // Selects the first type by default. Programmatic selection does not raise
            // SelectionChangeCommitted, so this does not switch the value controls.
            _AttributeTypeComboBox.SelectedIndex = -1;
            _AttributeTypeComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddOrEditAttributeDlg));
            label1 = new System.Windows.Forms.Label();
            _AttributeTypeComboBox = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            _AttributeValueTextBox = new System.Windows.Forms.TextBox();
            _OkButton = new System.Windows.Forms.Button();
            _CancelButton = new System.Windows.Forms.Button();
            _AttributeValueComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // _AttributeTypeComboBox
            // 
            _AttributeTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(_AttributeTypeComboBox, "_AttributeTypeComboBox");
            _AttributeTypeComboBox.Name = "_AttributeTypeComboBox";
            _AttributeTypeComboBox.SelectionChangeCommitted += new System.EventHandler(_AttributeTypeComboBox_SelectionChangeCommitted);
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // _AttributeValueTextBox
            // 
            resources.ApplyResources(_AttributeValueTextBox, "_AttributeValueTextBox");
            _AttributeValueTextBox.Name = "_AttributeValueTextBox";
            _AttributeValueTextBox.TextChanged += new System.EventHandler(_AttributeValueTextBox_TextChanged);
            // 
            // _OkButton
            // 
            resources.ApplyResources(_OkButton, "_OkButton");
            _OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            _OkButton.Name = "_OkButton";
            _OkButton.Click += new System.EventHandler(_OkButton_Click);
            // 
            // _CancelButton
            // 
            resources.ApplyResources(_CancelButton, "_CancelButton");
            _CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _CancelButton.Name = "_CancelButton";
            // 
            // _AttributeValueComboBox
            // 
            _AttributeValueComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(_AttributeValueComboBox, "_AttributeValueComboBox");
            _AttributeValueComboBox.Name = "_AttributeValueComboBox";
            _AttributeValueComboBox.SelectionChangeCommitted += new System.EventHandler(_AttributeValueComboBox_SelectionChangeCommitted);
            // 
            // AddOrEditAttributeDlg
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(_AttributeValueComboBox);
            this.Controls.Add(_CancelButton);
            this.Controls.Add(_OkButton);
            this.Controls.Add(_AttributeValueTextBox);
            this.Controls.Add(label2);
            this.Controls.Add(_AttributeTypeComboBox);
            this.Controls.Add(label1);
            this.Name = "AddOrEditAttributeDlg";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Load += new System.EventHandler(AddOrEditAttributeDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private void AddOrEditAttributeDlg_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Raised only by a user choice. It records the type name and swaps the value controls. The
        /// dropdown is cleared in the else branch because the OK handler prefers the dropdown's
        /// selected item over the text box whenever one exists.
        /// </summary>
        private void _AttributeTypeComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {

            TrackerAttributeType attributeType = _AttributeTypeComboBox.SelectedItem as TrackerAttributeType;
            if (attributeType != null)
            {
                _AttributeInfo.Name = attributeType.Name;

                if (attributeType.LegalValues.Count > 0)
                {
                    _AttributeValueTextBox.Visible = false;
                    _AttributeValueComboBox.Visible = true;
                    LoadLegalValues(attributeType);
                }
                else
                {
                    _AttributeValueTextBox.Visible = true;
                    _AttributeValueComboBox.Visible = false;
                    _AttributeValueComboBox.Items.Clear();
                }
            }
        }


        /// <summary>
        /// Refills the value dropdown from the type's legal values and selects the first one.
        /// Selecting here does not write Value; the OK handler reads the selection. A type with no
        /// legal values leaves the dropdown empty, which InitControls treats as the free-text case.
        /// </summary>
        private void LoadLegalValues(TrackerAttributeType attributeType)
        {
            _AttributeValueComboBox.Items.Clear();

            if (attributeType.LegalValues.Count == 0)
            {
                TraceTopics.TrackerPlugin.warning("Attribute {} contains no legal values, none added to the attribute value combo box.",
                                                  attributeType.Name);
                return;
            }

            ReadOnlyCollection<String> legalValues = attributeType.LegalValues;
            foreach (String legalValue in legalValues)
            {
                _AttributeValueComboBox.Items.Add(legalValue);
            }
            _AttributeValueComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Raised only when the user picks a value, not by the selections made in LoadLegalValues
        /// or InitControls.
        /// </summary>
        private void _AttributeValueComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)
        {
            String attributeValue = _AttributeValueComboBox.SelectedItem as String;

            if (attributeValue != null)
                _AttributeInfo.Value = attributeValue;
        }

        /// <summary>
        /// Fires on every edit and also when InitControls assigns Text, so Value always follows the
        /// box.
        /// </summary>
        private void _AttributeValueTextBox_TextChanged(object sender, System.EventArgs e)
        {
            _AttributeInfo.Value = _AttributeValueTextBox.Text;
        }

        /// <summary>
        /// The button's DialogResult is OK, so the form closes after this handler and
        /// RestoreUnlessOk keeps the edits. Name and Id come from the selected type even if the
        /// user never changed it. Id is the type's Id as text, for example 17 becomes "17".
        /// </summary>
        private void _OkButton_Click(object sender, System.EventArgs e)
        {
            TrackerAttributeType attributeType = _AttributeTypeComboBox.SelectedItem as TrackerAttributeType;
            if (attributeType != null)
            {
                _AttributeInfo.Name = attributeType.Name;
                _AttributeInfo.Id = String.Format("{0}", attributeType.Id);
            }

            // A selected legal value overrides typed text; when the dropdown is empty,
            // SelectedItem is null and the text box value stands.
            String attributeValue = _AttributeValueComboBox.SelectedItem as String;
            if (attributeValue != null)
                _AttributeInfo.Value = attributeValue;

        }


        /// <summary>
        /// Selects the type whose Name matches the stored name and loads its legal values. It then
        /// selects the matching legal value, or shows the stored value in the text box when no
        /// legal values were loaded. If no type matches, the first type stays selected and the text
        /// path is taken.
        /// </summary>
        private void InitControls()
        {
            if (_AttributeInfo != null)
            {
                // Counts items alongside the foreach so the match's position can be set as
                // SelectedIndex.
                Int32 selectedIndex = 0;

                //AttributeName selection
                foreach (Object attribName in _AttributeTypeComboBox.Items)
                {
                    TrackerAttributeType attributeType = attribName as TrackerAttributeType;
                    if (attributeType != null &&
                        attributeType.Name == _AttributeInfo.Name)
                    {
                        _AttributeTypeComboBox.SelectedIndex = selectedIndex;
                        LoadLegalValues(attributeType);
                        break;
                    }
                    selectedIndex++;
                }

                //Values
                if (_AttributeValueComboBox.Items.Count > 0)
                {
                    if (_AttributeInfo != null)
                    {
                        selectedIndex = 0;
                        foreach (Object value in _AttributeValueComboBox.Items)
                        {
                            string valueString = value as string;
                            if (valueString != null &&
                                valueString == _AttributeInfo.Value)
                            {
                                _AttributeValueComboBox.SelectedIndex = selectedIndex;
                                _AttributeValueComboBox.Visible = true;
                                _AttributeValueTextBox.Visible = false;
                                break;
                            }
                            selectedIndex++;
                        }
                    }
                }
                else
                {
                    _AttributeValueTextBox.Text = _AttributeInfo.Value;
                    _AttributeValueComboBox.Visible = false;
                    _AttributeValueTextBox.Visible = true;
                }
            }
        }
    }

    /// <summary>
    /// Plain holder of an attribute's name, value and id, all null until set; the dialog stores the
    /// type's numeric id here as a string.
    /// </summary>
    public class AttributeInfo
    {
        private string _Name;
        private string _Value;
        private string _Id;

        public AttributeInfo()
        {
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }

        public string Id
        {
            get { return _Id; }
            set { _Id = value; }
        }
    }
}
