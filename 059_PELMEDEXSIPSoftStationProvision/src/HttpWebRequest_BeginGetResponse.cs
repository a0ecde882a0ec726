using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace PELMEDEX.SIPSoftStation.Provision
{
    /// <summary>Downloads one URL with BeginGetResponse and waits for it (30 s), with an optional client certificate.</summary>
    public class HttpWebRequest_BeginGetResponse
    {
        public string Url { get; set; }
        public X509Certificate Certificate { get; set; }
        public int Timeout { get; set; } = 30000;

        /// <summary>True with the body in content; false with the reason in errorCode (and the WebException, if any).</summary>
        public bool DownloadSynchronous(StringBuilder content, StringBuilder errorCode, out WebException webException)
        {
            webException = null;
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
                if (Certificate != null) request.ClientCertificates.Add(Certificate);
                // started off the caller's thread: Mono completes the request on a captured UI context, which WaitOne would block
                IAsyncResult ar = System.Threading.Tasks.Task.Run(() => request.BeginGetResponse(null, null)).Result;
                if (!ar.AsyncWaitHandle.WaitOne(Timeout))
                {
                    request.Abort();
                    webException = new WebException("The request timed out.", WebExceptionStatus.Timeout);
                    errorCode.Append(webException.Message);
                    return false;
                }
                using (HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(ar))
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    content.Append(reader.ReadToEnd());
                return true;
            }
            catch (WebException e)
            {
                webException = e;
                HttpWebResponse r = e.Response as HttpWebResponse;
                errorCode.Append(r != null ? ((int)r.StatusCode).ToString() + " " + r.StatusDescription : e.Status.ToString());
            }
            catch (Exception e) { errorCode.Append(e.Message); }
            return false;
        }
    }
}
