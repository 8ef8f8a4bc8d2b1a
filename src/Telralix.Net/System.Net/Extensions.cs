/*
 * Helpers that drive HttpWebRequest calls through callbacks instead of return values. DoGetRequest
 * and DoPostRequest create and configure the request and hand it to a caller-supplied processing
 * action. DoPostRequest first writes the body asynchronously through
 * WritePostRequestParametersSafe, using a writer such as WriteParameters. DoRequest fetches the
 * response asynchronously and reads it into a byte array with Read, which picks either a chunked
 * or a length-bounded reader. ProcessWebRequestResponse turns a WebResponse into a typed result
 * through a converter. Apart from argument checks, exceptions are reported to failure callbacks
 * rather than thrown.
 */
using System.IO;
using System.Text;

namespace System.Net
{
    /// <summary>
    /// A set of useful Extension Methods.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// Makes a GET request to the specified uri, processing it using the
        /// processWebRequestAction method and calling back back the failureAction method in
        /// failure cases.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="request">The request.</param>
        /// <param name="processWebRequestAction">The process web request action.</param>
        /// <param name="failureAction">The failure action.</param>
        public static void DoGetRequest<TRequest>(
            this Uri uri, TRequest request,
            Action<TRequest, WebRequest> processWebRequestAction,
            Action<TRequest, Exception> failureAction)
            where TRequest : class
        {
            // Only the processing action is required; with a null failureAction, errors from
            // creating the request or from the processing action are swallowed.
            if (processWebRequestAction == null)
                throw new ArgumentNullException("processWebRequestAction");

            // Exceptions from CreateHttp, such as a NotSupportedException for a non-HTTP scheme,
            // and from the processing action both go to failureAction.
            try
            {
                var wrequest = WebRequest.CreateHttp(uri);
                wrequest.Method = "GET";

                // The request is handed over unsent; starting it, for example with DoRequest, is
                // up to the processing action.
                processWebRequestAction(request, wrequest);
            }
            catch (Exception ex)
            {
                if (failureAction != null)
                {
                    failureAction(request, ex);
                }
            }
        }

        /// <summary>
        /// Writes a POST request to the specified uri with the specified parameters, processing it using the
        /// processWebRequestAction method and calling back back the failureAction method in
        /// failure cases.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <param name="uri">The URI.</param>
        /// <param name="request">The request.</param>
        /// <param name="writeParametersAction">The write parameters action.</param>
        /// <param name="processWebRequestAction">The process web request action.</param>
        /// <param name="failureAction">The error action.</param>
        public static void DoPostRequest<TRequest>(
            this Uri uri, TRequest request,
            Action<Stream, TRequest> writeParametersAction,
            Action<TRequest, WebRequest> processWebRequestAction,
            Action<TRequest, Exception> failureAction)
            where TRequest : class
        {
            try
            {
                var wrequest = WebRequest.CreateHttp(uri);
                wrequest.Method = "POST";

                // The body is written inside the request-stream callback on another thread, so
                // failures there cannot reach the outer catch and are handled by the inner try.
                wrequest.BeginGetRequestStream(asyncResult =>
                                               {
                                                   try
                                                   {
                                                       // Cleared by the failure delegate below, so that a
                                                       // writer exception already reported through
                                                       // failureAction stops the request from being
                                                       // processed.
                                                       var writtenSuccessfully = true;

                                                       // The using block closes the request stream before
                                                       // processWebRequestAction sees the request, so the
                                                       // body is complete by then.
                                                       using (var stream = wrequest.EndGetRequestStream(asyncResult))
                                                       {
                                                           // Writer exceptions are caught there and reported
                                                           // through this delegate, so they never reach the
                                                           // catch below.
                                                           Extensions.WritePostRequestParametersSafe(writeParametersAction, stream, request,
                                                                      delegate(TRequest args, Exception ex)
                                                                          {
                                                                              writtenSuccessfully = false;
                                                                              failureAction(args, ex);
                                                                          });
                                                       }

                                                       // If no exception was generated and it's written successfully
                                                       if (writtenSuccessfully)
                                                       {
                                                           processWebRequestAction(request,
                                                                                   wrequest);
                                                       }
                                                   }
                                                   catch (Exception ex)
                                                   {
                                                       // Handles failures of EndGetRequestStream and of the
                                                       // processing action.
                                                       if (failureAction != null)
                                                       {
                                                           failureAction(request, ex);
                                                       }
                                                   }
                                               }, null);
            }
            catch (Exception ex)
            {
                // Only failures raised synchronously, while creating the request or starting
                // BeginGetRequestStream, arrive here.
                if (failureAction != null)
                {
                    failureAction(request, ex);
                }
            }
        }

        /// <summary>
        /// Writes the post request parameters.
        /// </summary>
        /// <typeparam name="TArgs">The type of the args.</typeparam>
        /// <param name="writeParametersAction">The write parameters action.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="request">The request.</param>
        /// <param name="failureAction">The error action.</param>
        public static void WritePostRequestParametersSafe<TArgs>(
            Action<Stream, TArgs> writeParametersAction,
            Stream stream, TArgs request, Action<TArgs, Exception> failureAction)
            where TArgs : class
        {
            // Required because writer exceptions are caught and passed to it; DoPostRequest always
            // supplies its own wrapping delegate.
            if (failureAction == null)
                throw new ArgumentNullException("failureAction");

            try
            {
                // A null writeParametersAction throws NullReferenceException here, which is caught
                // and reported in the same way.
                writeParametersAction(stream, request);
            }
            catch (Exception ex)
            {
                failureAction(request, ex);
            }
        }

        /// <summary>
        /// Processes the web request response to a given request.
        /// </summary>
        /// <typeparam name="TRequest">The type of the request.</typeparam>
        /// <typeparam name="TResponse">The type of the response.</typeparam>
        /// <param name="response">The response.</param>
        /// <param name="request">The request.</param>
        /// <param name="successAction">Action called in success cases.</param>
        /// <param name="failureAction">Action called in failure cases.</param>
        /// <param name="converter">The converter.</param>
        public static void ProcessWebRequestResponse<TRequest, TResponse>(
            this WebResponse response, TRequest request,
            Action<TRequest, TResponse> successAction,
            Action<TRequest, TResponse, Exception> failureAction,
            Func<WebResponse, TResponse> converter)
            where TRequest : class
            where TResponse : class
        {
            // Every argument is checked before conversion starts, so argument errors are thrown to
            // the caller rather than reported.
            if (response == null)
                throw new ArgumentNullException("response");
            if (successAction == null)
                throw new ArgumentNullException("successAction");
            if (failureAction == null)
                throw new ArgumentNullException("failureAction");
            if (converter == null)
                throw new ArgumentNullException("converter");

            // Declared outside the try so the failure callback gets the converted value when
            // successAction threw; if converter threw, it gets null.
            var viewModel = default(TResponse);

            try
            {
                viewModel = converter(response);
                successAction(request, viewModel);
            }
            catch (Exception ex)
            {
                failureAction(request, viewModel, ex);
            }
        }

        /// <summary>
        /// Encodes the string produced by the parameters function and writes it to the stream in a
        /// single call.
        /// </summary>
        public static void WriteParameters(this Stream stream, Func<string> parameters, Encoding encoding = null)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            // A null parameters function writes nothing, which leaves the body empty.
            if (parameters == null) { return; }

            var requestParams = parameters();
            // Defaults to UTF-8, so "a=1&b=2" becomes 7 bytes.
            var bytes = (encoding ?? Encoding.UTF8).GetBytes(requestParams);

            stream.Write(bytes, 0, bytes.Length);	
        }

        /// <summary>
        /// Starts the request asynchronously, reads the whole body into a byte array and passes it
        /// to successAction. Errors from EndGetResponse, from reading and from successAction itself
        /// all go to failureAction. Neither callback is null-checked.
        /// </summary>
        public static void DoRequest(this WebRequest request, Action<byte[]> successAction, Action<Exception> failureAction, Encoding encoding = null)
        {
            request.BeginGetResponse(asyncResult =>
                                         {
                                             try
                                             {
                                                 byte[] response;
                                                 // The response is disposed before successAction
                                                 // runs, so the callback receives only the bytes.
                                                 using (var wresponse = request.EndGetResponse(asyncResult))
                                                 {
                                                     response = wresponse.Read(encoding ?? Encoding.UTF8);
                                                 }
                                                 successAction(response);
                                             }
                                             catch (Exception ex)
                                             {
                                                 failureAction(ex);
                                             }
                                         }, null);
        }

        public static byte[] Read(this WebResponse response, Encoding encoding = null)
        {
            // Chunked bodies carry no usable Content-Length, so they are read to the end of the
            // stream instead of by byte count.
            if (IsChunkedResponse(response))
            {
                return response.ReadChunkedResponse(encoding ?? Encoding.UTF8);
            }
            return response.ReadResponse(encoding ?? Encoding.UTF8);
        }

        private static bool IsChunkedResponse(WebResponse response)
        {
            // The header is null when absent; the comparison ignores case but needs the whole
            // value to equal "chunked", so "gzip, chunked" is read by length.
            var transferEncoding = response.Headers[HttpRequestHeader.TransferEncoding];
            return transferEncoding != null && transferEncoding.Equals("chunked", StringComparison.OrdinalIgnoreCase);
        }

        private static byte[] ReadResponse(this WebResponse response, Encoding encoding = null)
        {
            // ContentLength is -1 when unknown, and then reading runs until the stream ends.
            // Example: a ContentLength of 10000 reads 4096, then 4096, then 1808 bytes.
            var remaining = response.ContentLength >= 0 ? response.ContentLength : long.MaxValue;

            using (var stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                var buffer = new byte[4096];
                while (remaining > 0)
                {
                    // The cast cannot overflow, because the minimum is at most the buffer length
                    // of 4096.
                    var read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                    // If the stream ends before ContentLength bytes arrive, the loop stops early
                    // and returns what was read so far.
                    if (read <= 0)
                        break;
                    memory.Write(buffer, 0, read);
                    remaining -= read;
                }

                return memory.ToArray();
            }
        }

        private static byte[] ReadChunkedResponse(this WebResponse response, Encoding encoding = null)
        {
            using (var stream = response.GetResponseStream())
            using (var memory = new MemoryStream())
            {
                // Copies until the stream reports its end, with no length limit.
                stream.CopyTo(memory);
                return memory.ToArray();
            }
        }
    }
}
