using System.Drawing;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Defines the contract for a dial-pad button renderer.
    /// </summary>
    public interface IButtonRenderer
    {
        /// <summary>
        /// Renders the dial-pad button according to the rules
        /// specified by the IButtonRenderer interface.
        /// </summary>
        /// <param name="g">Graphics object used to draw on the specified control.</param>
        /// <param name="button">Button to be drawn.</param>
        void Render(Graphics g, IDialButton button);
    }
}
