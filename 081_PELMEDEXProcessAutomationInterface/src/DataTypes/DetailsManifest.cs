using PELMEDEX.ProcessAutomation.Core;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>
    /// The variables shown in an instance's details line, in order. A searchable item's variable is also indexed for
    /// search (it is put in the search manifest, and taken out with the item).
    /// </summary>
    public class DetailsManifest : BaseDesignableObjectList
    {
        private ISearchManifest _searchManifest;

        public DetailsManifest(ISearchManifest searchManifest)
        {
            _searchManifest = searchManifest;
        }

        public ISearchManifest SearchManifest
        {
            get { return _searchManifest; }
            set { _searchManifest = value; }
        }

        public void AddDetailsItem(DetailsItem item)
        {
            Add(item);
            if (item.IsSearchable && _searchManifest != null && !_searchManifest.VariableIds.Contains(item.Id))
            {
                _searchManifest.VariableIds.Add(item.Id);
            }
        }

        /// <summary>Adds the item at the position (as AddDetailsItem, then moved there).</summary>
        public void AddDetailsItem(DetailsItem item, int index)
        {
            AddDetailsItem(item);
            if (index >= 0 && index < Count - 1)
            {
                Move(Count - 1, index);
            }
        }

        public void RemoveDetailsItem(DetailsItem item)
        {
            if (Remove(item) && _searchManifest != null)
            {
                _searchManifest.VariableIds.Remove(item.Id);
            }
        }

        public DetailsItem Find(string id)
        {
            int index = IndexOf(id);
            return index >= 0 ? (DetailsItem)this[index] : null;
        }

        public int IndexOf(string id)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Id == id)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
