/*
 * Lists the sides a layout may prefer; None comes first, so it is the enum's default value.
 */
using System.Windows.Forms;
// using PELMEDEX.ThinClient.Core;  // binds nothing in the tree
using PELMEDEX.ThinClient.Desktop;
using PELMEDEX.IceLib.Interactions;
using PELMEDEX.ThinClient.ClientHelpers;
using PELMEDEX.ThinClient.Resources;

namespace PELMEDEX.ThinClient.Alerting
{
    public enum PreferredAlignment
    {
        None,
        Top,
        Right,
        Bottom,
        Left
    }
}
