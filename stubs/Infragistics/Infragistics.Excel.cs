// Stand-in for the Infragistics controls (Infragistics.Excel): a workbook saved as SpreadsheetML (Excel 2003 XML).
using System.Collections.Generic;
using System.Xml;

namespace Infragistics.Excel
{
    public class Worksheet
    {
        public Worksheet(string name) { Name = name; }
        public string Name { get; private set; }
        public List<object[]> Rows { get; } = new List<object[]>();
    }

    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

        /// <summary>
        /// Writes SpreadsheetML XML in which only int, long, double, decimal and float values
        /// become Number cells and every other value, including DateTime and bool, becomes a String
        /// cell, whereas Infragistics saves a binary .xls or an .xlsx workbook.
        /// </summary>
        public void Save(string fileName)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            using (var w = XmlWriter.Create(fileName, new XmlWriterSettings { Indent = true }))
            {
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                foreach (var sheet in Worksheets)
                {
                    w.WriteStartElement("Worksheet", ss);
                    w.WriteAttributeString("Name", ss, sheet.Name);
                    w.WriteStartElement("Table", ss);
                    foreach (var row in sheet.Rows)
                    {
                        w.WriteStartElement("Row", ss);
                        foreach (var v in row)
                        {
                            w.WriteStartElement("Cell", ss);
                            w.WriteStartElement("Data", ss);
                            bool number = v is int || v is long || v is double || v is decimal || v is float;
                            w.WriteAttributeString("Type", ss, number ? "Number" : "String");
                            w.WriteString(System.Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                            w.WriteEndElement(); w.WriteEndElement();
                        }
                        w.WriteEndElement();
                    }
                    w.WriteEndElement(); w.WriteEndElement();
                }
                w.WriteEndElement();
            }
        }
    }
}
