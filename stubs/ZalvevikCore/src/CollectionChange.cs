// Stand-in for the third-party Zalvevik core library: raised by CollectionBaseEvents after an item was inserted or removed.
namespace Zalvevik
{
    public delegate void CollectionChange(int nIndex, object objValue);
}
