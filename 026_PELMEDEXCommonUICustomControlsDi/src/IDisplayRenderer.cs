using System.Drawing;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Defines an object that provides custom rendering of a telephone display.
    /// </summary>
    public interface IDisplayRenderer
    {
        /// <summary>
        /// Renders the telephone display according to the rules
        /// required by this renderer.
        /// </summary>
        /// <param name="g">Graphics object used to draw on the specified control.</param>
        /// <param name="display">Telephone display to render.</param>
        void Render(Graphics g, TelephoneDisplay display);
    }
}
