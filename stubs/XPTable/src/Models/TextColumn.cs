// Stand-in for the XPTable grid control (third-party, not served by any registry): TextColumn, a column of text.
namespace XPTable.Models
{
    public class TextColumn : Column { }
}
