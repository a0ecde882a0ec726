// Stand-in for the XPTable grid control (third-party, not served by any registry): DateTimeColumn, a column of dates: a cell shows its text, else its date in the column's format; it sorts by the date.
using System;
using System.Windows.Forms;

namespace XPTable.Models
{
    public class DateTimeColumn : Column
    {
        public DateTimeColumn() { DateTimeFormat = DateTimePickerFormat.Long; ShowDropDownButton = true; }

        public DateTimePickerFormat DateTimeFormat { get; set; }
        public bool ShowDropDownButton { get; set; }

        protected override string Format(Cell cell)
        {
            if (!string.IsNullOrEmpty(cell.Text) || !(cell.Data is DateTime)) return base.Format(cell);
            DateTime d = (DateTime)cell.Data;
            switch (DateTimeFormat)
            {
                case DateTimePickerFormat.Short: return d.ToShortDateString();
                case DateTimePickerFormat.Time: return d.ToLongTimeString();
                case DateTimePickerFormat.Custom: return d.ToString("g");
                default: return d.ToLongDateString();
            }
        }
    }
}
