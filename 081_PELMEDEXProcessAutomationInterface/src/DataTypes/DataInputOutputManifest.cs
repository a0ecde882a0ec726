/*
 * Keeps an ordered, duplicate-free list of the ids of a provider's variables that act as inputs or
 * outputs. At construction it subscribes to the provider's data list and drops the id of each
 * removed variable, so the ids follow the list. Ids can be added from variable objects or as plain
 * strings. String ids are not checked against the list.
 */
using System.Collections.Generic;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>The variables of a provider that are inputs (or outputs), by id; a variable the provider loses leaves it.</summary>
    public class DataInputOutputManifest : IDataInputOutputManifest, IEnumerable<string>
    {
        /// <summary>
        /// Only stored and reported; the manifest behaves the same in both directions.
        /// </summary>
        public enum Direction
        {
            Input,
            Output
        }

        private readonly IDataProvider _provider;
        private readonly Direction _direction;
        private readonly List<string> _variableIds = new List<string>();

        public DataInputOutputManifest(IDataProvider provider, Direction direction)
        {
            _provider = provider;
            _direction = direction;
            // A provider without a data list gets no subscription, so removals from it never prune
            // the ids.
            if (_provider.DataList != null)
            {
                _provider.DataList.ListChanged += DataListChanged;
            }
        }

        public IDataProvider Provider { get { return _provider; } }
        public Direction ManifestDirection { get { return _direction; } }
        /// <summary>
        /// Returns the backing list itself. Edits made through it bypass the duplicate and empty
        /// checks in Add.
        /// </summary>
        public IList<string> VariableIds { get { return _variableIds; } }

        public bool Contains(IDataType dataType)
        {
            return _variableIds.Contains(dataType.Id);
        }

        public void Add(IDataType dataType)
        {
            // A duplicate add is ignored, and the id keeps its first position.
            if (!_variableIds.Contains(dataType.Id))
            {
                _variableIds.Add(dataType.Id);
            }
        }

        /// <summary>Adds a variable by id (as read from a flow's XML).</summary>
        public void Add(string variableId)
        {
            // Null or empty ids are ignored, as are duplicates.
            if (!string.IsNullOrEmpty(variableId) && !_variableIds.Contains(variableId))
            {
                _variableIds.Add(variableId);
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return _variableIds.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _variableIds.GetEnumerator();
        }

        public bool Remove(IDataType dataType)
        {
            // True only if the id was present.
            return _variableIds.Remove(dataType.Id);
        }

        private void DataListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            // Only removals matter; every other list action leaves the ids unchanged.
            if (args.Action == DesignableObjectListChangedAction.Removed)
            {
                foreach (IDesignableObject removed in args.ChangedObjects)
                {
                    _variableIds.Remove(removed.Id);
                }
            }
        }
    }
}
