// Stand-in for the Unity engine: WWW, real HTTP requests made with System.Net.Http.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A web request made at once with System.Net.Http (GET, or POST when there is data); a coroutine may yield it
    /// until isDone. Errors read like Unity's: "404 Not Found" for an HTTP error status, the exception's message else.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(100) };
        private static readonly List<WWW> pending = new List<WWW>();

        private readonly Task task;
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private byte[] responseBytes = new byte[0];
        private string errorText;
        private Dictionary<string, string> headers = new Dictionary<string, string>();
        private volatile bool done;
        private Texture2D textureValue;

        public WWW(string url) : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            lock (pending)
            {
                pending.Add(this);
            }

            task = Run(url, postData, headers);
        }

        public string url { get; }

        public bool isDone => done;

        /// <summary>
        /// Progress here jumps from 0 to 1 when the request ends, unlike Unity's WWW, which reports
        /// fractional progress while the download runs.
        /// </summary>
        public float progress => done ? 1f : 0f;

        /// <summary>Null while running or on success.</summary>
        public string error => done ? errorText : null;

        public byte[] bytes => done ? responseBytes : new byte[0];

        /// <summary>The response body as UTF-8 text.</summary>
        public string text => done ? Encoding.UTF8.GetString(responseBytes) : string.Empty;

        public Dictionary<string, string> responseHeaders => done ? headers : new Dictionary<string, string>();

        /// <summary>A blank texture (no image is decoded).</summary>
        public Texture2D texture
        {
            get
            {
                if (textureValue == null)
                {
                    textureValue = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                }

                return textureValue;
            }
        }

        /// <summary>A blank bundle once the download succeeded (no bundle is decoded), else null.</summary>
        public AssetBundle assetBundle => done && errorText == null ? (assetBundleValue ?? (assetBundleValue = new AssetBundle())) : null;

        private AssetBundle assetBundleValue;

        public override bool keepWaiting => !done;

        internal static bool AnyPending
        {
            get
            {
                lock (pending)
                {
                    return pending.Count > 0;
                }
            }
        }

        /// <summary>Downloads the url (nothing is cached here).</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) => new WWW(url);

        public void Dispose() => cancel.Cancel();

        internal static void PollAll()
        {
            lock (pending)
            {
                pending.RemoveAll(w => w.done);
            }
        }

        internal static void AbandonAll()
        {
            lock (pending)
            {
                foreach (WWW w in pending)
                {
                    w.cancel.Cancel();
                }

                pending.Clear();
            }
        }

        private async Task Run(string requestUrl, byte[] postData, Dictionary<string, string> requestHeaders)
        {
            try
            {
                using (var request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, requestUrl))
                {
                    string contentType = null;
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                    }

                    if (requestHeaders != null)
                    {
                        foreach (KeyValuePair<string, string> header in requestHeaders)
                        {
                            if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                            {
                                contentType = header.Value;
                            }
                            else if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value))
                            {
                                request.Content?.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }

                    if (request.Content != null)
                    {
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }

                    using (HttpResponseMessage response = await Client.SendAsync(request, cancel.Token).ConfigureAwait(false))
                    {
                        responseBytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        var received = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
                        {
                            ["STATUS"] = $"HTTP/{response.Version} {(int)response.StatusCode} {response.ReasonPhrase}",
                        };
                        foreach (var header in response.Headers.Concat(response.Content.Headers))
                        {
                            received[header.Key.ToUpperInvariant()] = string.Join(", ", header.Value);
                        }

                        headers = received;
                        if (!response.IsSuccessStatusCode)
                        {
                            errorText = $"{(int)response.StatusCode} {response.ReasonPhrase}";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                errorText = e is TaskCanceledException ? "Request timeout" : e.Message;
            }
            finally
            {
                done = true;
            }
        }
    }
}
