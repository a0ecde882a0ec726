// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinSchedule): the texts of a printed page header or footer.

namespace Infragistics.Win.UltraWinSchedule
{
    public class HeaderFooterInfo
    {
        public HeaderFooterInfo() { Reset(); }

        public string TextLeft { get; set; }
        public string TextCenter { get; set; }
        public string TextRight { get; set; }

        public void Reset() { TextLeft = TextCenter = TextRight = string.Empty; }
    }
}
