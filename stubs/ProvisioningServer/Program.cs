// Stand-in for the SIP soft station's provisioning server: serves each station's configuration file
// GET /<station id>.xml from a folder (default: provision/ beside this program) over HTTP on 127.0.0.1 / localhost.
// Usage: mono ProvisioningServer.exe [port=8160] [folder]. Unknown stations get 404.
using System;
using System.IO;
using System.Net;
using System.Text;

static class ProvisioningServer
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8160;
        string dir = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "provision");
        using (HttpListener listener = Start(port, dir))
        {
            Console.WriteLine("Provisioning server on http://127.0.0.1:" + port + "/ serving " + dir);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    /// <summary>Starts answering requests in the background.</summary>
    public static HttpListener Start(int port, string dir)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Prefixes.Add("http://localhost:" + port + "/");  // the client asks by the server's resolved name too
        listener.Start();
        AsyncCallback onRequest = null;
        onRequest = ar =>
        {
            HttpListenerContext c;
            try { c = listener.EndGetContext(ar); } catch (Exception) { return; }
            listener.BeginGetContext(onRequest, null);
            string name = Path.GetFileName(Uri.UnescapeDataString(c.Request.Url.AbsolutePath));
            string file = Path.Combine(dir, name);
            bool found = name.EndsWith(".xml", StringComparison.OrdinalIgnoreCase) && File.Exists(file);
            byte[] body = found ? File.ReadAllBytes(file) : Encoding.UTF8.GetBytes("No configuration for " + name);
            c.Response.StatusCode = found ? 200 : 404;
            c.Response.ContentType = found ? "text/xml" : "text/plain";
            c.Response.OutputStream.Write(body, 0, body.Length);
            c.Response.Close();
            Console.WriteLine(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + c.Response.StatusCode);
        };
        listener.BeginGetContext(onRequest, null);
        return listener;
    }
}
