using System.Drawing;
using PELMEDEX.IceLib.People;

namespace PELMEDEX.Client.Common.UI
{
    /// <summary>What a directory's status cell shows: the status message's text with its icon.</summary>
    public class StatusMessageTextWithImageCellData
    {
        public StatusMessageTextWithImageCellData(StatusMessageDetails details) { StatusMessageDetails = details; }

        public StatusMessageDetails StatusMessageDetails { get; private set; }
        public string Text { get { return StatusMessageDetails != null ? StatusMessageDetails.MessageText ?? string.Empty : string.Empty; } }
        public Image Image { get { Icon i = StatusMessageDetails != null ? StatusMessageDetails.Icon : null; return i != null ? i.ToBitmap() : null; } }
        public override string ToString() { return Text; }
    }
}
