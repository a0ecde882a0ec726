/*
 * Pairs a two-value Up/Down enum with a disposable source that reports the current value and
 * raises an event when it changes.
 */
using System;
namespace PELMEDEX.ThinClient.Services
{
    public enum ConnectionState
    {
        Up,
        Down
    }

    public interface IConnectionState : IDisposable
    {
        ConnectionState ConnectionState { get; }
        event EventHandler ConnectionStateChanged;
    }
}
