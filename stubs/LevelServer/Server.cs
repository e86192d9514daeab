// A plain stand-in of the game's level server: serves a data folder over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

namespace LevelServer
{
    // Data folder: lev/NAME (level bytes), lev_im/NAME.jpg (preview), levels.txt (NAME<TAB>USER, oldest
    // first), accounts.txt (LOGIN<TAB>PASSWORD). Clients reach it as an HTTP proxy: requests carry the
    // game's host name, so routing looks at the path only.
    public class Server
    {
        public int Port { get; private set; }
        public string ProxyUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        readonly string root;
        readonly HttpListener listener = new HttpListener();
        readonly object gate = new object();

        Server(string dataFolder)
        {
            root = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(Path.Combine(root, "lev"));
            Directory.CreateDirectory(Path.Combine(root, "lev_im"));
            foreach (string f in new[] { "levels.txt", "accounts.txt" })
                if (!File.Exists(Path.Combine(root, f))) File.WriteAllText(Path.Combine(root, f), "");
        }

        public static Server Start(string dataFolder)
        {
            Server s = new Server(dataFolder);
            TcpListener probe = new TcpListener(IPAddress.Any, 0);
            probe.Start();
            s.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The managed HttpListener matches prefixes by the request's host, and proxy requests name
            // the game's host, so a host-specific prefix would answer 404: a wildcard host is needed
            // (it binds every interface, so Loop answers only this machine; clients use ProxyUrl on 127.0.0.1).
            s.listener.Prefixes.Add("http://*:" + s.Port + "/");
            s.listener.Start();
            Thread t = new Thread(s.Loop) { IsBackground = true, Name = "LevelServer" };
            t.Start();
            return s;
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (ObjectDisposedException) { }
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                if (!IPAddress.IsLoopback(ctx.Request.RemoteEndPoint.Address)) { ctx.Response.StatusCode = 403; ctx.Response.Close(); continue; }
                ThreadPool.QueueUserWorkItem(_ => Handle(ctx));
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = Uri.UnescapeDataString(req.Url.AbsolutePath);
            string rest = path.StartsWith("/dr2/") ? path.Substring(5) : "", type = "text/plain";
            byte[] body = null;
            try
            {
                lock (gate)
                {
                    bool get = req.HttpMethod == "GET";
                    if (get && rest == "get_lev_data.php")
                    {
                        body = Encoding.UTF8.GetBytes(List(req.QueryString["s"]));
                        type = "application/json";
                    }
                    else if (get && (rest.StartsWith("lev/") || rest.StartsWith("lev_im/") && rest.EndsWith(".jpg"))
                             && File.Exists(Path.Combine(root, rest)))
                    {
                        body = File.ReadAllBytes(Path.Combine(root, rest));
                        type = rest.EndsWith(".jpg") ? "image/jpeg" : "application/octet-stream";
                    }
                    else if (req.HttpMethod == "POST" && (rest == "login.php" || rest == "register.php" || rest == "upload.php" || rest == "delete.php"))
                        body = Encoding.UTF8.GetBytes(Post(rest, ReadForm(req)) ? "ok" : "error");
                }
                ctx.Response.StatusCode = body == null ? 404 : 200;
                body = body ?? Encoding.UTF8.GetBytes("not found");
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception e) { Console.Error.WriteLine("LevelServer: " + e.Message); ctx.Response.Abort(); }
        }

        List<string[]> ReadTable(string file)
        {
            List<string[]> rows = new List<string[]>();
            foreach (string line in File.ReadAllLines(Path.Combine(root, file)))
            {
                string[] cells = line.Split('\t');
                if (cells.Length >= 2) rows.Add(cells);
            }
            return rows;
        }

        string List(string offset)
        {
            List<string[]> levels = ReadTable("levels.txt");
            levels.Reverse();
            int s;
            if (!int.TryParse(offset, out s) || s < 0) s = 0;
            List<Dictionary<string, string>> par = new List<Dictionary<string, string>>();
            for (int i = s; i < levels.Count && i < s + 25; i++)
                par.Add(new Dictionary<string, string> { { "name", levels[i][0] }, { "user", levels[i][1] } });
            Dictionary<string, object> result = new Dictionary<string, object> { { "n", levels.Count.ToString() }, { "par", par } };
            return JsonSerializer.Serialize(result);
        }

        bool Post(string action, Dictionary<string, byte[]> form)
        {
            string login = Text(form, "login"), password = Text(form, "password"), name = Text(form, "name");
            if (action == "register.php")
            {
                if (string.IsNullOrEmpty(login) || ReadTable("accounts.txt").Exists(a => a[0] == login)) return false;
                File.AppendAllText(Path.Combine(root, "accounts.txt"), login + "\t" + password + "\n");
                return true;
            }
            bool valid = login != null && ReadTable("accounts.txt").Exists(a => a[0] == login && a[1] == password);
            if (action == "login.php" || !valid) return valid;
            if (name == null) return false;
            List<string[]> levels = ReadTable("levels.txt");
            int index = levels.FindIndex(l => l[0] == name);
            if (index >= 0 && levels[index][1] != login) return false;
            string levFile = Path.Combine(root, "lev", name), imFile = Path.Combine(root, "lev_im", name + ".jpg");
            if (action == "upload.php")
            {
                if (!form.ContainsKey("level")) return false;
                File.WriteAllBytes(levFile, form["level"]);
                if (form.ContainsKey("image")) File.WriteAllBytes(imFile, form["image"]);
                if (index < 0) levels.Add(new[] { name, login });
            }
            else
            {
                if (index < 0) return false;
                levels.RemoveAt(index);
                File.Delete(levFile);
                File.Delete(imFile);
            }
            File.WriteAllLines(Path.Combine(root, "levels.txt"), levels.ConvertAll(l => l[0] + "\t" + l[1]));
            return true;
        }

        static string Text(Dictionary<string, byte[]> form, string key)
        {
            return form.ContainsKey(key) ? Encoding.UTF8.GetString(form[key]) : null;
        }

        static Dictionary<string, byte[]> ReadForm(HttpListenerRequest req)
        {
            MemoryStream ms = new MemoryStream();
            req.InputStream.CopyTo(ms);
            byte[] data = ms.ToArray();
            Dictionary<string, byte[]> form = new Dictionary<string, byte[]>();
            string ct = req.ContentType ?? "";
            Match b = Regex.Match(ct, "boundary=\"?([^\";]+)\"?", RegexOptions.IgnoreCase);
            return b.Success ? ParseMultipart(data, Encoding.ASCII.GetBytes("--" + b.Groups[1].Value), form) : form;
        }

        // Minimal multipart/form-data: each part's name from its Content-Disposition, its bytes as sent.
        static Dictionary<string, byte[]> ParseMultipart(byte[] data, byte[] delim, Dictionary<string, byte[]> form)
        {
            byte[] headEnd = { 13, 10, 13, 10 };
            int pos = IndexOf(data, delim, 0);
            while (pos >= 0)
            {
                int start = pos + delim.Length;
                int next = IndexOf(data, delim, start);
                if (next < 0) break;
                int he = IndexOf(data, headEnd, start);
                if (he >= 0 && he < next)
                {
                    string head = Encoding.UTF8.GetString(data, start, he - start);
                    Match m = Regex.Match(head, "^content-disposition:.*?;\\s*name=(?:\"([^\"]*)\"|([^;\\r\\n]*))",
                        RegexOptions.IgnoreCase | RegexOptions.Multiline);
                    if (m.Success)
                    {
                        int from = he + 4, to = Math.Max(from, next - 2); // drop the CRLF before the delimiter
                        form[m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value.Trim()] = data[from..to];
                    }
                }
                pos = next;
            }
            return form;
        }

        static int IndexOf(byte[] data, byte[] pattern, int from)
        {
            for (int i = from; i <= data.Length - pattern.Length; i++)
            {
                int j = 0;
                while (j < pattern.Length && data[i + j] == pattern[j]) j++;
                if (j == pattern.Length) return i;
            }
            return -1;
        }
    }
}
