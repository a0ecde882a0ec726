using System;

namespace PELMEDEX.Common.UI.CustomControls.DialPad
{
    /// <summary>
    /// Handles notifications of dial-pad button pushes.
    /// </summary>
    /// <param name="sender">The source that invokes the event.</param>
    /// <param name="e">ButtonPushedEventArg that contains the event data.</param>
    public delegate void ButtonPushed(Object sender, ButtonPushedEventArgs e);
}
