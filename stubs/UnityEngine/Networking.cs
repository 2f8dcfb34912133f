// Stand-in for Unity's engine (an engine is not rebuilt): UnityWebRequest doing real HTTP on a background thread, its handlers, and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET";
        public const string kHttpVerbHEAD = "HEAD";
        public const string kHttpVerbPOST = "POST";
        public const string kHttpVerbPUT = "PUT";
        public const string kHttpVerbDELETE = "DELETE";

        private readonly Dictionary<string, string> requestHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> responseHeaders;
        private volatile bool done;
        private volatile bool networkError;
        private volatile bool timedOut;
        private volatile bool aborted;
        private volatile string errorText;
        private long code;
        private long receivedBytes;
        private long expectedBytes = -1;
        private HttpWebRequest active;
        private bool sent;
        private readonly object sync = new object();

        static UnityWebRequest()
        {
            if (ServicePointManager.DefaultConnectionLimit < 16)
            {
                ServicePointManager.DefaultConnectionLimit = 16;
            }
        }

        public UnityWebRequest() : this(null, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url) : this(url, kHttpVerbGET)
        {
        }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler) : this(url, method)
        {
            this.downloadHandler = downloadHandler;
            this.uploadHandler = uploadHandler;
        }

        public string url { get; set; }

        public string method { get; set; }

        // Seconds for the whole request; 0 means no limit.
        public int timeout { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public DownloadHandler downloadHandler { get; set; }

        public bool isDone
        {
            get { return done; }
        }

        public bool isNetworkError
        {
            get { return networkError; }
        }

        public bool isHttpError
        {
            get { return !networkError && Interlocked.Read(ref code) >= 400; }
        }

        public long responseCode
        {
            get { return Interlocked.Read(ref code); }
        }

        public string error
        {
            get
            {
                if (networkError)
                {
                    return errorText;
                }
                return isHttpError ? errorText : null;
            }
        }

        public float downloadProgress
        {
            get
            {
                if (done)
                {
                    return 1f;
                }
                long expected = Interlocked.Read(ref expectedBytes);
                long received = Interlocked.Read(ref receivedBytes);
                return expected > 0 ? Mathf.Clamp01((float)((double)received / expected)) : 0f;
            }
        }

        /// <summary>
        /// This reads only 0 or 1, flipping once a status code arrives. Unity reports fractional
        /// upload progress.
        /// </summary>
        public float uploadProgress
        {
            get { return done || Interlocked.Read(ref code) != 0 ? 1f : 0f; }
        }

        public ulong downloadedBytes
        {
            get { return (ulong)Interlocked.Read(ref receivedBytes); }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        }

        public static UnityWebRequest Head(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbHEAD);
        }

        public static UnityWebRequest Delete(string uri)
        {
            return new UnityWebRequest(uri, kHttpVerbDELETE);
        }

        public static UnityWebRequest Post(string uri, string postData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(Encoding.UTF8.GetBytes(postData ?? ""));
            upload.contentType = "application/x-www-form-urlencoded";
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            UploadHandlerRaw upload = new UploadHandlerRaw(formData.data);
            upload.contentType = formData.headers["Content-Type"];
            return new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), upload);
        }

        public static UnityWebRequest Put(string uri, byte[] bodyData)
        {
            return new UnityWebRequest(uri, kHttpVerbPUT, new DownloadHandlerBuffer(), new UploadHandlerRaw(bodyData));
        }

        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return Put(uri, Encoding.UTF8.GetBytes(bodyData ?? ""));
        }

        public void SetRequestHeader(string name, string value)
        {
            requestHeaders[name] = value;
        }

        public string GetRequestHeader(string name)
        {
            string value;
            return requestHeaders.TryGetValue(name, out value) ? value : null;
        }

        public string GetResponseHeader(string name)
        {
            Dictionary<string, string> headers = responseHeaders;
            string value;
            return headers != null && headers.TryGetValue(name, out value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            Dictionary<string, string> headers = responseHeaders;
            return headers != null ? new Dictionary<string, string>(headers) : null;
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (sent)
            {
                throw new InvalidOperationException("UnityWebRequest has already been sent; its field cannot be altered");
            }
            sent = true;
            Thread worker = new Thread(Run);
            worker.IsBackground = true;
            worker.Name = "UnityWebRequest";
            worker.Start();
            return new UnityWebRequestAsyncOperation(this);
        }

        public UnityWebRequestAsyncOperation Send()
        {
            return SendWebRequest();
        }

        public void Abort()
        {
            if (done)
            {
                return;
            }
            aborted = true;
            lock (sync)
            {
                if (active != null)
                {
                    active.Abort();
                }
            }
        }

        /// <summary>
        /// This only aborts. Unity's Dispose also disposes the download and upload handlers by
        /// default.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }

        private void Run()
        {
            Timer watchdog = null;
            try
            {
                Uri uri = new Uri(url);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                request.Method = method;
                request.AllowAutoRedirect = true;
                request.Timeout = timeout > 0 ? timeout * 1000 : Timeout.Infinite;
                request.ReadWriteTimeout = timeout > 0 ? timeout * 1000 : Timeout.Infinite;
                request.ServicePoint.Expect100Continue = false;
                if (uri.IsLoopback)
                {
                    request.Proxy = null;
                }
                foreach (KeyValuePair<string, string> header in requestHeaders)
                {
                    ApplyHeader(request, header.Key, header.Value);
                }
                lock (sync)
                {
                    active = request;
                }
                if (aborted)
                {
                    request.Abort();
                }
                if (timeout > 0)
                {
                    watchdog = new Timer(state =>
                    {
                        timedOut = true;
                        request.Abort();
                    }, null, timeout * 1000, Timeout.Infinite);
                }
                byte[] body = uploadHandler != null ? uploadHandler.data : null;
                if (body != null && method != kHttpVerbGET && method != kHttpVerbHEAD)
                {
                    if (!requestHeaders.ContainsKey("Content-Type"))
                    {
                        request.ContentType = uploadHandler.contentType ?? "application/octet-stream";
                    }
                    request.ContentLength = body.Length;
                    using (Stream s = request.GetRequestStream())
                    {
                        s.Write(body, 0, body.Length);
                    }
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e)
                {
                    response = e.Response as HttpWebResponse;
                    if (response == null)
                    {
                        throw;
                    }
                }
                using (response)
                {
                    ReadResponse(response);
                }
            }
            catch (WebException e)
            {
                Fail(Describe(e));
            }
            catch (Exception e)
            {
                Fail(e.Message);
            }
            finally
            {
                if (watchdog != null)
                {
                    watchdog.Dispose();
                }
                done = true;
            }
        }

        private void ReadResponse(HttpWebResponse response)
        {
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string key in response.Headers.AllKeys)
            {
                headers[key] = response.Headers[key];
            }
            responseHeaders = headers;
            Interlocked.Exchange(ref expectedBytes, response.ContentLength);
            byte[] bytes = new byte[0];
            if (method != kHttpVerbHEAD)
            {
                using (Stream s = response.GetResponseStream())
                using (MemoryStream ms = new MemoryStream())
                {
                    byte[] buffer = new byte[16384];
                    int n;
                    while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        ms.Write(buffer, 0, n);
                        Interlocked.Add(ref receivedBytes, n);
                    }
                    bytes = ms.ToArray();
                }
            }
            int status = (int)response.StatusCode;
            if (status >= 400)
            {
                errorText = "HTTP/" + response.ProtocolVersion + " " + status + " " + response.StatusDescription;
            }
            if (downloadHandler != null)
            {
                downloadHandler.Receive(bytes, response.ContentType);
            }
            Interlocked.Exchange(ref code, status);
        }

        private void Fail(string message)
        {
            errorText = message;
            networkError = true;
        }

        private string Describe(WebException e)
        {
            if (timedOut || e.Status == WebExceptionStatus.Timeout)
            {
                return "Request timeout";
            }
            if (aborted || e.Status == WebExceptionStatus.RequestCanceled)
            {
                return "Request aborted";
            }
            switch (e.Status)
            {
                case WebExceptionStatus.NameResolutionFailure:
                    return "Cannot resolve destination host";
                case WebExceptionStatus.ConnectFailure:
                    return "Cannot connect to destination host";
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.TrustFailure:
                    return "Unable to complete SSL connection";
                default:
                    return e.Message;
            }
        }

        private static void ApplyHeader(HttpWebRequest request, string name, string value)
        {
            switch (name.ToLowerInvariant())
            {
                case "content-type":
                    request.ContentType = value;
                    break;
                case "accept":
                    request.Accept = value;
                    break;
                case "user-agent":
                    request.UserAgent = value;
                    break;
                case "referer":
                    request.Referer = value;
                    break;
                case "content-length":
                case "host":
                case "connection":
                case "transfer-encoding":
                case "expect":
                    break;
                default:
                    request.Headers[name] = value;
                    break;
            }
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            webRequest = request;
        }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone
        {
            get { return webRequest.isDone; }
        }

        public override float progress
        {
            get { return webRequest.downloadProgress; }
        }
    }

    public class DownloadHandler : IDisposable
    {
        private volatile byte[] received;
        private string contentType;

        internal virtual void Receive(byte[] bytes, string responseContentType)
        {
            contentType = responseContentType;
            received = bytes;
        }

        public bool isDone
        {
            get { return received != null; }
        }

        public byte[] data
        {
            get { return received; }
        }

        public string text
        {
            get
            {
                byte[] bytes = received;
                if (bytes == null)
                {
                    return null;
                }
                return TextEncoding().GetString(bytes);
            }
        }

        private Encoding TextEncoding()
        {
            if (contentType != null)
            {
                int at = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (at >= 0)
                {
                    try
                    {
                        return Encoding.GetEncoding(contentType.Substring(at + 8).Trim().Trim('"'));
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
            return Encoding.UTF8;
        }

        public void Dispose()
        {
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
        public static string GetContent(UnityWebRequest www)
        {
            return www.downloadHandler != null ? www.downloadHandler.text : null;
        }
    }

    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D decoded;

        public DownloadHandlerTexture()
        {
        }

        /// <summary>
        /// readable is ignored here. In Unity, it decides whether the decoded texture's pixels can
        /// be read from script.
        /// </summary>
        public DownloadHandlerTexture(bool readable)
        {
        }

        // Decoded from the received image bytes on first use.
        public Texture2D texture
        {
            get
            {
                if (decoded == null && data != null)
                {
                    Texture2D tex = new Texture2D(0, 0);
                    if (tex.LoadImage(data))
                    {
                        decoded = tex;
                    }
                }
                return decoded;
            }
        }

        public static Texture2D GetContent(UnityWebRequest www)
        {
            DownloadHandlerTexture handler = www.downloadHandler as DownloadHandlerTexture;
            return handler != null ? handler.texture : null;
        }
    }

    public class UploadHandler : IDisposable
    {
        internal byte[] payload;

        public byte[] data
        {
            get { return payload; }
        }

        public string contentType { get; set; }

        /// <summary>
        /// This is always 0 in this stub. Unity's upload handler reports how much of the body has
        /// been sent.
        /// </summary>
        public float progress
        {
            get { return 0f; }
        }

        public void Dispose()
        {
        }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
            payload = data;
        }
    }
}

namespace UnityEngine
{
    // Form fields for UnityWebRequest.Post: url-encoded, or multipart once binary data is added.
    public class WWWForm
    {
        private readonly List<string> names = new List<string>();
        private readonly List<byte[]> values = new List<byte[]>();
        private readonly List<string> fileNames = new List<string>();
        private readonly List<string> mimeTypes = new List<string>();
        private readonly string boundary = "----StandInFormBoundary" + Guid.NewGuid().ToString("N");
        private bool multipart;

        public void AddField(string fieldName, string value)
        {
            AddField(fieldName, value, Encoding.UTF8);
        }

        public void AddField(string fieldName, string value, Encoding e)
        {
            names.Add(fieldName);
            values.Add(e.GetBytes(value ?? ""));
            fileNames.Add(null);
            // The charset named is always utf-8, whatever encoding e is. Unity names e's own
            // charset here.
            mimeTypes.Add("text/plain; charset=\"utf-8\"");
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            AddBinaryData(fieldName, contents, fileName, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            multipart = true;
            names.Add(fieldName);
            values.Add(contents ?? new byte[0]);
            fileNames.Add(fileName ?? fieldName + ".dat");
            mimeTypes.Add(mimeType ?? "application/octet-stream");
        }

        public Dictionary<string, string> headers
        {
            get
            {
                Dictionary<string, string> result = new Dictionary<string, string>();
                result["Content-Type"] = multipart ? "multipart/form-data; boundary=\"" + boundary + "\"" : "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                if (!multipart)
                {
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < names.Count; i++)
                    {
                        if (i > 0)
                        {
                            sb.Append('&');
                        }
                        sb.Append(WebUtility.UrlEncode(names[i])).Append('=').Append(WebUtility.UrlEncode(Encoding.UTF8.GetString(values[i])));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    for (int i = 0; i < names.Count; i++)
                    {
                        StringBuilder head = new StringBuilder();
                        head.Append("--").Append(boundary).Append("\r\n");
                        if (fileNames[i] == null)
                        {
                            head.Append("Content-Disposition: form-data; name=\"").Append(names[i]).Append("\"\r\n");
                        }
                        else
                        {
                            head.Append("Content-Disposition: form-data; name=\"").Append(names[i]).Append("\"; filename=\"").Append(fileNames[i]).Append("\"\r\n");
                        }
                        head.Append("Content-Type: ").Append(mimeTypes[i]).Append("\r\n\r\n");
                        byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
                        ms.Write(headBytes, 0, headBytes.Length);
                        ms.Write(values[i], 0, values[i].Length);
                        ms.Write(new byte[] { 13, 10 }, 0, 2);
                    }
                    byte[] tail = Encoding.UTF8.GetBytes("--" + boundary + "--\r\n");
                    ms.Write(tail, 0, tail.Length);
                    return ms.ToArray();
                }
            }
        }
    }
}
