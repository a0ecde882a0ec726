using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Resources;
using PELMEDEX.ThinClient.Config;
using PELMEDEX.ThinClient.ClientLib;
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.ThinClient.Common;
using PELMEDEX.Windows.Forms;

namespace PELMEDEX.ThinClient.Config
{
	/// <summary>
	/// List view that takes part in the settings pages for the monitored queues
	/// </summary>
	public class I3SettingMonitoredQueuesListView : ListView, IUserSettingControlCallback
	{
		private System.ComponentModel.Container components = null;
		public event EventHandler ControlValueChanged;
	    

		public I3SettingMonitoredQueuesListView()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		/// <summary>
		/// The setting type is fixed at DSAttribute, and the setter ignores any value assigned.
		/// </summary>
		public ControlSettingType SettingType
		{
			get { return ControlSettingType.DSAttribute; }
			set { }
		}

		public bool Initialize()
		{
			return true;
		}

		public object InitialValueLoadedByControl
		{
			get { return null; }
		}

	    public bool IsModified(ref string ModifiedString)
	    {
	        // Assumes the list is hosted directly on an I3PageMonitoredQueues; any other parent
	        // throws InvalidCastException. Modification state is owned by the page, not by this
	        // list.
	        return ((I3PageMonitoredQueues) Parent).IsModified();
	    }

		/// <summary>
		/// Always reports that no initial value was loaded, because the list's contents are managed
		/// by the parent page.
		/// </summary>
		public bool LoadInitialValue()
		{
			return false;
		}

		public void UpdateForState()
		{
		}

		public bool ValueIsValid(ref string ErrorReason)
		{
			return true;
		}

		public bool SetDataManager(object DataManager)
		{
			return true;
		}

		public bool SaveCurrentValue()
		{
			return true;
		}

		public bool RevertToOriginal()
		{
            return true;
		}

		/// <summary>
		/// Raises ControlValueChanged only when a subscriber exists. Callers use this to tell the
		/// settings framework that the list changed.
		/// </summary>
		public void FireEvents()
		{
            if(ControlValueChanged != null)
            {
                ControlValueChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            
        }
		#endregion

	}
}
