using System;

namespace PELMEDEX.ThinClient.Status
{
    /// <summary>
    /// EventArgs for an event in which the SetStatusForm has been shown.
    /// </summary>
    public class SetStatusFormShownEventArgs : System.EventArgs
    {
        /// <summary>
        /// Both fields are set only by the constructor and have no setters, so handlers see exactly
        /// the user ID and form instance the event was raised for.
        /// </summary>
        SetStatusForm _setStatusForm;
        string _userId;

        /// <summary>
        /// SetStatusForm, this is the set status form instance that was shown.
        /// </summary>       
        public SetStatusForm SetStatusForm
        {
            get { return _setStatusForm; }
        }

        /// <summary>
        /// String, user ID of the logged-on Interaction Client that is requesting the display of the set status form.
        /// </summary>       
        public string UserId
        {
            get { return _userId; } 
        }


        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="userId">String, the user ID of the logged-on Interaction Client that is displaying the set status form.</param>        
        /// <param name="setStatusForm">SetStatusForm, the set status form instance that is being shown.</param>
        public SetStatusFormShownEventArgs(string userId, SetStatusForm setStatusForm)
        {
            // Values are stored as given; a null user ID or form is passed through to handlers
            // unchanged.
            _userId = userId;
            _setStatusForm = setStatusForm;
        }        
    }
}
