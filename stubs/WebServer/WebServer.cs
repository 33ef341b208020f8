// Stand-in for the studio's web tools: answers the interface check and prints each POST (path and form fields).
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace WebServer {
    public static class WebServerStub {
        /// <summary>Listens on localhost at each port; each POST is written to output. Stop the returned listener to end.</summary>
        public static HttpListener Start(TextWriter output, params int[] ports) {
            HttpListener listener = new HttpListener();
            foreach (int port in ports) {
                listener.Prefixes.Add("http://localhost:" + port + "/");
            }
            listener.Start();
            new Thread(() => Serve(listener, output)) { IsBackground = true }.Start();
            return listener;
        }

        static void Serve(HttpListener listener, TextWriter output) {
            while (listener.IsListening) {
                HttpListenerContext context;
                try {
                    context = listener.GetContext();
                } catch (Exception) {
                    return;
                }
                string answer = "ok";
                if (context.Request.HttpMethod == "POST") {
                    string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                    lock (output) {
                        output.WriteLine("POST " + context.Request.Url.Port + " " + context.Request.Url.AbsolutePath);
                        foreach (string field in body.Split('&', StringSplitOptions.RemoveEmptyEntries)) {
                            string[] pair = field.Split('=', 2);
                            output.WriteLine("  " + WebUtility.UrlDecode(pair[0]) + " = " + (pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : string.Empty));
                        }
                        output.Flush();
                    }
                } else if (context.Request.Url.AbsolutePath != "/interface/check") {
                    context.Response.StatusCode = 404;
                    answer = string.Empty;
                }
                using (StreamWriter writer = new StreamWriter(context.Response.OutputStream)) {
                    writer.Write(answer);
                }
            }
        }

        public static void Main(string[] args) {
            int[] ports = args.Length > 0 ? Array.ConvertAll(args, int.Parse) : new[] { 80, 8080, 5000 };
            Start(Console.Out, ports);
            Console.WriteLine("web stand-in listening on localhost:" + string.Join(", ", ports));
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
