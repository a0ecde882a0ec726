// Stand-in for the vendor client SDK (PELMEDEX.IceLib): kinds of file kept on the server (the folder they go to).
namespace PELMEDEX.IceLib.Connection
{
    public enum ServerFileType { ClientQueueAudioFile }
}
