// Stands in for UnityEngine.Networking.UnityWebRequest (GET only): answers come from files of this machine, never the network.
using System;
using System.IO;

namespace UnityStandIn
{
    public static class WebRequests
    {
        // Set by the host or a test: maps a url to a local file path, or null when nothing serves it.
        public static Func<string, string> Redirect;
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequest : IDisposable
    {
        public UnityWebRequest(string url) { this.url = url; }

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public bool isDone { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest() => new UnityWebRequestAsyncOperation(this);

        // Called when the operation completes (the frame after SendWebRequest).
        internal void Complete()
        {
            if (isDone) return;
            isDone = true;
            string path = UnityStandIn.WebRequests.Redirect?.Invoke(url);
            bool served = !string.IsNullOrEmpty(path);
            if (!served && url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) path = new Uri(url).LocalPath;
            else if (!served && url != null && Path.IsPathRooted(url)) path = url;

            if (string.IsNullOrEmpty(path)) { isNetworkError = true; error = "Cannot resolve destination host"; }
            else if (!File.Exists(path))
            {
                if (served) { isHttpError = true; responseCode = 404; error = "HTTP/1.1 404 Not Found"; }
                else { isNetworkError = true; error = "Cannot connect to destination host"; }
            }
            else { responseCode = served ? 200 : 0; downloadHandler.text = File.ReadAllText(path); }
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    // Done on the first frame after SendWebRequest; the request gets its answer then.
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly int sentFrame = Time.frameCount;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; }

        public override bool isDone
        {
            get
            {
                if (!webRequest.isDone && Time.frameCount > sentFrame) webRequest.Complete();
                return webRequest.isDone;
            }
            protected set { }
        }
    }
}
