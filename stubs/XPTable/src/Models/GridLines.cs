// Stand-in for the XPTable grid control (third-party, not served by any registry): GridLines, which lines the table draws between cells.
namespace XPTable.Models
{
    public enum GridLines { None, Columns, Rows, Both }
}
