/*
 * Serves HTTP on a free loopback port, handling one request at a time on a single background
 * thread until it is disposed. The constructor chooses the port, registers it as the listener's
 * only prefix and starts the loop. Serve echoes a POST body and stores it in LastPostedBody, and
 * answers any other method with a greeting that names the path. Dispose closes the listener, which
 * ends the loop through IsListening or through the exception that a waiting GetContext then
 * throws.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Example
{
    /// <summary>
    /// The other end of the app's requests, on 127.0.0.1 at a free port: a POST gets back the body it sent,
    /// /chunked gets a chunked body, any other path "Hello from" that path.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        /// <summary>
        /// Shared by the constructor, the Serve thread and Dispose.
        /// </summary>
        private readonly HttpListener _listener = new HttpListener();

        public LocalHttpServer()
        {
            // Port 0 lets the operating system pick any free port; the probe exists only to learn
            // which one.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            BaseUri = new Uri("http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/");
            // The probe is stopped so that HttpListener can bind the same port next. The URI ends
            // in "/" because HttpListener prefixes must end with a slash.
            probe.Stop();

            _listener.Prefixes.Add(BaseUri.ToString());
            _listener.Start();
            // A background thread does not keep the process alive if the loop is still waiting
            // when Main returns.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public Uri BaseUri { get; private set; }

        /// <summary>
        /// Set on the server thread and read by callers; null until the first POST arrives.
        /// </summary>
        public string LastPostedBody { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; once the listener is closed this throws, and
                    // returning ends the thread.
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                var path = context.Request.Url.AbsolutePath;
                byte[] bytes;
                // A POST is echoed whatever its path; GET and every other method get the greeting,
                // so GET /plain returns "Hello from /plain".
                if (context.Request.HttpMethod == "POST")
                {
                    using (var memory = new MemoryStream())
                    {
                        context.Request.InputStream.CopyTo(memory);
                        bytes = memory.ToArray();
                        LastPostedBody = Encoding.UTF8.GetString(bytes);
                    }
                }
                else
                {
                    bytes = Encoding.UTF8.GetBytes("Hello from " + path);
                }

                // /chunked is sent chunked for any method. Otherwise the length is set before the
                // first write, because the headers go out with that write.
                context.Response.SendChunked = path == "/chunked";
                if (!context.Response.SendChunked)
                {
                    context.Response.ContentLength64 = bytes.Length;
                }
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Completes the response before the loop waits for the next request.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
