// Stand-in for the vendor client SDK (PELMEDEX.IceLib): a status message as users see it.
using System.Drawing;
using System.IO;

namespace PELMEDEX.IceLib.People
{
    public class StatusMessageDetails
    {
        private Icon m_Icon;

        public string Id { get; set; }
        public string MessageText { get; set; }
        public string IconFileName { get; set; }
        public bool IsDoNotDisturbStatus { get; set; }
        public bool IsForwardStatus { get; set; }
        public bool IsAcdStatus { get; set; }
        public bool IsAfterCallWorkStatus { get; set; }
        public bool IsAvailable { get; set; }
        public bool IsSelectableStatus { get; set; } = true;
        /// <summary>Statuses that are not "available" may carry an until date and time.</summary>
        public bool CanHaveDate { get { return !IsAvailable; } }
        public bool CanHaveTime { get { return !IsAvailable; } }
        public bool IsValid { get { return !string.IsNullOrEmpty(Id); } }

        /// <summary>The icon file of the status (16x16), else a green (available) or red dot.</summary>
        public Icon Icon
        {
            get
            {
                if (m_Icon != null) return m_Icon;
                if (!string.IsNullOrEmpty(IconFileName) && File.Exists(IconFileName)) return m_Icon = new Icon(IconFileName, 16, 16);
                using (Bitmap b = new Bitmap(16, 16))
                {
                    using (Graphics g = Graphics.FromImage(b))
                    using (Brush brush = new SolidBrush(IsAvailable ? Color.LimeGreen : Color.Red))
                        g.FillEllipse(brush, 2, 2, 12, 12);
                    return m_Icon = Icon.FromHandle(b.GetHicon());
                }
            }
        }

        public override string ToString() { return Id; }

        internal static StatusMessageDetails From(PELMEDEX.IceLib.Server.ServerStatus s)
        {
            return new StatusMessageDetails { Id = s.Id, MessageText = s.Text, IconFileName = s.Icon, IsDoNotDisturbStatus = s.IsDoNotDisturb,
                IsForwardStatus = s.IsForward, IsAcdStatus = s.IsAcd, IsAfterCallWorkStatus = s.IsAfterCallWork, IsAvailable = s.IsAvailable };
        }
    }
}
