/*
 * Lets the user choose a revision of the first member selected in an OpenPrompt, and accepts it
 * only if the flow cache holds that revision. The constructor starts the spinner at the member's
 * current version, caps it at the member's latest version and binds the spinner's Value to the
 * Revision property, so the property follows the spinner as it changes. OK looks up the revision
 * and either closes the dialog or keeps it open and shows a message. The dialog closes itself when
 * the session connection goes down, and it drops that subscription while closing.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using PELMEDEX.Cafe.Interface.Services;
using PELMEDEX.IceLib.Connection;
using PELMEDEX.ProcessAutomation.ConfigLayer;
using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.DataTypes.Definitions;
using PELMEDEX.ProcessAutomation.Interface;
using PELMEDEX.ProcessAutomation.Workspace.Properties;

namespace PELMEDEX.ProcessAutomation.Workspace
{
    public partial class OpenRevisionPrompt : Form
    {
        readonly IProcessAutomationService _ProcessAutomationService = ServicesManager.Get(
                typeof(IProcessAutomationService), true) as IProcessAutomationService;

        readonly IFlowCache _FlowCache = ServicesManager.Get(typeof(IFlowCache)) as IFlowCache;

        string _revision = string.Empty;

        OpenPrompt _openPrompt;
        IWorkspaceMember _selectedMember;

        public OpenRevisionPrompt(OpenPrompt openPrompt)
        {
            _openPrompt = openPrompt;

            InitializeComponent();
            _ProcessAutomationService.Session.ConnectionStateChanged += ConnectionStateChanged;
            // Reads element 0 without a check, so the OpenPrompt must have at least one selected
            // object when this dialog is built.
            _selectedMember = _openPrompt.SelectedObjects[0];
            _revision = _selectedMember.Version;
            // The invariant culture keeps the parse independent of the user's locale. The designer
            // sets Minimum to 1, so a LatestVersion of "3" gives a spinner range of 1 to 3.
            numericUpDown.Maximum = Decimal.Parse(_selectedMember.LatestVersion, System.Globalization.NumberFormatInfo.InvariantInfo);
            numericUpDown.DataBindings.Add("Value", this, "Revision", false, DataSourceUpdateMode.OnPropertyChanged);
            buttonOK.Click += OnOK;
        }

        void ConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            if(e.State == ConnectionState.Down)
            {
                Close();
            }
        }

        public string Revision
        {
            get { return this._revision; }
            set { this._revision = value; }
        }

        void OnOK(object sender, EventArgs e)
        {
            using(ApplicationWaitCursor wait = new ApplicationWaitCursor())
            {
                VersionKey versionKey = new VersionKey(_selectedMember.Category,
                    _selectedMember.Id,
                    Revision);


                if(_FlowCache.DoesFlowItemExistByVersion(versionKey))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // The OK button's DialogResult is OK, so on a miss this line resets it to None
                    // to keep the form open after the message.
                    DialogResult = DialogResult.None;
                    _ProcessAutomationService.ShowMessage(
                        null,
                        Resources.Open_Error_Revision_Does_Not_Exist,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button1);
                }
            }
        }

        private void labelName_Click(object sender, EventArgs e)
        {

        }

        private void OpenRevisionPrompt_Validating(object sender, CancelEventArgs e)
        {

        }

        private void OpenRevisionPrompt_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the handler added in the constructor so that a later connection change does
            // not call Close on this form after it has closed.
            _ProcessAutomationService.Session.ConnectionStateChanged -= ConnectionStateChanged;
        }
    }
}
