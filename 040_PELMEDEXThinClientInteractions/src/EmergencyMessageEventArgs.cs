/*
 * Event data with a single flag, passed to the constructor and stored through the Show setter;
 * handlers read Show and may also overwrite it.
 */
using System;

namespace PELMEDEX.ThinClient.Interactions
{
    public class EmergencyMessageEventArgs : System.EventArgs
    {
        bool _show;

        public EmergencyMessageEventArgs(bool bShow)
        {
            Show = bShow;
        }

        public bool Show
        {
            get
            {
                return _show;
            }
            set
            {
                _show = value;
            }
        }
    }
}
