// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinToolbars): settings of the tool bars of a print preview.

namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolbarSettings
    {
        public DefaultableBoolean AllowCustomize { get; set; }
    }
}
