using System;
using System.ComponentModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>
    /// An object of a process-automation design (a workflow, a state, a task, a variable, ...): it has an id and a name,
    /// sits in its parent's list, holds its own children, validates itself and tells when a property changes.
    /// </summary>
    public interface IDesignableObject : INotifyPropertyChanged, IDisposable
    {
        string Id { get; set; }
        string Name { get; set; }
        IDesignableObjectList Parent { get; set; }
        IDesignableObjectList Children { get; }
        IDesignableObjectDefinition Definition { get; }
        IRevisionedDesignableObject TopParent { get; }
        DesignableObjectMode Mode { get; set; }
        bool IsDisposed { get; }

        bool IsValid { get; }
        bool HasWarning { get; }
        IValidationResults Validate();
        /// <summary>The errors of the last validation, or null.</summary>
        PELMEDEX.ProcessAutomation.Core.ValidationException ValidationException { get; }
        /// <summary>The warnings of the last validation, or null.</summary>
        PELMEDEX.ProcessAutomation.Core.ValidationException ValidationWarningException { get; }

        void InitializeDesignTime();
    }
}
