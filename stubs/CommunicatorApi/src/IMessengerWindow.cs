// Stand-in for the IM client's COM API (CommunicatorAPI interop): a window of the IM client.
namespace CommunicatorAPI
{
    public interface IMessengerWindow
    {
        void Close();
        int HWND { get; }
        bool IsClosed { get; }
        int Left { get; set; }
        int Top { get; set; }
        int Width { get; set; }
        int Height { get; set; }
        void Show();
    }
}
