using System;
using System.Collections.Generic;

namespace PELMEDEX.InteractionClient.AddIn
{
    /// <summary>
    /// Base of add-ins that follow the user's My Interactions queue: Load watches it for the attributes the derived class names
    /// and turns its events into the overridable InteractionAdded/Changed/Removed calls.
    /// </summary>
    public abstract class QueueMonitor : IAddIn
    {
        private IQueue _queue;
        private bool _monitoring;

        protected abstract IEnumerable<string> Attributes { get; }
        protected IQueue Queue { get { return _queue; } }

        public virtual void Load(IServiceProvider serviceProvider)
        {
            var service = (IQueueService)serviceProvider.GetService(typeof(IQueueService));
            if (service == null) throw new ServiceNotFoundException(typeof(IQueueService).FullName, "The queue service is not available.");
            _queue = service.GetMyInteractions(Attributes);
            StartMonitoring();
        }

        public virtual void Unload()
        {
            if (_queue == null) return;
            StopMonitoring();
            _queue = null;
        }

        /// <summary>Turns the queue's events into the overridable calls (again after StopMonitoring); the interactions already there count as added.</summary>
        public void StartMonitoring()
        {
            if (_queue == null) throw new InvalidOperationException("Load must be called before StartMonitoring.");
            if (_monitoring) return;
            _monitoring = true;
            _queue.InteractionAdded += OnAdded;
            _queue.InteractionChanged += OnChanged;
            _queue.InteractionRemoved += OnRemoved;
            foreach (IInteraction interaction in _queue.Interactions) InteractionAdded(interaction);
        }

        /// <summary>Stops the overridable calls; the queue stays loaded.</summary>
        public void StopMonitoring()
        {
            if (_queue == null || !_monitoring) return;
            _monitoring = false;
            _queue.InteractionAdded -= OnAdded;
            _queue.InteractionChanged -= OnChanged;
            _queue.InteractionRemoved -= OnRemoved;
        }

        private void OnAdded(object sender, InteractionEventArgs e) { InteractionAdded(e.Interaction); }
        private void OnChanged(object sender, InteractionEventArgs e) { InteractionChanged(e.Interaction); }
        private void OnRemoved(object sender, InteractionEventArgs e) { InteractionRemoved(e.Interaction); }

        protected virtual void InteractionAdded(IInteraction interaction) { }
        protected virtual void InteractionChanged(IInteraction interaction) { }
        protected virtual void InteractionRemoved(IInteraction interaction) { }
    }
}
