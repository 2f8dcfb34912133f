// Stand-in for the game server (not rebuilt): the /back/Api2/Client endpoints the program calls, answering from what was posted and the events it holds.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using LitJson;

namespace DalreNoServer
{
    public class GameServer
    {
        public const string Api = "/back/Api2/Client/";
        public const string GetRecordMonitorPath = Api + "getRecordMonitor";
        public const string RecordMonitorPath = Api + "recordMonitor";
        public const string SendCameraImgPath = Api + "recBase64dataAndSave";
        public const string GetEventListInfoPath = Api + "getEventListInfo";

        /// <summary>
        /// The events the server offers every learner (none unless the host adds some).
        /// </summary>
        public readonly List<DalreNo.EventInfo> Events = new List<DalreNo.EventInfo>();

        /// <summary>
        /// A round's proctoring record for one user: the good/bad tallies.
        /// </summary>
        private class Monitor
        {
            public int good_pic_total;
            public int bad_pic_total;
            public int good_or_bad;
            public string update_time;
            public string create_time;
        }

        // Keyed by uid and round_id: the records, and the snapshots saved.
        private readonly Dictionary<string, Monitor> monitors = new Dictionary<string, Monitor>();
        private readonly Dictionary<string, List<byte[]>> snapshots = new Dictionary<string, List<byte[]>>();

        public string Answer(string path, HttpListenerRequest request)
        {
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            Dictionary<string, string> form = Form(body);
            string uid, round, token;
            if (path == GetEventListInfoPath)
            {
                if (!form.TryGetValue("uid", out uid) || !form.TryGetValue("token", out token) || uid == "" || token == "")
                {
                    return Result("-1", "uid and token are required");
                }
                lock (Events)
                {
                    JsonData answer = JsonMapper.ToObject(Result("1", ""));
                    answer["data"] = JsonMapper.ToObject(JsonMapper.ToJson(Events));
                    return answer.ToJson();
                }
            }
            if (!form.TryGetValue("uid", out uid) || !form.TryGetValue("round_id", out round) || uid == "" || round == "")
            {
                return Result("-1", "uid and round_id are required");
            }
            lock (monitors)
            {
                Monitor monitor;
                monitors.TryGetValue(uid + "/" + round, out monitor);
                switch (path)
                {
                    case GetRecordMonitorPath:
                        if (monitor == null)
                        {
                            return Result("-2", "no record");
                        }
                        JsonData answer = JsonMapper.ToObject(Result("1", ""));
                        answer["data"] = JsonMapper.ToObject(JsonMapper.ToJson(monitor));
                        return answer.ToJson();
                    case RecordMonitorPath:
                        int good, bad, goodOrBad;
                        if (!Int(form, "good_pic_total", out good) || !Int(form, "bad_pic_total", out bad) || !Int(form, "good_or_bad", out goodOrBad))
                        {
                            return Result("-1", "bad tallies");
                        }
                        monitor = Get(uid, round);
                        monitor.good_pic_total = good;
                        monitor.bad_pic_total = bad;
                        monitor.good_or_bad = goodOrBad;
                        monitor.update_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        monitor.create_time = monitor.create_time ?? monitor.update_time;
                        return Result("1", "");
                    default:
                        byte[] image = Image(form.ContainsKey("imgBase64data") ? form["imgBase64data"] : "");
                        if (image == null)
                        {
                            return Result("-1", "imgBase64data is not a base64 image");
                        }
                        if (!snapshots.ContainsKey(uid + "/" + round))
                        {
                            snapshots[uid + "/" + round] = new List<byte[]>();
                        }
                        snapshots[uid + "/" + round].Add(image);
                        return Result("1", "");
                }
            }
        }

        /// <summary>
        /// For the host: the good and bad tallies last posted for the user's round, or null.
        /// </summary>
        public int[] Tallies(string uid, string round)
        {
            lock (monitors)
            {
                Monitor monitor;
                return monitors.TryGetValue(uid + "/" + round, out monitor) ? new[] { monitor.good_pic_total, monitor.bad_pic_total } : null;
            }
        }

        private Monitor Get(string uid, string round)
        {
            Monitor monitor;
            if (!monitors.TryGetValue(uid + "/" + round, out monitor))
            {
                monitor = new Monitor();
                monitors[uid + "/" + round] = monitor;
            }
            return monitor;
        }

        /// <summary>
        /// Not every client escapes its values, so '+' is kept (base64 has it) and only %xx is decoded.
        /// </summary>
        private static Dictionary<string, string> Form(string body)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in body.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                {
                    form[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1));
                }
            }
            return form;
        }

        private static bool Int(Dictionary<string, string> form, string key, out int value)
        {
            value = 0;
            return form.ContainsKey(key) && int.TryParse(form[key], out value);
        }

        private static byte[] Image(string base64)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(base64);
                using (var stream = new MemoryStream(bytes))
                using (new Bitmap(stream))
                {
                    return bytes;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Result(string status, string errmsg)
        {
            JsonData result = new JsonData();
            result["status"] = status;
            result["errmsg"] = errmsg;
            result["data"] = "";
            return result.ToJson();
        }
    }
}
