// Stand-in for the vendor's "Cafe" designer shell (PELMEDEX.Cafe.*), the host of the process-automation modules 013 and 047:
// places a tab page added to a tab control that is already shown (under Mono such a page keeps its first size until
// the control lays it out again) and fills it with its control.
using System.Windows.Forms;

namespace PELMEDEX.Cafe.Shell
{
    internal static class TabLayout
    {
        public static void Add(TabControl tabs, TabPage page)
        {
            if (!tabs.TabPages.Contains(page))
            {
                tabs.TabPages.Add(page);
            }
            Fit(tabs);
        }

        public static void Fit(TabControl tabs)
        {
            foreach (TabPage page in tabs.TabPages)
            {
                page.Bounds = tabs.DisplayRectangle;
                page.PerformLayout();
            }
        }
    }
}
