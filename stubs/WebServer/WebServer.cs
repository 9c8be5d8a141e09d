// Small working replacement for the vendor's web pages that the reader posts to (no such server can be
// had), written for this project from its callers: an HttpListener on this machine that answers the three
// pages in the protocol the client reads.
//   /ffex/opened/syncoutbound.aspx (financial updates): "OK", a new line, then a packet holding the list
//     the request's packet asks for (forex, egalmeza, ticker:<egalmeza>), read from forex.xml, egalmeza.xml
//     or <egalmeza>.xml in the store folder; a list the store does not hold is answered "File not found".
//   /ffex/opened/syncinbound.aspx (Submit of ticker edits): each posted edit log is stored in the store
//     folder as log_<time>.xml and answered "OK".
//   /portfolio/opened/appregister.aspx (Register): always refused, as this is a licence server.
// Usage: mono WebServer.exe <store folder> [port]; the port defaults to 80, the one of the reader's
// default addresses (http://localhost/...).
using System;
using System.IO;
using System.Net;
using System.Text;
using GARDETOR.Systems;

namespace WebServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string store = Directory.CreateDirectory(args[0]).FullName;
            string port = args.Length > 1 ? args[1] : "80";
            HttpListener web = new HttpListener();
            web.Prefixes.Add("http://localhost:" + port + "/");
            web.Start();
            Console.WriteLine("Listening on http://localhost:{0}/, store {1}", port, store);
            while (true)
            {
                HttpListenerContext c = web.GetContext();
                string request;
                using (StreamReader r = new StreamReader(c.Request.InputStream, Encoding.UTF8))
                    request = r.ReadToEnd();
                string reply = answer_(store, c.Request.Url.AbsolutePath.ToLower(), new HttpPacket(request));
                if (reply == null) c.Response.StatusCode = 404;
                else
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(reply);
                    c.Response.ContentType = "text/plain; charset=utf-8";
                    c.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                c.Response.Close();
            }
        }

        private static string answer_(string store, string page, HttpPacket request)
        {
            switch (page)
            {
                case "/ffex/opened/syncoutbound.aspx":
                    // forex and egalmeza are files of their own name, ticker:<egalmeza> is <egalmeza>.xml
                    string name = request.Func.Substring(request.Func.IndexOf(':') + 1) + ".xml";
                    string file = Path.Combine(store, name);
                    if (!File.Exists(file)) return "File not found: " + name;
                    return "OK\n" + new HttpPacket(string.Empty, string.Empty, request.By, request.Func, File.ReadAllText(file)).Value;
                case "/ffex/opened/syncinbound.aspx":
                    string log = Path.Combine(store, "log_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xml");
                    File.WriteAllText(log, request.Content);
                    Console.WriteLine("Stored " + log);
                    return "OK";
                case "/portfolio/opened/appregister.aspx":
                    HttpPacket refused = new HttpPacket(string.Empty, string.Empty, string.Empty, request.Func, string.Empty);
                    refused.Status = "ERR";
                    refused.Message = "The licence server refuses the registration.";
                    return refused.Value;
            }
            return null;
        }
    }
}
