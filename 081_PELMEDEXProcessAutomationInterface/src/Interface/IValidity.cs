using System.ComponentModel;

namespace PELMEDEX.ProcessAutomation.Interface
{
    /// <summary>A control whose input is valid or not; it raises PropertyChanged("IsValid") when that changes.</summary>
    public interface IValidity : INotifyPropertyChanged
    {
        bool IsValid { get; }
    }
}
