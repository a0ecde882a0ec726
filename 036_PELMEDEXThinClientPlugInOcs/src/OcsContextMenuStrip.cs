/*
 * A context menu strip that holds the contact it was opened for and raises ContactChanged whenever
 * a different contact instance is assigned, so handlers can rebuild the menu for that contact.
 */
using System;
using System.Windows.Forms;
using PELMEDEX.ThinClient.PlugIn.Ocs.Wrapper;


namespace PELMEDEX.ThinClient.PlugIn.Ocs
{
    public class OcsContextMenuStrip : ContextMenuStrip
    {
        private Contact _contact;

        public Contact Contact
        {
            get
            {
                return (this._contact);
            }
            set
            {
                // Compares references, not Equals: assigning the same instance again raises
                // nothing, while a distinct Contact with the same sign-in name still raises
                // ContactChanged.
                if (!object.ReferenceEquals(this._contact, value))
                {
                    this._contact = value;
                    this.OnContactChanged();
                }
            }
        }

        protected virtual void OnContactChanged()
        {
            EventHandler handler = this.ContactChanged;
            if (handler != null)
            {
                // Exceptions from any handler are swallowed, so a failing listener does not
                // propagate out of the Contact setter.
                try
                {
                    handler(this, EventArgs.Empty);
                }
                catch { }
            }
        }

        public event EventHandler ContactChanged;
    }
}
