// Stand-in for the third-party Zalvevik core library: raised by CollectionBaseEvents after the list was cleared.
namespace Zalvevik
{
    public delegate void CollectionClear();
}
