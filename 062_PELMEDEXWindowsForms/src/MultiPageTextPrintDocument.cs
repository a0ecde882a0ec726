/*
 * Spreads Text over pages. Each page call measures how many of the remaining characters fit in the
 * margin bounds, draws just those, and moves a shared character index on until the text is used
 * up.
 */
using System.Drawing;
using System.Drawing.Printing;

namespace PELMEDEX.Windows.Forms
{
    /// <summary>Prints Text in Font over as many pages as it needs, word-wrapped in the page margins.</summary>
    public class MultiPageTextPrintDocument : PrintDocument
    {
        /// <summary>
        /// Reset to zero in OnBeginPrint, so every print job starts at the first character.
        /// </summary>
        private int _printed;

        public string Text { get; set; }
        public Font Font { get; set; }

        protected override void OnBeginPrint(PrintEventArgs e) { _printed = 0; base.OnBeginPrint(e); }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            string rest = (Text ?? string.Empty).Substring(_printed);
            Font font = Font ?? SystemFonts.DefaultFont;
            int chars, lines;
            e.Graphics.MeasureString(rest, font, e.MarginBounds.Size, StringFormat.GenericTypographic, out chars, out lines);
            e.Graphics.DrawString(rest.Substring(0, chars), font, Brushes.Black, e.MarginBounds, StringFormat.GenericTypographic);
            _printed += chars;
            // Stopping when nothing fit prevents an endless run of blank pages, for example when
            // the margins are too small for one line.
            e.HasMorePages = chars > 0 && _printed < (Text ?? string.Empty).Length;
        }
    }
}
