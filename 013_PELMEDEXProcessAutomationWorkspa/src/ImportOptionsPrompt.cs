/*
 * Dialog that asks whether an imported object should replace an existing flow item or be saved
 * under a new name. The constructor puts the existing item's display name into the title and
 * pre-fills a generated unique clone name. It then binds the replace radio and the name box to
 * Replace and NewName, and the caller reads the choice from these after the dialog closes. The OK
 * button follows the selection: it is always enabled for replace, and for a new name it is enabled
 * only when the name validates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    public class ImportOptionsPrompt : Form
    {
        private IRevisionedDesignableObject _objectToImport;
        private IContainer components;
        private RadioButton replaceRadio;
        private RadioButton nameRadio;
        private TextBox newNameTextBox;
        private Button buttonCancel;
        private Button buttonOK;
        private Label newNameLabel;
        private ErrorProvider errorProvider;

        /// <summary>
        /// Starts true to match replaceRadio, which InitializeComponent checks by default.
        /// </summary>
        private bool _replace = true;
        private string _name = string.Empty;

        public ImportOptionsPrompt(FlowItem existingItem, IRevisionedDesignableObject objectToImport)
        {
            InitializeComponent();

            _objectToImport = objectToImport;
            // The caption loaded from resources is used as a format string, with the existing
            // item's display name as its first argument.
            Text = string.Format(Text, existingItem.DisplayName);
            // The object's Definition must implement IRevisionedDesignableObjectDefinition; the
            // same cast is repeated in ValidateName.
            string newName = (objectToImport.Definition as IRevisionedDesignableObjectDefinition).GenerateUniqueCloneName(objectToImport);
            newNameTextBox.Text = newName;
            // Set before binding so that the property and the text box start with the same
            // generated name.
            NewName = newName;

            // OnPropertyChanged writes each change into Replace and NewName right away. Only
            // replaceRadio is bound, so choosing a new name shows up as Replace being false.
            replaceRadio.DataBindings.Add(new Binding("Checked", this, "Replace", false, DataSourceUpdateMode.OnPropertyChanged));
            newNameTextBox.DataBindings.Add(new Binding("Text", this, "NewName", false, DataSourceUpdateMode.OnPropertyChanged));

            replaceRadio.CheckedChanged += replaceRadio_CheckedChanged;
        }

        void replaceRadio_CheckedChanged(object sender, EventArgs e)
        {
            // With replace chosen, the name is irrelevant, so OK is enabled without validation and
            // the name input is disabled.
            if (replaceRadio.Checked)
            {
                buttonOK.Enabled = true;
                newNameLabel.Enabled = false;
                newNameTextBox.Enabled = false;
            }
            else
            {
                newNameLabel.Enabled = true;
                newNameTextBox.Enabled = true;
                buttonOK.Enabled = ValidateName();
            }
        }

        public bool Replace
        {
            get
            {
                return _replace;
            }
            set
            {
                _replace = value;
            }
        }

        public string NewName
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Focuses and selects the suggested name so that typing overwrites it.
        /// </summary>
        private void nameRadio_CheckedChanged(object sender, EventArgs e)
        {
            newNameTextBox.Focus();
            newNameTextBox.SelectAll();
        }

        private void newNameTextBox_TextChanged(object sender, EventArgs e)
        {
            buttonOK.Enabled = ValidateName();
        }

        private bool ValidateName()
        {
            // Validates the text box contents through the definition's name rules. On failure, its
            // message is shown next to the box and OK is disabled.
            IRevisionedDesignableObjectDefinition definition = _objectToImport.Definition as IRevisionedDesignableObjectDefinition;
            NameValidationError nameValidationError = 0;
            string validationMessage = string.Empty;
            if (definition.IsValidName(newNameTextBox.Text, out nameValidationError, out validationMessage))
            {
                errorProvider.Clear();
                return true;
            }
            else
            {
                errorProvider.SetError(newNameTextBox, validationMessage);
                return false;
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

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportOptionsPrompt));
            this.replaceRadio = new System.Windows.Forms.RadioButton();
            this.nameRadio = new System.Windows.Forms.RadioButton();
            this.newNameTextBox = new System.Windows.Forms.TextBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.newNameLabel = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // replaceRadio
            // 
            resources.ApplyResources(this.replaceRadio, "replaceRadio");
            this.replaceRadio.Checked = true;
            this.replaceRadio.Name = "replaceRadio";
            this.replaceRadio.TabStop = true;
            this.replaceRadio.UseVisualStyleBackColor = true;
            // 
            // nameRadio
            // 
            resources.ApplyResources(this.nameRadio, "nameRadio");
            this.nameRadio.Name = "nameRadio";
            this.nameRadio.UseVisualStyleBackColor = true;
            this.nameRadio.CheckedChanged += new System.EventHandler(this.nameRadio_CheckedChanged);
            // 
            // newNameTextBox
            // 
            resources.ApplyResources(this.newNameTextBox, "newNameTextBox");
            this.newNameTextBox.Name = "newNameTextBox";
            this.newNameTextBox.TextChanged += new System.EventHandler(this.newNameTextBox_TextChanged);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.CausesValidation = false;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // newNameLabel
            // 
            resources.ApplyResources(this.newNameLabel, "newNameLabel");
            this.newNameLabel.Name = "newNameLabel";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // ImportOptionsPrompt
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.newNameTextBox);
            this.Controls.Add(this.newNameLabel);
            this.Controls.Add(this.nameRadio);
            this.Controls.Add(this.replaceRadio);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImportOptionsPrompt";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
