// Stand-in for the Infragistics controls (Infragistics.Win): a tool tip that its owner shows and hides at the pointer.
using System.Windows.Forms;

namespace Infragistics.Win
{
    public class ToolTip
    {
        private readonly Control m_Owner;
        private readonly System.Windows.Forms.ToolTip m_Tip = new System.Windows.Forms.ToolTip();

        public ToolTip(Control owner)
        {
            m_Owner = owner;
            ToolTipText = string.Empty;
        }

        public string ToolTipText { get; set; }
        public int InitialDelay { get { return m_Tip.InitialDelay; } set { m_Tip.InitialDelay = value; } }
        public int AutoPopDelay { get { return m_Tip.AutoPopDelay; } set { m_Tip.AutoPopDelay = value; } }

        /// <summary>Shows the text below the pointer.</summary>
        public void Show()
        {
            if (m_Owner == null || m_Owner.IsDisposed || string.IsNullOrEmpty(ToolTipText)) return;
            System.Drawing.Point p = m_Owner.PointToClient(Cursor.Position);
            m_Tip.Show(ToolTipText, m_Owner, p.X + 12, p.Y + 18);
        }

        public void Hide()
        {
            if (m_Owner != null && !m_Owner.IsDisposed) m_Tip.Hide(m_Owner);
        }
    }
}
