// Stand-in for the web servers the tool scenes fetch from (api.example:8001, assets.example,
// www.demo-assets.example, www.asset-server.example): a plain HTTP server on 127.0.0.1 that serves
// files from one folder per host (URL path /<host>/<file>), answers the pose-list request of a character
// from <host>/poses_<character_id>.json and stores an uploaded pose photo in <host>/photos/<id>.png,
// marking that pose set in the list that holds it.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace AssetServer
{
    public static class Server
    {
        static HttpListener listener;
        static string baseUrl;
        static volatile string root;

        /// <summary>Starts the server once (a later call only changes the folder it serves); returns its base URL.</summary>
        public static string Start(string folder)
        {
            root = folder;
            if (listener == null)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                baseUrl = "http://127.0.0.1:" + port;
                listener = new HttpListener();
                listener.Prefixes.Add(baseUrl + "/");
                listener.Start();
                new Thread(Loop) { IsBackground = true }.Start();
            }
            return baseUrl;
        }

        static void Loop()
        {
            while (true)
            {
                HttpListenerContext c = listener.GetContext();
                try
                {
                    Answer(c.Request, c.Response);
                }
                catch (Exception e)
                {
                    Reply(c.Response, 500, Encoding.UTF8.GetBytes(e.Message));
                }
                c.Response.Close();
            }
        }

        static void Answer(HttpListenerRequest request, HttpListenerResponse response)
        {
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath).TrimStart('/');
            int slash = path.IndexOf('/');
            string host = slash < 0 ? path : path.Substring(0, slash);
            string folder = Path.Combine(root, host);
            if (path.EndsWith("get_upload_animations_json.html"))
            {
                Reply(response, 200, File.ReadAllBytes(Path.Combine(folder, "poses_" + request.QueryString["character_id"] + ".json")));
            }
            else if (path.EndsWith("upload_pose.html"))
            {
                Upload(request, folder, host);
                Reply(response, 200, Encoding.UTF8.GetBytes("{\"code\":1}"));
            }
            else
            {
                string file = Path.Combine(root, path);
                if (File.Exists(file))
                {
                    Reply(response, 200, File.ReadAllBytes(file));
                }
                else
                {
                    Reply(response, 404, Encoding.UTF8.GetBytes("not found"));
                }
            }
        }

        static void Reply(HttpListenerResponse response, int status, byte[] body)
        {
            response.StatusCode = status;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>The multipart form of the upload: field "id" and the file "photo".</summary>
        static void Upload(HttpListenerRequest request, string folder, string host)
        {
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            string boundary = request.ContentType.Substring(request.ContentType.IndexOf("boundary=") + 9).Trim('"');
            string text = Encoding.Latin1.GetString(body.ToArray());
            string id = null;
            byte[] photo = null;
            foreach (string part in text.Split("--" + boundary))
            {
                int headEnd = part.IndexOf("\r\n\r\n");
                if (headEnd < 0)
                {
                    continue;
                }
                string head = part.Substring(0, headEnd);
                string content = part.Substring(headEnd + 4);
                if (content.EndsWith("\r\n"))
                {
                    content = content.Substring(0, content.Length - 2);
                }
                if (head.Contains("name=\"id\""))
                {
                    id = content;
                }
                else if (head.Contains("name=\"photo\""))
                {
                    photo = Encoding.Latin1.GetBytes(content);
                }
            }
            Directory.CreateDirectory(Path.Combine(folder, "photos"));
            File.WriteAllBytes(Path.Combine(folder, "photos", id + ".png"), photo);

            foreach (string list in Directory.GetFiles(folder, "poses_*.json"))
            {
                JsonArray poses = JsonNode.Parse(File.ReadAllText(list)).AsArray();
                JsonNode pose = poses.FirstOrDefault(p => p["id"].ToString() == id);
                if (pose != null)
                {
                    pose["animation_image_url"] = "http://" + host + "/photos/" + id + ".png";
                    File.WriteAllText(list, poses.ToJsonString());
                }
            }
        }
    }
}
