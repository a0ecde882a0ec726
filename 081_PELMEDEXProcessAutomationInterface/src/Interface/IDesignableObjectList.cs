using System.Collections.Generic;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>An ordered list of designable objects that belongs to a parent object.</summary>
    public interface IDesignableObjectList : IEnumerable<IDesignableObject>
    {
        IDesignableObject Parent { get; set; }
        /// <summary>The flow item the list's owner belongs to.</summary>
        IRevisionedDesignableObject TopParent { get; }
        int Count { get; }
        IDesignableObject this[int index] { get; }

        void Add(IDesignableObject designableObject);
        bool Remove(IDesignableObject designableObject);
        void Move(int fromIndex, int toIndex);
        int IndexOf(IDesignableObject designableObject);
        bool Contains(IDesignableObject designableObject);

        event DesignableObjectListChangedEventHandler ListChanged;

        bool IsValid { get; }
        bool HasWarning { get; }

        bool AreChildrenNamesUnique { get; set; }
        UniqueNameVerificationScope NameVerificationScope { get; set; }

        /// <summary>Checks a name for a new or renamed child; message is null when the name is good.</summary>
        bool IsValidName(string name, out NameValidationError error, out string message);
    }
}
