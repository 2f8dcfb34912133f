// Stand-in for the program's update server (the real servers are not rebuilt): client version file, patch list and encrypted patch bundles on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

namespace DalreNoServer
{
    /// <summary>
    /// One patch file as the patch list names it, with the encrypted bytes served for it.
    /// </summary>
    public class PatchEntry
    {
        public string Name;     // file name under /dalreno/patchs/files/
        public string ResId;    // key the bundle is encrypted with
        public string Url;
        public string Path;
        public string Md5;
        public byte[] Data;     // encrypted bundle bytes
    }

    public class UpdateServer : IDisposable
    {
        public const string ClientVersionPath = "/dalreno/appversion/update.dalreno.json.txt";
        public const string PatchListPath = "/dalreno/patchs/dalreno.patchs.info.json";
        public const string PatchFilesPath = "/dalreno/patchs/files/";
        public const string InstallerPath = "/download/DalreNoSetup.exe";

        private readonly HttpListener listener = new HttpListener();
        private Thread listenThread;
        private volatile bool running;

        public int Port { get; private set; }
        public string BaseUrl { get; private set; }
        public string LuaDir { get; private set; }
        public string ClientVersion { get; set; }
        public long ResourceVersion { get; set; }
        public List<PatchEntry> Patches { get; private set; }
        public GameServer Game { get; private set; } = new GameServer();

        /// <summary>
        /// Builds the patch bundles from luaDir at once; a port of 0 or less picks a free one.
        /// </summary>
        public UpdateServer(int port, string luaDir, string clientVersion = "1.0.0", long resVersion = 1)
        {
            Port = port > 0 ? port : FreePort();
            BaseUrl = "http://127.0.0.1:" + Port;
            LuaDir = luaDir;
            ClientVersion = clientVersion;
            ResourceVersion = resVersion;
            Patches = new List<PatchEntry>();
            Patches.Add(MakePatch("ab00", LuaAssets(luaDir)));
            Patches.Add(MakePatch("ab02", new Dictionary<string, byte[]> { { "background.png", BlankPng() } }));
            // ab12: SoundTool's clips (the beep and the learner's numbered sounds), blank placeholder audio.
            Dictionary<string, byte[]> sounds = new Dictionary<string, byte[]> { { "beep.mp3", new byte[0] } };
            for (int i = 1; i <= 9; i++)
            {
                sounds.Add(i + ".mp3", new byte[0]);
            }
            Patches.Add(MakePatch("ab12", sounds));
            // ab23: the brick models ModelItem spawns, one blank placeholder per brick of StreamingAssets/json.json.
            Dictionary<string, byte[]> models = new Dictionary<string, byte[]>();
            JsonData bricks = JsonMapper.ToObject(File.ReadAllText(System.IO.Path.Combine(luaDir, "..", "StreamingAssets", "json.json")))["bricks"];
            for (int i = 0; i < bricks.Count; i++)
            {
                models.Add((string)bricks[i]["name"] + ".prefab", new byte[0]);
            }
            Patches.Add(MakePatch("ab23", models));
            // ab16: the low-poly brick models HandleLowFBX aligns, blank placeholders as in ab23.
            Patches.Add(MakePatch("ab16", models));
            // language: the locale texts, which LocalExample loads as a bundle.
            Dictionary<string, byte[]> locales = new Dictionary<string, byte[]>();
            foreach (string file in Directory.GetFiles(System.IO.Path.Combine(luaDir, "..", "StreamingAssets", "locales"), "*.txt"))
            {
                locales.Add(System.IO.Path.GetFileName(file), File.ReadAllBytes(file));
            }
            Patches.Add(MakePatch("language", locales));
            listener.Prefixes.Add(BaseUrl + "/");
        }

        public void Start()
        {
            listener.Start();
            running = true;
            listenThread = new Thread(Listen);
            listenThread.IsBackground = true;
            listenThread.Start();
        }

        public void Dispose()
        {
            running = false;
            try
            {
                listener.Close();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private void Listen()
        {
            while (running)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    break;      // listener closed
                }
                ThreadPool.QueueUserWorkItem(o => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string path = context.Request.Url.AbsolutePath;
                string method = context.Request.HttpMethod;
                switch (path)
                {
                    case ClientVersionPath:
                        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(ClientVersionJson()));
                        break;
                    case PatchListPath:
                        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(PatchListJson()));
                        break;
                    case GameServer.GetRecordMonitorPath:
                    case GameServer.RecordMonitorPath:
                    case GameServer.SendCameraImgPath:
                    case GameServer.GetEventListInfoPath:
                        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(Game.Answer(path, context.Request)));
                        break;
                    case FaceCompare.Path:
                        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(FaceCompare.Answer(new StreamReader(context.Request.InputStream).ReadToEnd())));
                        break;
                    case InstallerPath:
                        // The new client's installer: the build output of the stand-in in stubs/Installer.
                        Send(context, 200, "application/octet-stream", File.ReadAllBytes(typeof(DalreNoSetup.Program).Assembly.Location));
                        break;
                    case Billing.Path:
                        Send(context, 200, "application/json", Encoding.UTF8.GetBytes(Billing.Answer(new StreamReader(context.Request.InputStream).ReadToEnd())));
                        break;
                    default:
                        PatchEntry patch = path.StartsWith(PatchFilesPath) ? FindPatch(path.Substring(PatchFilesPath.Length)) : null;
                        if (patch != null && (method == "GET" || method == "HEAD"))
                        {
                            Send(context, 200, "application/octet-stream", patch.Data);
                        }
                        else
                        {
                            Send(context, 404, "text/plain", Encoding.UTF8.GetBytes("Not Found"));
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("server: " + e.Message);
                try
                {
                    response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Send(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                response.OutputStream.Write(body, 0, body.Length);
            }
            response.Close();
        }

        private PatchEntry FindPatch(string name)
        {
            lock (Patches)
            {
                foreach (PatchEntry patch in Patches)
                {
                    if (patch.Name == name)
                    {
                        return patch;
                    }
                }
            }
            return null;
        }

        private string ClientVersionJson()
        {
            var json = new ClientVersionData
            {
                name = "DalreNo",
                version = ClientVersion,
                url = BaseUrl + InstallerPath,
                win_url = BaseUrl + InstallerPath,
                forced = "0"
            };
            return JsonMapper.ToJson(json);
        }

        private string PatchListJson()
        {
            var json = new PatchListData { version = ResourceVersion.ToString(), drops = new DropData[0] };
            lock (Patches)
            {
                json.patchs = new PatchData[Patches.Count];
                for (int i = 0; i < Patches.Count; i++)
                {
                    PatchEntry patch = Patches[i];
                    json.patchs[i] = new PatchData { res_id = patch.ResId, url = patch.Url, path = patch.Path, md5 = patch.Md5 };
                }
            }
            return JsonMapper.ToJson(json);
        }

        private PatchEntry MakePatch(string name, IDictionary<string, byte[]> assets)
        {
            string resId = new string(EncryptAndDecode.GetKeyList(16));
            byte[] data = EncryptAndDecode.SetEncryptorBytes(UnityEngine.AssetBundle.Pack(assets), resId.ToCharArray());
            return new PatchEntry
            {
                Name = name,
                ResId = resId,
                Url = BaseUrl + PatchFilesPath + name,
                Path = "/" + name,
                Md5 = Utils.GetMD5HashFromByte(data),
                Data = data
            };
        }

        /// <summary>
        /// Every .lua file under luaDir/Scripts/Lua, named by its file name as LuaManager's loader asks.
        /// </summary>
        private static Dictionary<string, byte[]> LuaAssets(string luaDir)
        {
            var assets = new Dictionary<string, byte[]>();
            string scripts = System.IO.Path.Combine(luaDir, "Scripts", "Lua");
            if (Directory.Exists(scripts))
            {
                string[] files = Directory.GetFiles(scripts, "*.lua", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    assets[System.IO.Path.GetFileName(file)] = File.ReadAllBytes(file);
                }
            }
            else
            {
                Console.Error.WriteLine("server: no Lua directory " + scripts);
            }
            return assets;
        }

        private static byte[] BlankPng()
        {
            using (var bitmap = new Bitmap(4, 4))
            using (var stream = new MemoryStream())
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                }
                bitmap.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private class ClientVersionData
        {
            public string name;
            public string version;
            public string url;
            public string win_url;
            public string forced;
        }

        private class PatchListData
        {
            public string version;
            public PatchData[] patchs;
            public DropData[] drops;
        }

        private class PatchData
        {
            public string res_id;
            public string url;
            public string path;
            public string md5;
        }

        private class DropData
        {
            public string path;
        }
    }
}
