// Stand-in for the XPTable grid control (third-party, not served by any registry): ColumnModel, the columns a table shows.
namespace XPTable.Models
{
    public class ColumnModel
    {
        public ColumnModel() { Columns = new ColumnCollection(); HeaderHeight = 20; }

        public ColumnCollection Columns { get; private set; }
        public int HeaderHeight { get; set; }
    }
}
