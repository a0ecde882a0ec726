using System;
using System.Collections;
using System.Windows.Forms;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// Sorts documents first, the fixed interaction nodes last, folders before responses, each group by text.
    /// </summary>
    internal class ResponseTreeViewNodeComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            TreeNode a = (TreeNode)x, b = (TreeNode)y;
            int kind = Kind(a) - Kind(b);
            return kind != 0 ? kind : String.Compare(a.Text, b.Text, StringComparison.CurrentCultureIgnoreCase);
        }

        private static int Kind(TreeNode n) { return n.Tag is ResponseItem ? 1 : n.Tag is string ? 2 : 0; }
    }
}
