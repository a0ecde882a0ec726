using System.Drawing;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Defines the public interface to access the properties of a dial-pad button.
    /// </summary>
    public interface IDialButton
    {
        #region P R O P E R T I E S

        /// <summary>
        /// Gets the value indicating whether the button is disabled (i.e. not active).
        /// </summary>
        bool IsDisabled
        {
            // VisualStylesRenderer checks this first, so a disabled button is drawn disabled even
            // while pushed or hot-tracked.
            get;
        }

        /// <summary>
        /// Gets the value indicating whether the mouse is within the bounds
        /// of the button.
        /// </summary>
        bool IsHotTracked
        {
            get;
        }


        /// <summary>
        /// Gets the value indicating whether the button has been pressed. (TRUE if pressed; otherwise false.)
        /// </summary>
        bool IsPushed
        {
            get;
        }

        /// <summary>
        /// Gets a Rectangle that represents the size and location of 
        /// the button relative to the parent control it's rendered on.
        /// </summary>
        Rectangle Bounds
        {
            // Bounds are in the coordinates of the Graphics passed to Render, and both texts are
            // centred within them.
            get;
        }

        /// <summary>
        /// Gets the primary text drawn on this dial pad button.
        /// </summary>
        string Label
        {
            get;
        }

        /// <summary>
        /// Gets the smaller text drawn under the primary dial pad button text.
        /// </summary>
        string Letters
        {
            // Drawn in a smaller font, starting half its own height above the bottom of the Label
            // text.
            get;
        }
        #endregion
    }
}
