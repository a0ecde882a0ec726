// Stand-in for the Leadtools imaging toolkit: AnnObjectCollection.
using System.Collections.ObjectModel;

namespace Leadtools.Annotations
{
    /// <summary>The objects of a container (or a free list when it has none).</summary>
    public class AnnObjectCollection : Collection<AnnObject>
    {
        private readonly AnnContainer m_Owner;
        public AnnObjectCollection() { }
        internal AnnObjectCollection(AnnContainer owner) { m_Owner = owner; }

        protected override void InsertItem(int index, AnnObject item)
        {
            if (m_Owner != null) item.Container = m_Owner;
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, AnnObject item)
        {
            if (m_Owner != null) item.Container = m_Owner;
            base.SetItem(index, item);
        }
    }
}
