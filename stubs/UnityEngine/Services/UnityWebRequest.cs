// Stand-in for the Unity engine's UnityEngine.Networking web requests (engine not shipped): there is no network here, so every request fails without a response.
using System;

namespace UnityEngine.Networking
{
    /// <summary>
    /// An HTTP request. Nothing is sent: the request ends with a network error, so there is no
    /// HTTP status (responseCode 0, isHttpError false) and its download handler gets no bytes.
    /// </summary>
    public class UnityWebRequest
    {
        public UnityWebRequest(string url, string method)
        {
        }

        public DownloadHandler downloadHandler { get; set; }

        public UploadHandler uploadHandler { get; set; }

        public bool isHttpError
        {
            get { return false; }
        }

        public long responseCode
        {
            get { return 0; }
        }

        /// <summary>
        /// Nothing is sent, so the header is not kept.
        /// </summary>
        public void SetRequestHeader(string name, string value)
        {
        }

        /// <summary>
        /// The request fails at once, so the operation is already done; a coroutine that yields
        /// it resumes on the next frame, as the engine resumes every operation wait.
        /// </summary>
        [Obsolete("Use SendWebRequest.")]
        public AsyncOperation Send()
        {
            AsyncOperation lOperation = new AsyncOperation();
            lOperation.Complete();
            return lOperation;
        }
    }

    public class DownloadHandler
    {
        /// <summary>
        /// The downloaded bytes as text: empty, since none arrive.
        /// </summary>
        public string text
        {
            get { return string.Empty; }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class UploadHandler
    {
        public string contentType { get; set; }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data)
        {
        }
    }
}
