// Stand-in for the third-party Zalvevik core library: raised by CollectionBaseEvents after an item was replaced.
namespace Zalvevik
{
    public delegate void CollectionSet(int nIndex, object objOldValue, object objNewValue);
}
