// Stand-in for the IM client's COM API (CommunicatorAPI interop): the messenger object with the events it raises.
using System;

namespace CommunicatorAPI
{
    /// <summary>The IM client's messenger and its events (hr is the HRESULT of the change, 0 when it succeeded).</summary>
    public interface Messenger
    {
        event Action OnAppShutdown;
        event Action<int, object, object> OnContactAddedToGroup;
        event Action<int, object, bool> OnContactBlockChange;
        event Action<int, object, string> OnContactFriendlyNameChange;
        event Action<int, object> OnContactListAdd;
        event Action<int, object> OnContactListRemove;
        event Action<int, object, MPHONE_TYPE, string> OnContactPhoneChange;
        event Action<int, object, object> OnContactRemovedFromGroup;
        event Action<object, MISTATUS> OnContactStatusChange;
        event Action<int, object> OnGroupAdded;
        event Action<int, object> OnGroupNameChanged;
        event Action<int, object> OnGroupRemoved;
        event Action<object, object> OnIMWindowContactAdded;
        event Action<object, object> OnIMWindowContactRemoved;
        event Action<object> OnIMWindowCreated;
        event Action<object> OnIMWindowDestroyed;
        event Action<int, string> OnMyFriendlyNameChange;
        event Action<MPHONE_TYPE, string> OnMyPhoneChange;
        event Action<int, MISTATUS> OnMyStatusChange;
        event Action<int> OnSignin;
        event Action OnSignout;
    }
}
