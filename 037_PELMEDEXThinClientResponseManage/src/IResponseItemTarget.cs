using System.Drawing;
using PELMEDEX.IceLib.People.ResponseManagement;

namespace PELMEDEX.ThinClient.ResponseManagement
{
    /// <summary>
    /// A window (chat, e-mail) that registers with the response library to take responses.
    /// </summary>
    public interface IResponseItemTarget
    {
        string ShortName { get; }
        string Description { get; }
        Image SmallImage { get; }
        void InsertResponse(ResponseItem item);
    }
}
