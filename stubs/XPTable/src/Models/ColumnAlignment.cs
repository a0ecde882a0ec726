// Stand-in for the XPTable grid control (third-party, not served by any registry): ColumnAlignment, how a column places its cell contents.
namespace XPTable.Models
{
    public enum ColumnAlignment { Left, Center, Right }
}
