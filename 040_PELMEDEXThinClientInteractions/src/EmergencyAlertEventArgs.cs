using System;

namespace PELMEDEX.ThinClient.Interactions
{
    /// <summary>
    /// Event data for an emergency call alert; carries a copy of the interaction and whether its
    /// call id changed.
    /// </summary>
    public class EmergencyAlertEventArgs:EventArgs
    {
        EmergencyCallInteraction _interaction;
        bool _callIdChanged;

        public EmergencyAlertEventArgs(EmergencyCallInteraction eci, bool idChanged)
        {
            if (eci != null)
            {
                // The args hold their own copy made through the copy constructor, so the caller's
                // instance is not the one handed to handlers.
                this.Interaction = new EmergencyCallInteraction(eci);
            }
            else
            {
                // A null interaction is passed through as null rather than rejected.
                this.Interaction = null;
            }
            CallIdChanged = idChanged;
        }

        /// <summary>
        /// The <see cref="EmergencyCallInteraction"/> that caused this event to be generated.
        /// </summary>
        public EmergencyCallInteraction Interaction
        {
            get
            {
                return _interaction;
            }
            set
            {
                _interaction = value;
            }
        }

        /// <summary>
        /// Indicates if the emergency callId has changed. This is needed for the emergency spoofing scenario (redirect to emergency number).
        /// </summary>
        public bool CallIdChanged
        {
            get
            {
                return _callIdChanged;
            }
            set
            {
                _callIdChanged = value;
            }
        }
    }
}
