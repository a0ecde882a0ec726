namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Specifies the button of the DialPad control that caused the pressed
    /// event to occur.
    /// </summary>
    public enum DialPadButton
    {
        /// <summary>
        /// Zero button of the dial pad.
        /// </summary>
        ZeroButton,

        /// <summary>
        /// One button of the dial pad.
        /// </summary>
        OneButton,

        /// <summary>
        /// Two button of the dial pad.
        /// </summary>
        TwoButton,

        /// <summary>
        /// Three button of the dial pad.
        /// </summary>
        ThreeButton,

        /// <summary>
        /// Four button of the dial pad.
        /// </summary>
        FourButton,

        /// <summary>
        /// Five button of the dial pad.
        /// </summary>
        FiveButton,

        /// <summary>
        /// Six button of the dial pad.
        /// </summary>
        SixButton,

        /// <summary>
        /// Seven button of the dial pad.
        /// </summary>
        SevenButton,

        /// <summary>
        /// Eight button of the dial pad.
        /// </summary>
        EightButton,

        /// <summary>
        /// Nine button of the dial pad.
        /// </summary>
        NineButton,

        /// <summary>
        /// Star button of the dial pad.
        /// </summary>
        StarButton,

        /// <summary>
        /// Pound button of the dial pad.
        /// </summary>
        PoundButton,

        /// <summary>
        /// No button.
        /// </summary>
        None
    }
}
