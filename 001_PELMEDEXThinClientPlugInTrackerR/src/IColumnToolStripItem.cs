/*
 * Contract for a toolstrip item that can show, hide or toggle a column and report whether it is
 * visible.
 */
using System.Windows.Forms;

namespace PELMEDEX.ThinClient.PlugIn.Tracker.RelatedInteractions
{
    public interface IColumnToolStripItem
    {
        void ShowColumn();
        void HideColumn();
        void ToggleColumn();
        bool IsColumnVisible
        {
            get;
        }

    }
}
