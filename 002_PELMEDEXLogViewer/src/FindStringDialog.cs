/*
 * Modal find dialog that collects the search text, the scan direction and the match and format
 * flags for a log search. The properties convert checkbox and radio state into FilteredReader and
 * LogFilterOnString enum values and back. The caller can preset them and disable or relabel
 * options before showing the dialog, then read them after it closes with OK. On OK the text is
 * checked by building a LogFilterOnString, and it is recorded in a static recent-first history
 * that fills the combo box of every later instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace PELMEDEX.LogViewer
{
    public class FindStringDialog : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label labelSearchLabel;
        private System.Windows.Forms.ComboBox comboSearchString;
        private System.Windows.Forms.GroupBox groupDirection;
        private System.Windows.Forms.RadioButton radioDirectionBackward;
        private System.Windows.Forms.RadioButton radioDirectionForward;
        private System.Windows.Forms.GroupBox groupOptions;
        private System.Windows.Forms.CheckBox checkSameThread;
        private System.Windows.Forms.CheckBox checkRegExpression;
        private System.Windows.Forms.CheckBox checkMatchCase;
        private System.Windows.Forms.CheckBox checkIncludeFunctionName;
        private System.Windows.Forms.CheckBox checkIgnoreInvalidSeq;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;

        /// <summary>
        /// Static, so one history list is shared by every dialog instance in the process. It is
        /// kept most recent first and capped at 40 entries by buttonOk_Click.
        /// </summary>
        static List<string> s_pastSearchStrings = new List<string>();

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public FindStringDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Items are copied in list order, so the most recently used string appears at the top
            // of the drop-down.
            foreach (string searchString in s_pastSearchStrings)
            {
                comboSearchString.Items.Add(searchString);
            }
        }

        public string SearchText
        {
            get
            {
                return comboSearchString.Text;
            }
            set
            {
                comboSearchString.Text = value;
            }
        }

        public FilteredReader.EScanDirection SearchDirection
        {
            get
            {
                // Only the Backward radio is tested, so the result is Forward whenever both radios
                // are unchecked, as after DisableDirectionControls.
                return radioDirectionBackward.Checked ?
                    FilteredReader.EScanDirection.eScanDirection_Backward : FilteredReader.EScanDirection.eScanDirection_Forward;
            }
            set
            {
                // Both radios are assigned, so a value matching neither direction leaves both
                // unchecked.
                radioDirectionBackward.Checked = value == FilteredReader.EScanDirection.eScanDirection_Backward;
                radioDirectionForward.Checked = value == FilteredReader.EScanDirection.eScanDirection_Forward;
            }
        }

        public LogFilterOnString.EMatchModeFlag filterModeFlags
        {
            get
            {
                // Match case is inverted: CaseInsensitive is added when the box is unchecked. For
                // example, regex on and match case off gives UseRegexp | CaseInsensitive.
                LogFilterOnString.EMatchModeFlag flags = 0;
                if (checkSameThread.Checked)
                    flags |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread;
                if (checkRegExpression.Checked)
                    flags |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp;
                if (!checkMatchCase.Checked)
                    flags |= LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive;

                return flags;
            }
            set
            {
                // Mirrors the getter, including the inverted case flag. Bits other than these
                // three are ignored.
                checkRegExpression.Checked = (value & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0;
                checkMatchCase.Checked = (value & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_CaseInsensitive) == 0;
                checkSameThread.Checked = (value & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread) > 0;
            }
        }

        public LogFilterOnString.EMatchFormatFlag filterFormatFlags
        {
            get
            {
                LogFilterOnString.EMatchFormatFlag flags = 0;
                if (checkIncludeFunctionName.Checked)
                    flags |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName;
                if (checkIgnoreInvalidSeq.Checked)
                    flags |= LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq;

                return flags;
            }
            set
            {
                checkIncludeFunctionName.Checked = (value & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName) > 0;
                checkIgnoreInvalidSeq.Checked = (value & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0;
            }
        }

        /// <summary>
        /// Both radios are cleared as well as disabled, so SearchDirection then reports Forward.
        /// </summary>
        public void DisableDirectionControls()
        {
            radioDirectionBackward.Checked = false;
            radioDirectionForward.Checked = false;
            radioDirectionBackward.Enabled = false;
            radioDirectionForward.Enabled = false;
        }

        /// <summary>
        /// Only the IgnoreInvalidSeq and IncludeFuncName bits are acted on. Each box is unchecked
        /// before it is disabled, so filterFormatFlags will not include that flag.
        /// </summary>
        public void DisableControls(LogFilterOnString.EMatchFormatFlag controls)
        {
            if ((controls & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0)
            {
                checkIgnoreInvalidSeq.Checked = false;
                checkIgnoreInvalidSeq.Enabled = false;
            }
            if ((controls & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName) > 0)
            {
                checkIncludeFunctionName.Checked = false;
                checkIncludeFunctionName.Enabled = false;
            }
        }

        /// <summary>
        /// Only the SameThread bit is honoured. Any other mode bits in controls are ignored.
        /// </summary>
        public void DisableControls(LogFilterOnString.EMatchModeFlag controls)
        {
            if ((controls & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_SameThread) > 0)
            {
                checkSameThread.Checked = false;
                checkSameThread.Enabled = false;
            }
        }

        /// <summary>
        /// The same text goes to every checkbox whose bit is set, so passing both bits gives both
        /// boxes identical labels.
        /// </summary>
        public void UpdateControlText(LogFilterOnString.EMatchFormatFlag control, String text)
        {
            if ((control & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IgnoreInvalidSeq) > 0)
            {
                checkIgnoreInvalidSeq.Text = text;
            }
            if ((control & LogFilterOnString.EMatchFormatFlag.eMatchFormatFlag_IncludeFuncName) > 0)
            {
                checkIncludeFunctionName.Text = text;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelSearchLabel = new System.Windows.Forms.Label();
            this.comboSearchString = new System.Windows.Forms.ComboBox();
            this.groupDirection = new System.Windows.Forms.GroupBox();
            this.radioDirectionForward = new System.Windows.Forms.RadioButton();
            this.radioDirectionBackward = new System.Windows.Forms.RadioButton();
            this.groupOptions = new System.Windows.Forms.GroupBox();
            this.checkRegExpression = new System.Windows.Forms.CheckBox();
            this.checkSameThread = new System.Windows.Forms.CheckBox();
            this.checkMatchCase = new System.Windows.Forms.CheckBox();
            this.checkIncludeFunctionName = new System.Windows.Forms.CheckBox();
            this.checkIgnoreInvalidSeq = new System.Windows.Forms.CheckBox();
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupDirection.SuspendLayout();
            this.groupOptions.SuspendLayout();
            this.SuspendLayout();
            //
            // labelSearchLabel
            //
            this.labelSearchLabel.Location = new System.Drawing.Point(12, 13);
            this.labelSearchLabel.Name = "labelSearchLabel";
            this.labelSearchLabel.Size = new System.Drawing.Size(69, 16);
            this.labelSearchLabel.TabIndex = 0;
            this.labelSearchLabel.Text = "&Text to Find:";
            //
            // comboSearchString
            //
            this.comboSearchString.Name = "comboSearchString";
            this.comboSearchString.Location = new System.Drawing.Point(87, 9);
            this.comboSearchString.Size = new System.Drawing.Size(352, 20);
            this.comboSearchString.DropDownHeight = 150;
            this.comboSearchString.Sorted = false;
            this.comboSearchString.DropDownStyle = ComboBoxStyle.DropDown;
            this.comboSearchString.TabIndex = 1;
            this.comboSearchString.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            //
            // groupDirection
            //
            this.groupDirection.Controls.Add(this.radioDirectionBackward);
            this.groupDirection.Controls.Add(this.radioDirectionForward);
            this.groupDirection.Location = new System.Drawing.Point(15, 52);
            this.groupDirection.Name = "groupDirection";
            this.groupDirection.Size = new System.Drawing.Size(104, 74);
            this.groupDirection.TabIndex = 2;
            this.groupDirection.TabStop = false;
            this.groupDirection.Text = "Search Direction";
            //
            // radioDirectionForward
            //
            this.radioDirectionForward.AutoSize = true;
            this.radioDirectionForward.Checked = true;
            this.radioDirectionForward.Location = new System.Drawing.Point(14, 19);
            this.radioDirectionForward.Name = "radioDirectionForward";
            this.radioDirectionForward.Size = new System.Drawing.Size(63, 17);
            this.radioDirectionForward.TabIndex = 0;
            this.radioDirectionForward.TabStop = true;
            this.radioDirectionForward.Text = "F&orward";
            this.radioDirectionForward.UseVisualStyleBackColor = true;
            //
            // radioDirectionBackward
            //
            this.radioDirectionBackward.AutoSize = true;
            this.radioDirectionBackward.Location = new System.Drawing.Point(14, 42);
            this.radioDirectionBackward.Name = "radioDirectionBackward";
            this.radioDirectionBackward.Size = new System.Drawing.Size(73, 17);
            this.radioDirectionBackward.TabIndex = 1;
            this.radioDirectionBackward.Text = "&Backward";
            this.radioDirectionBackward.UseVisualStyleBackColor = true;
            //
            // groupOptions
            //
            this.groupOptions.Controls.Add(this.checkIncludeFunctionName);
            this.groupOptions.Controls.Add(this.checkMatchCase);
            this.groupOptions.Controls.Add(this.checkSameThread);
            this.groupOptions.Controls.Add(this.checkRegExpression);
            this.groupOptions.Controls.Add(this.checkIgnoreInvalidSeq);
            this.groupOptions.Location = new System.Drawing.Point(132, 52);
            this.groupOptions.Name = "groupOptions";
            this.groupOptions.Size = new System.Drawing.Size(307, 93);
            this.groupOptions.TabIndex = 3;
            this.groupOptions.TabStop = false;
            this.groupOptions.Text = "Options";
            //
            // checkRegExpression
            //
            this.checkRegExpression.AutoSize = true;
            this.checkRegExpression.Location = new System.Drawing.Point(12, 17);
            this.checkRegExpression.Name = "checkRegExpression";
            this.checkRegExpression.Size = new System.Drawing.Size(136, 17);
            this.checkRegExpression.TabIndex = 0;
            this.checkRegExpression.Text = "use &regular expressions";
            this.checkRegExpression.UseVisualStyleBackColor = true;
            //
            // checkSameThread
            //
            this.checkSameThread.AutoSize = true;
            this.checkSameThread.Location = new System.Drawing.Point(12, 40);
            this.checkSameThread.Name = "checkSameThread";
            this.checkSameThread.Size = new System.Drawing.Size(138, 17);
            this.checkSameThread.TabIndex = 1;
            this.checkSameThread.Text = "search in current t&hread";
            this.checkSameThread.UseVisualStyleBackColor = true;
            //
            // checkMatchCase
            //
            this.checkMatchCase.AutoSize = true;
            this.checkMatchCase.Location = new System.Drawing.Point(173, 17);
            this.checkMatchCase.Name = "checkMatchCase";
            this.checkMatchCase.Size = new System.Drawing.Size(81, 17);
            this.checkMatchCase.TabIndex = 2;
            this.checkMatchCase.Text = "match &case";
            this.checkMatchCase.UseVisualStyleBackColor = true;
            //
            // checkIncludeFunctionName
            //
            this.checkIncludeFunctionName.AutoSize = true;
            this.checkIncludeFunctionName.Location = new System.Drawing.Point(173, 40);
            this.checkIncludeFunctionName.Name = "checkIncludeFunctionName";
            this.checkIncludeFunctionName.Size = new System.Drawing.Size(130, 17);
            this.checkIncludeFunctionName.TabIndex = 3;
            this.checkIncludeFunctionName.Text = "include &function name";
            this.checkIncludeFunctionName.UseVisualStyleBackColor = true;
            //
            // checkIgnoreInvalidSeq
            //
            this.checkIgnoreInvalidSeq.AutoSize = true;
            this.checkIgnoreInvalidSeq.Location = new System.Drawing.Point(12, 63);
            this.checkIgnoreInvalidSeq.Name = "checkIgnoreInvalidSeq";
            this.checkIgnoreInvalidSeq.Size = new System.Drawing.Size(130, 17);
            this.checkIgnoreInvalidSeq.TabIndex = 4;
            this.checkIgnoreInvalidSeq.Text = "ignore in&valid encoding characters";
            this.checkIgnoreInvalidSeq.UseVisualStyleBackColor = true;
            //
            // buttonOk
            //
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(259, 155);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(87, 28);
            this.buttonOk.TabIndex = 4;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(buttonOk_Click);
            this.buttonOk.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            //
            // buttonCancel
            //
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(352, 155);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 28);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            //
            // FindStringDlg
            //
            this.AcceptButton = this.buttonOk;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(451, 192);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MinimumSize = new System.Drawing.Size(459, 212);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.groupOptions);
            this.Controls.Add(this.groupDirection);
            this.Controls.Add(this.comboSearchString);
            this.Controls.Add(this.labelSearchLabel);
            this.Name = "FindStringDlg";
            this.Text = "Find Text";
            this.groupDirection.ResumeLayout(false);
            this.groupDirection.PerformLayout();
            this.groupOptions.ResumeLayout(false);
            this.groupOptions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        void buttonOk_Click(object sender, EventArgs e)
        {
            // The OK button's DialogResult sets the form result before this handler runs.
            // Resetting it to None keeps the modal form open if validation below throws.
            DialogResult = DialogResult.None;

            try
            {
                // Without any special character the text is searched as plain text
                if ((filterModeFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0
                     && comboSearchString.Text.IndexOfAny(new char[] { '.', '[', '{', '(', ')', '\\', '*', '+', '?', '|', '^', '$', ']', '}' }) == -1)
                {
                    // For example, "timeout" with regex checked becomes a plain search, while
                    // "time.*out" keeps regex mode.
                    checkRegExpression.Checked = false;
                }

                // filterModeFlags is read again here, so the regex flag cleared just above is
                // respected.
                if ((filterModeFlags & LogFilterOnString.EMatchModeFlag.eMatchModeFlag_UseRegexp) > 0
                     && comboSearchString.Text != null && comboSearchString.Text != string.Empty)
                {
                    // The instance is not kept. Building it is the check, and an exception from it
                    // goes to the catch below and leaves the dialog open.
                    LogFilterOnString filter = new LogFilterOnString(comboSearchString.Text, filterModeFlags, filterFormatFlags);
                }
                if (comboSearchString.Text != null && comboSearchString.Text != string.Empty)
                {
                    // Removing before inserting moves a repeated string to the front instead of
                    // duplicating it. With 40 stored entries, adding a new one makes 41, and the
                    // oldest is dropped.
                    s_pastSearchStrings.Remove(comboSearchString.Text);
                    s_pastSearchStrings.Insert(0, comboSearchString.Text);
                    while (s_pastSearchStrings.Count > 40)
                        s_pastSearchStrings.RemoveAt(s_pastSearchStrings.Count - 1);
                }

                // Reached only when nothing above threw, so the history is updated and the dialog
                // closes only for accepted input.
                DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                // Regular Expression was improperly defined.
                // Alert user and do not close the form.
                LogWindow.ShowStandardException("The regular expression you specified is improperly formatted.\n\n" + ex.Message);
            }
        }
    }
}
