using System;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Event data that represents the button that was pushed on the 
    /// dial-pad control.  This event args class is used by the ButtonPushed
    /// delegate.
    /// </summary>
    public class ButtonPushedEventArgs
    {
        #region F I E L D S

        private string _ButtonText;
        private DialPadButton _Button;

        #endregion

        #region C O N S T R U C T O R

        /// <summary>
        /// Default constructor.
        /// </summary>
        public ButtonPushedEventArgs()
        {
            // The default constructor means no button pushed and an empty label.
            _ButtonText = String.Empty;
            _Button = DialPadButton.None;
        }

        /// <summary>
        /// Constructs a new ButtonPushedEventArgs using the specified button
        /// and representative button text.
        /// </summary>
        /// <param name="button">DialPadButton enumeration value that represents
        /// the button pushed.</param>
        /// <param name="buttonText">Text of the pushed button.</param>
        public ButtonPushedEventArgs(DialPadButton button, string buttonText)
        {
            _Button = button;
            // Only a non-null buttonText is stored. The button value is taken as given, including
            // None.
            if (buttonText != null)
            {
                _ButtonText = buttonText;
            }
        }

        #endregion

        #region P R O P E R T I E S

        /// <summary>
        /// Gets or sets the displayed text of the button for which the event occurred.
        /// </summary>
        public string ButtonText
        {
            get
            {
                return _ButtonText;
            }
            set
            {
                _ButtonText = value;
            }
        }

        /// <summary>
        /// Gets or sets the DialPadButton that exposed the element for which the
        /// event occurred.
        /// </summary>
        public DialPadButton Button
        {
            get
            {
                return _Button;
            }
            set
            {
                _Button = value;
            }
        }
        #endregion
    }
}
