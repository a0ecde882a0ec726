using System;
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.Directory
{
    /// <summary>
    /// A page that a plug-in adds to the contact properties dialog; it raises DataModified when the user changes its data.
    /// </summary>
    public class ContactPropertiesControl : UserControl
    {
        public event EventHandler DataModified;

        protected virtual void OnDataModified(EventArgs e)
        {
            if (DataModified != null)
            {
                DataModified(this, e);
            }
        }
    }
}
