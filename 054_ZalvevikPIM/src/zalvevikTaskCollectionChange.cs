// Written for the tree's copy of the vendor's Zalvevik.PIM (the vendor's file is absent): raised when an item of the
// task collection is replaced through its indexer.
namespace Zalvevik.PIM
{
    public delegate void zalvevikTaskCollectionChange(int nIndex, zalvevikTaskItem item);
}
