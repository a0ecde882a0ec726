namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Specifies the renderer style that the dial-pad should use.
    /// </summary>
    public enum ButtonRenderStyle
    {
        /// <summary>
        /// Dial-pad buttons are rendered using the renderer appropriate 
        /// to the current visual style.
        /// </summary>
        System,

        /// <summary>
        /// Dial-pad buttons are rendered in a caps-lock key style.
        /// </summary>
        GelButton,

        /// <summary>
        /// Dial-pad buttons are rendered using a custom renderer.
        /// </summary>
        Custom
    }
}
