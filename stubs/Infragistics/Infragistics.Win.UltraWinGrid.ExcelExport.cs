// Stand-in for the Infragistics controls (Infragistics.Win.UltraWinGrid.ExcelExport): exports the rows a grid shows.
using System.ComponentModel;
using System.Data;
using System.Linq;
using Infragistics.Excel;

namespace Infragistics.Win.UltraWinGrid.ExcelExport
{
    public class UltraGridExcelExporter : Component
    {
        public UltraGridExcelExporter() { }
        public UltraGridExcelExporter(IContainer container) { container?.Add(this); }

        /// <summary>Writes the visible columns and the shown (filtered, sorted) rows, then the summaries.</summary>
        public Workbook Export(UltraGrid grid, string fileName)
        {
            var book = new Workbook();
            var sheet = new Worksheet("Sheet1");
            book.Worksheets.Add(sheet);
            if (grid.DisplayLayout.Bands.Count > 0 && grid.Rows != null)
            {
                // Only the first band is written here, so child rows are left out, unlike
                // Infragistics, which also exports the rows of child bands.
                var band = grid.DisplayLayout.Bands[0];
                var cols = band.Columns.Where(c => !c.Hidden).ToList();
                sheet.Rows.Add(cols.Select(c => (object)c.Key).ToArray());
                foreach (DataRowView r in grid.Rows)
                    sheet.Rows.Add(cols.Select(c => r[c.Key]).ToArray());
                foreach (var s in band.Summaries)
                    sheet.Rows.Add(new object[] { s.SourceColumn.Key, s.DisplayText });
            }
            book.Save(fileName);
            return book;
        }
    }
}
