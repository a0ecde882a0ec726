using System;
using PELMEDEX.ProcessAutomation.Interface;

namespace PELMEDEX.ProcessAutomation.DataTypes
{
    /// <summary>
    /// Keeps the outputs of an object (a workflow or a task) up to date: the output variables of the items of the watched
    /// list (those that provide outputs), each once, in list order. It rebuilds them whenever the list changes.
    /// </summary>
    public class OutputManifestManager : IDisposable
    {
        private readonly IDesignableObject _owner;
        private readonly IDesignableObjectList _watchedList;
        private readonly NonDeserializableManifestList _outputs = new NonDeserializableManifestList();
        private bool _disposed;

        public OutputManifestManager(IDesignableObject owner, IDesignableObjectList watchedList)
        {
            _owner = owner;
            _watchedList = watchedList;
            _watchedList.ListChanged += WatchedListChanged;
        }

        public NonDeserializableManifestList Outputs { get { return _outputs; } }

        public void InitializeDesignTime()
        {
            Rebuild();
        }

        private void WatchedListChanged(IDesignableObjectList changedList, DesignableObjectListChangedEventArgs args)
        {
            Rebuild();
        }

        private void Rebuild()
        {
            _outputs.Clear();
            foreach (IDesignableObject item in _watchedList)
            {
                IProvideDataOutputs provider = item as IProvideDataOutputs;
                if (provider != null && provider.OutputsManifest != null)
                {
                    foreach (string id in provider.OutputsManifest.VariableIds)
                    {
                        if (!_outputs.Contains(id))
                        {
                            _outputs.Add(id);
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _watchedList.ListChanged -= WatchedListChanged;
            }
        }
    }
}
