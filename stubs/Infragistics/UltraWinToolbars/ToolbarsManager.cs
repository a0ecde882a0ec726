// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinToolbars): the tool bars of a print preview.

namespace Infragistics.Win.UltraWinToolbars
{
    public class ToolbarsManager
    {
        private readonly ToolbarSettings m_Settings = new ToolbarSettings();

        public ToolbarSettings ToolbarSettings { get { return m_Settings; } }
    }
}
