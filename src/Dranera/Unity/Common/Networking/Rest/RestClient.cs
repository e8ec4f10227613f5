using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using UnityEngine;

namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Sends REST operations over HTTP with the engine's <see cref="WWW"/>, one at a time in the order
    /// they were queued. GET requests go as GET; the others go as POST with their method in the
    /// X-HTTP-Method-Override header, since WWW sends only GET and POST. A
    /// request that gets no response stops the queue and goes to the
    /// <see cref="IRestClientFailureHandler"/>, which can send it again with
    /// <see cref="ForceSendRequest"/>.
    /// </summary>
    public sealed class RestClient : PersistentGenericSingleton<RestClient>, IRestClient
    {
        #region Constants

        /// <summary>
        /// Header that carries the HTTP method of a request sent as a POST (PUT, PATCH, DELETE).
        /// </summary>
        public const string MethodOverrideHeader = "X-HTTP-Method-Override";

        /// <summary>
        /// Header that tells the encoding of a compressed request body.
        /// </summary>
        public const string ContentEncodingHeader = "Content-Encoding";

        #endregion

        #region Fields

        private readonly LinkedList<IBaseOperation> operationsQueue = new LinkedList<IBaseOperation>();

        private bool isSending;

        private bool isStopped;

        private int queueGeneration;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether every request waits <see cref="DebugLagSeconds"/>
        /// before it is sent, to emulate a slow server.
        /// </summary>
        public bool IsDebugLagEnabled { get; set; }

        /// <summary>
        /// Gets or sets the emulated delay of a request in seconds.
        /// </summary>
        public float DebugLagSeconds { get; set; }

        /// <summary>
        /// Gets or sets the size in bytes above which request bodies are sent gzip-compressed;
        /// zero or less sends every body as it is.
        /// </summary>
        public long CompressRequestContentSizeThreshold { get; set; }

        /// <summary>
        /// Gets the number of operations waiting to be sent.
        /// </summary>
        public int QueuedOperationsCount
        {
            get { return operationsQueue.Count; }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Queues an operation; it is sent when the operations before it have finished.
        /// </summary>
        public void SendRequest(IBaseOperation operation)
        {
            operationsQueue.AddLast(operation);
            TrySendNext();
        }

        /// <summary>
        /// Sends an operation again ahead of every queued one and resumes a stopped queue.
        /// </summary>
        public void ForceSendRequest(IBaseOperation operation)
        {
            operationsQueue.AddFirst(operation);
            isStopped = false;
            TrySendNext();
        }

        /// <summary>
        /// Drops every queued operation and the response of the one that is being sent, and resumes
        /// a stopped queue.
        /// </summary>
        public void ClearOperationsQueue()
        {
            Logger.Log(string.Format("Clearing the operations queue. Dropped operations: {0}.", operationsQueue.Count), LogTags.NETWORKING);
            operationsQueue.Clear();
            queueGeneration++;
            isSending = false;
            isStopped = false;
        }

        #endregion

        #region Methods

        private void TrySendNext()
        {
            if (isSending || isStopped || operationsQueue.Count == 0)
            {
                return;
            }

            var operation = operationsQueue.First.Value;
            operationsQueue.RemoveFirst();
            isSending = true;
            StartCoroutine(Send(operation, queueGeneration));
        }

        private IEnumerator Send(IBaseOperation operation, int generation)
        {
            if (IsDebugLagEnabled && DebugLagSeconds > 0)
            {
                yield return new WaitForSeconds(DebugLagSeconds);
            }

            var headers = new Dictionary<string, string>(operation.Headers);
            byte[] postData = null;
            if (operation.RestRequestType != RequestType.Get)
            {
                postData = Encoding.UTF8.GetBytes(operation.Body ?? string.Empty);
                if (CompressRequestContentSizeThreshold > 0 && postData.Length > CompressRequestContentSizeThreshold)
                {
                    postData = Compress(postData);
                    headers[ContentEncodingHeader] = "gzip";
                }

                if (operation.RestRequestType != RequestType.Post)
                {
                    headers[MethodOverrideHeader] = operation.RestRequestType.ToString().ToUpperInvariant();
                }
            }

            Logger.Log(string.Format("Sending {0} {1}", operation.RestRequestType.ToString().ToUpperInvariant(), operation.Url), LogTags.NETWORKING);
            var stopwatch = Stopwatch.StartNew();
            var www = new WWW(operation.Url, postData, headers);
            yield return www;
            stopwatch.Stop();

            if (generation != queueGeneration)
            {
                // The queue was cleared while the request was on its way; its response is dropped.
                Logger.Log(string.Format("Dropping the response of {0}: the queue was cleared.", operation.Url), LogTags.NETWORKING);
                yield break;
            }

            var response = ReadResponse(www);
            isSending = false;
            if (!response.IsReceived)
            {
                Logger.LogWarning(string.Format("No response from {0}: {1}", operation.Url, response.Error), LogTags.NETWORKING);
                HandleLostConnection(operation);
            }
            else
            {
                Logger.Log(string.Format("Response {0} from {1} in {2} ms.", (int)response.StatusCode, operation.Url, stopwatch.ElapsedMilliseconds), LogTags.NETWORKING);
                try
                {
                    operation.ProcessResponse(response, stopwatch.Elapsed);
                }
                catch (Exception exception)
                {
                    Logger.LogError(string.Format("Processing the response of {0} has failed: {1}", operation.Url, exception), LogTags.NETWORKING);
                }
            }

            TrySendNext();
        }

        /// <summary>
        /// Reads the status code from the error text, which WWW starts with the code (e.g.
        /// "404 Not Found"); an error text without a code means that no response was received.
        /// </summary>
        private static HttpResponse ReadResponse(WWW www)
        {
            var error = www.error;
            if (string.IsNullOrEmpty(error))
            {
                return new HttpResponse(HttpStatusCode.OK, www.text, null);
            }

            var codeText = error.Trim().Split(' ')[0];
            int code;
            if (int.TryParse(codeText, out code) && code > 0)
            {
                return new HttpResponse((HttpStatusCode)code, www.text, error);
            }

            return new HttpResponse(HttpStatusCode.None, null, error);
        }

        private static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                {
                    gzip.Write(data, 0, data.Length);
                }

                return output.ToArray();
            }
        }

        /// <summary>
        /// Stops the queue and hands the operation to the failure handler, which sends it again
        /// when the player asks; without a handler the operation is dropped and the queue goes on.
        /// </summary>
        private void HandleLostConnection(IBaseOperation operation)
        {
            var handler = FindFailureHandler();
            if (handler == null)
            {
                Logger.LogError(string.Format("No failure handler for the lost connection; operation {0} is dropped.", operation.Url), LogTags.NETWORKING);
                return;
            }

            isStopped = true;
            handler.HandleLostConnection(operation);
        }

        private IRestClientFailureHandler FindFailureHandler()
        {
            var failureHandler = GetComponent(typeof(IRestClientFailureHandler)) as IRestClientFailureHandler;
            if (failureHandler == null)
            {
                foreach (var behaviour in FindObjectsOfType(typeof(MonoBehaviour)))
                {
                    failureHandler = behaviour as IRestClientFailureHandler;
                    if (failureHandler != null)
                    {
                        break;
                    }
                }
            }

            return failureHandler;
        }

        #endregion
    }
}
