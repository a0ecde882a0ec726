// Stand-in for the vendor client SDK (PELMEDEX.IceLib): the SDK's last-error contract.
namespace PELMEDEX.IceLib.ExceptionHandler
{
    public interface IErrorState
    {
        int GetLastError();
        string GetLastErrorText();
    }
}
