/*
 * Shows a phone number, an extension and an autodial-extension checkbox, and keeps an editable
 * phone-number object in step with them. Setting Number builds that object and fills the controls.
 * Each edit in a text box or the checkbox goes through OnNumberChanged, which copies all three
 * values back, re-evaluates the Dial button and raises NumberChanged. Dialing hands the editable
 * object's DialString to AdvancedDialOptionsHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.IceLib.Directories;
using PELMEDEX.ThinClient.Desktop;

namespace PELMEDEX.ThinClient.Directory
{
    internal class PhoneNumberControl : UserControl
    {
        // fields

        private Button _btDial;
        private CheckBox _chkExt;
        private Label _lbExt;
        private TextBox _textNumber;
        private TextBox _textExt;

        /// <summary>
        /// Editable copy that mirrors the UI and is what the Number getter returns, so callers see
        /// the user's edits rather than the value they set.
        /// </summary>
        private EditableDirectoryPhoneNumber _editDirPhoneNumber;
        // The original phone number as it was handed to the control.
        private DirectoryPhoneNumber _originalDirectoryPhoneNumber;

        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Backing delegate for the NumberChanged event, combined and removed by its accessors.
        /// </summary>
        private event System.EventHandler __NumberChanged;


        //
        // Constructor
        //

        public PhoneNumberControl()
        {
            InitializeComponent();
        }


        //
        // Properties
        //

        public DirectoryPhoneNumber Number
        {
            get
            {
                // handled by number/ext changed events
                return _editDirPhoneNumber;
            }

            set
            {
                // need to hold onto the original number in case the user doesn't modify it
                // Then set our number to an Editable that is populated with the
                // values from the orignal... phone number.
                _originalDirectoryPhoneNumber = value;

                // fill out the UI

                if (value != null)
                {
                    // Must be created before the controls are filled, because setting their values
                    // raises the change handlers, which write into this object.
                    _editDirPhoneNumber = new EditableDirectoryPhoneNumber(value);

                    // Filling these controls may run OnNumberChanged and raise NumberChanged as a
                    // side effect of setting Number.
                    _textNumber.Text = _originalDirectoryPhoneNumber.PhoneNumber;
                    _textExt.Text = _originalDirectoryPhoneNumber.Extension;
                    _chkExt.Checked = _originalDirectoryPhoneNumber.AutodialExtension;
                }
                else
                {
                    this._editDirPhoneNumber = new EditableDirectoryPhoneNumber();

                    // clear UI
                    _textNumber.Text = "";
                    _textExt.Text = "";
                    _chkExt.Checked = false;
                }

            }
        }

        
        public bool ReadOnly
        {
            get
            {
                // Reports only the number box, though the setter changes both boxes; the checkbox
                // is never made read-only here.
                return _textNumber.ReadOnly;
            }

            set
            {
                _textNumber.ReadOnly = _textExt.ReadOnly = value;
            }
        }


        //
        // Methods
        //

        public void UpdateDialButton()
        {
            // FYI, this isn't looks at selection count, but rather "Number" property
            // which is a phone number
            if (ThinClient.Desktop.ConnManager.Up 
                && !(Number.IsEmpty)
                )
            {
                // Enabled only when the connection is up and the current number is non-empty, for
                // example an empty number with the connection up leaves the button disabled.
                _btDial.Enabled = true;
            }
            else
            {
                _btDial.Enabled = false;
            }
        }


        protected  override void Dispose(bool disposing)
        {
            if(disposing)
            {
                // Only the managed container is disposed here; child controls are released by the
                // base class.
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Control generated InitializeComponent
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhoneNumberControl));
            this._textNumber = new System.Windows.Forms.TextBox();
            this._btDial = new System.Windows.Forms.Button();
            this._chkExt = new System.Windows.Forms.CheckBox();
            this._lbExt = new System.Windows.Forms.Label();
            this._textExt = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _textNumber
            // 
            resources.ApplyResources(this._textNumber, "_textNumber");
            this._textNumber.Name = "_textNumber";
            this._textNumber.TextChanged += new System.EventHandler(this.OnNumberChanged);
            // 
            // _btDial
            // 
            resources.ApplyResources(this._btDial, "_btDial");
            this._btDial.Name = "_btDial";
            this._btDial.Click += new System.EventHandler(this.OnDial);
            // 
            // _chkExt
            // 
            resources.ApplyResources(this._chkExt, "_chkExt");
            this._chkExt.Name = "_chkExt";
            this._chkExt.CheckedChanged += new System.EventHandler(this.OnNumberChanged);
            // 
            // _lbExt
            // 
            resources.ApplyResources(this._lbExt, "_lbExt");
            this._lbExt.Name = "_lbExt";
            // 
            // _textExt
            // 
            resources.ApplyResources(this._textExt, "_textExt");
            this._textExt.Name = "_textExt";
            this._textExt.TextChanged += new System.EventHandler(this.OnNumberChanged);
            // 
            // PhoneNumberControl
            // 
            this.Controls.Add(this._textExt);
            this.Controls.Add(this._lbExt);
            this.Controls.Add(this._chkExt);
            this.Controls.Add(this._btDial);
            this.Controls.Add(this._textNumber);
            this.Name = "PhoneNumberControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        
        private void OnDial(object sender, System.EventArgs e)
        {
            // When the connection is down the click does nothing at all, without even a trace
            // message.
            if (ConnManager.Up == true)
            {
                // I'm OK with not checking for advanced dial options because the Dial button
                // appears in the dir contact info which is not the advanced dial search dlg
                if (_editDirPhoneNumber.IsEmpty == true)
                {
                    TraceTopics.Directory.warning("PhoneNumberControl.OnDial no number to dial");
                    return;
                }

                // DialString, not the raw number text, is what is logged and sent to the dial
                // helper.
                TraceTopics.Directory.note("PhoneNumberControl.OnDial dialing {}", _editDirPhoneNumber.DialString);

                // The owning form is passed so the helper has a parent window; the second argument
                // is left null.
                AdvancedDialOptionsHelper.Instance.BeginDial(_editDirPhoneNumber.DialString, null, this.FindForm());
                return;
            }
        }


        private void OnNumberChanged(object sender, System.EventArgs e)
        {
            // All three values are copied on every change, whichever control raised it.
            this._editDirPhoneNumber.PhoneNumber = _textNumber.Text;
            this._editDirPhoneNumber.Extension = _textExt.Text;
            this._editDirPhoneNumber.AutodialExtension = _chkExt.Checked;

            // update dial button
            UpdateDialButton();

            // fire phone number changed event
            if (this.__NumberChanged != null)
            {
                __NumberChanged(this, System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Occurs when the phone number is changed
        /// </summary>
        public event System.EventHandler NumberChanged
        {
            // Synchronized locks on this instance, so subscriptions from several threads do not
            // lose handlers while combining.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                this.__NumberChanged = ((System.EventHandler)System.Delegate.Combine(this.__NumberChanged, value));
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                this.__NumberChanged = ((System.EventHandler)System.Delegate.Remove(this.__NumberChanged, value));
            }
        }
}
}
