/*
 * Shows a single shared window listing the contacts returned by Campground and lets the user stop
 * or re-add a camp on the selected one. ShowForm creates the window on first use, or after it has
 * been disposed, and reuses it afterwards. The list is rebuilt on every CampListChanged event on
 * the UI thread, and the selection is kept where the same contact is still present. Dispose
 * unsubscribes and releases the shared reference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Directories;

namespace PELMEDEX.ThinClient.Alerting
{
	/// <summary>
	/// Form that shows the list of camped contacts.
	/// </summary>
	public class ShowCamps : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button _btStop;

		private System.Windows.Forms.Button _btClose;

		private System.Windows.Forms.ListBox _listCamps;

		private static readonly Object padlock = new Object();
		private static ShowCamps _instance = null;

        /// <summary>
        /// Wraps a contact for the sorted list box, which displays and orders items by the
        /// identifier cached for ToString.
        /// </summary>
        private class CampEntry
        {
            public ContactEntry ContactEntry;
            private string _strDisplay;
            public CampEntry(ContactEntry entry)
            {
                ContactEntry = entry;
                _strDisplay = entry.GetDisplayableIdentifier();
            }

            public override string ToString()
            {
                return _strDisplay;
            }

            public override int GetHashCode()
            {
                return _strDisplay.GetHashCode();
            }
        }

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public static void ShowForm()
		{
			// The lock guards the check and the creation, so concurrent callers get the same
			// window; a disposed window is replaced by a new one owned by the main form.
			lock(padlock)
			{
				if (_instance == null || _instance.IsDisposed)
					_instance = new ShowCamps(PrimeForm.Form);
			}
			_instance.Activate();
			_instance.CenterToParent();
			_instance.Show();
		}

		public ShowCamps(Form OwnerForm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			if (OwnerForm != null)
				Owner = OwnerForm;

			UpdateList();

			// Subscribe to changes in the camp list
			Campground.CampListChanged += new EventHandler(OnCampListChanged);
		}

		public ShowCamps() : this(null)
		{
		}

		/// <summary>
		/// Update the contents of the camp list
		/// </summary>
		private void UpdateList()
		{
			// Events may arrive off the UI thread, so the call is re-queued on the form's thread
			// and this invocation returns without touching the controls.
			if (InvokeRequired)
			{
				MethodInvoker mInvoked = new MethodInvoker(UpdateList);
				BeginInvoke(mInvoked);
				return;
			}
			// Get the selected item
			String strPrev = null;
			// Items are rebuilt as new objects, so the selection is remembered by StatusUri and
			// restored with an ordinal comparison.
			CampEntry idx = _listCamps.SelectedItem as CampEntry;
			if (idx != null)
				strPrev = idx.ContactEntry.StatusUri;

			// Clear the list
			_listCamps.Items.Clear();

			// Go retrieve them
			ContactEntry[] entries = Campground.GetCampeeList();

			// Fill in the list
			foreach (ContactEntry entry in entries)
			{
				_listCamps.Items.Add(new CampEntry(entry));
			}

			// Select
			if (strPrev != null)
			{
				foreach (CampEntry entry in _listCamps.Items)
				{
					if (String.Equals(entry.ContactEntry.StatusUri, strPrev, StringComparison.Ordinal))
					{
						_listCamps.SelectedItem = entry;
						break;
					}
				}
			}
		}

		private void OnCampListChanged(object sender, EventArgs args)
		{
			UpdateList();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				Campground.CampListChanged -= new EventHandler(OnCampListChanged);

				// Clears the shared reference only when it points at this window, so disposing
				// another instance leaves the shared one in place.
				if (System.Object.ReferenceEquals(_instance, this))
					_instance = null;

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShowCamps));
			this._listCamps = new System.Windows.Forms.ListBox();
			this._btStop = new System.Windows.Forms.Button();
			this._btClose = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _listCamps
			// 
			resources.ApplyResources(this._listCamps, "_listCamps");
			this._listCamps.Name = "_listCamps";
			this._listCamps.Sorted = true;
			this._listCamps.SelectedIndexChanged += new System.EventHandler(this.OnSelection);
			this._listCamps.DoubleClick += new System.EventHandler(this.OnDoubleClick);
			// 
			// _btStop
			// 
			resources.ApplyResources(this._btStop, "_btStop");
			this._btStop.Name = "_btStop";
			this._btStop.Click += new System.EventHandler(this.OnStopCamp);
			// 
			// _btClose
			// 
			resources.ApplyResources(this._btClose, "_btClose");
			this._btClose.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btClose.Name = "_btClose";
			this._btClose.Click += new System.EventHandler(this.OnClose);
			// 
			// ShowCamps
			// 
			this.AcceptButton = this._btClose;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this._btClose;
			this.Controls.Add(this._btClose);
			this.Controls.Add(this._btStop);
			this.Controls.Add(this._listCamps);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ShowCamps";
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);
		}
		#endregion

		private void OnClose(object sender, System.EventArgs e)
		{
			Close();
		}

		private void OnStopCamp(object sender, System.EventArgs e)
		{
			// Get the selected item
			CampEntry idx = _listCamps.SelectedItem as CampEntry;
			if (idx != null)
			{
				Campground.StopCampee(idx.ContactEntry);
			}
		}

		private void OnSelection(object sender, System.EventArgs e)
		{
			// The Stop button is enabled only while an item is selected.
			_btStop.Enabled = (_listCamps.SelectedItem != null);
		}

		private void OnDoubleClick(object sender, System.EventArgs e)
		{
			// A double-click adds the contact as a campee again, but only while the connection is
			// up.
			if (ConnManager.Up)
			{
				CampEntry idx = _listCamps.SelectedItem as CampEntry;
				if (idx != null)
				{
					Campground.AddCampee(idx.ContactEntry);
				}
			}
		}
	}
}
