/*
 * Keeps client-wide state and helpers in one lazily created shared object: the logged-in user, the
 * current event, face and score settings, and endpoint URLs built by appending fixed paths to a
 * server base. The base goes through Setting on every read, so each endpoint property follows the
 * DALRENO_SERVER environment variable whenever it is set. Helpers compare and hex-print byte
 * arrays, convert between UI textures and base64 JPEG text, and send two base64 images to Tencent
 * Cloud face comparison, returning its score or 0 on failure. The plain classes at the end carry
 * user, event, game, round, map and config values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;
using IronPython.Hosting;
using Microsoft.Scripting.Hosting;
using TencentCloud.Iai.V20200303;
using TencentCloud.Iai.V20200303.Models;
using TencentCloud.Common;
using TencentCloud.Common.Profile;

namespace DalreNo
{
    public class Public
    {
        /// <summary>
        /// Backing field for instance, filled on the first read of instance and reused after that.
        /// </summary>
        private static Public _self;

        /// <summary>
        /// The first read creates the object and every later read returns that same object, so
        /// state set through one caller is seen by all others.
        /// </summary>
        public static Public instance
        {
            get
            {
                if (_self == null)
                {
                    _self = new Public();
                }

                return _self;
            }
        }

        /// <summary>
        /// Null until some caller assigns it, since nothing in this class sets userInfo or
        /// eventInfo.
        /// </summary>
        public UserInfo userInfo;
        public EventInfo eventInfo;

        /// <summary>
        /// Read on each access from the version set in the Unity player settings.
        /// </summary>
        public string version
        {
            get
            {
                return UnityEngine.Application.version;
            }
        }

        /// <summary>
        /// Defaults to 60. CompareFaceSDK returns the raw score and does not compare it with this
        /// field.
        /// </summary>
        public int compareFaceScore = 60;
        //分数乘法
        public float scoreMultiple = 20;

        public int camIndex;
        /// <summary>
        /// Null until assigned, so callers must create the list before adding to it.
        /// </summary>
        public List<string> previousScene;

        public string server
        {
            get
            {
                #region 外网服务器-重启需要
                // Because server is recomputed on each read, a change to DALRENO_SERVER affects
                // every URL property read after that change.
                return Setting("https://sim-server.example");
                #endregion
            }
        }
        /// <summary>
        /// The DALRENO_SERVER setting, when set, takes the place of the given server address, so the
        /// program talks to a server on this machine.
        /// </summary>
        public static string Setting(string address)
        {
            // GetEnvironmentVariable returns null when the variable is unset.
            string local = Environment.GetEnvironmentVariable("DALRENO_SERVER");
            // An unset variable and an empty one both fall back to address, so an empty value
            // cannot blank the server.
            return string.IsNullOrEmpty(local) ? address : local;
        }

        /// <summary>
        /// Unlike the endpoints, this address is not routed through Setting, so DALRENO_SERVER does
        /// not change it.
        /// </summary>
        public string oss
        {
            get
            {
                return "https://oss-files.example";
            }
        }
        public string getConfig
        {
            get
            {
                // No slash is inserted: with base S the result is S followed by
                // /update/config.json.txt, so a base that ends in a slash gives a double slash.
                return server + "/update/config.json.txt";
            }
        }

        /// <summary>
        /// Each endpoint property below joins the current server base with a fixed
        /// /back/Api2/Client path in the same way.
        /// </summary>
        public string loginRequest2
        {
            get
            {
                return server + "/back/Api2/Client/loginDalreno2";
            }
        }

        public string getEventListInfo
        {
            get
            {
                return server + "/back/Api2/Client/getEventListInfo";
            }
        }

        public string getEventListInfo2
        {
            get
            {
                return server + "/back/Api2/Client/getEventListInfo2";
            }
        }
        public string getGameInfo
        {
            get
            {
                return server + "/back/Api2/Client/getGameInfoForApp";
            }
        }

        public string startCheck
        {
            get
            {
                return server + "/back/Api2/Client/startCheck";
            }
        }

        public string startTheGame
        {
            get
            {
                return server + "/back/Api2/Client/startTheGame";
            }
        }

        /// <summary>
        /// The name differs from the endpoint path it points to, getDalrenoGames.
        /// </summary>
        public string getEventListInfo1
        {
            get
            {
                return server + "/back/Api2/Client/getDalrenoGames";
            }
        }

        public string getMapInfo
        {
            get
            {
                return server + "/back/Api2/Client/getDalrenoMap";
            }
        }

        public string getApplyInfo
        {
            get
            {
                return server + "/back/Api2/Client/getApplyInfo";
            }
        }

        public string sendCameraImg
        {
            get
            {
                return server + "/back/Api2/Client/recBase64dataAndSave";
            }
        }

        public string checkEventStart
        {
            get
            {
                return server + "/back/Api2/Client/checkGameStartAndReturnMapPwd";
            }
        }

        public string checkRemainSubmitTimes
        {
            get
            {
                return server + "/back/Api2/Client/checkRemainSubmitTimes";
            }
        }

        public string submitScore
        {
            get
            {
                return server + "/back/Api2/Client/submitDalrenoScore";
            }
        }

        public string recordMonitor
        {
            get
            {
                return server + "/back/Api2/Client/recordMonitor";
            }
        }

        public string getRecordMonitor
        {
            get
            {
                return server + "/back/Api2/Client/getRecordMonitor";
            }
        }

        public string submitScoreDetail
        {
            get
            {
                return server + "/back/Api2/Client/submitScoreDetail";
            }
        }

        public string checkUserLoginToken
        {
            get
            {
                return server + "/back/Api2/Client/checkUserLoginToken";
            }
        }

        public string getUserScore
        {
            get
            {
                return server + "/back/Api2/Client/getUserScore";
            }
        }

        public string downloadSoftware
        {
            get
            {
                // This path sits directly under the server root, not under /back/Api2/Client.
                return server + "/downloadSoftware";
            }
        }


        /// <summary>
        /// Returns false if either array is null, even when both are. Two empty arrays return true.
        /// A length mismatch returns before the element-by-element loop starts.
        /// </summary>
        public bool CompareArray(byte[] a, byte[] b)
        {
            if (a == null || b == null)
            {
                return false;
            }

            if (a.Length != b.Length)
            {
                return false;
            }


            for (int i = 0; i < a.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return false;
                }
            }

            return true;

        }


        /// <summary>
        /// Each byte becomes two uppercase hex digits plus a space, so {10, 255} logs "0A FF ". A
        /// null or empty array logs an empty line.
        /// </summary>
        public void PrintByteArray(byte[] bytes)
        {
            string str = "";
            if (bytes != null)
            {
                foreach (var b in bytes)
                {
                    str = str + b.ToString("X2") + " ";
                }
            }
            UnityEngine.Debug.Log(str);
        }

        /// <summary>
        /// Copies the widget's mainTexture into a temporary render target at the widget's width and
        /// height, which scales it to that size. It reads the pixels back into a CPU texture, then
        /// returns that texture as JPEG bytes in base64.
        /// </summary>
        public string TextureToBase64String(UITexture t)
        {
            Texture2D tex = new Texture2D(t.width, t.height, TextureFormat.ARGB32, false);

            RenderTexture previous = RenderTexture.active;
            RenderTexture tmp = RenderTexture.GetTemporary(t.width, t.height, 32);
            Graphics.Blit(t.mainTexture, tmp);
            // ReadPixels reads from the active render texture, so the temporary target must be
            // made active before that call.
            RenderTexture.active = tmp;
            tex.ReadPixels(new UnityEngine.Rect(0, 0, tmp.width, tmp.height), 0, 0);
            tex.Apply();

            // The previous active target is restored and the temporary one released, so later
            // rendering is not redirected and the pooled texture is returned.
            RenderTexture.active = previous;
            RenderTexture.ReleaseTemporary(tmp);
            return System.Convert.ToBase64String(tex.EncodeToJPG());
        }

        /// <summary>
        /// The 300x400 size is only a start value, because LoadImage resizes the texture to the
        /// decoded image. Null or malformed base64 makes FromBase64String throw, and the catch then
        /// returns null.
        /// </summary>
        public Texture2D Base64StringToTexture2D(string imgbase64)
        {
            try
            {
                byte[] imgbytes = Convert.FromBase64String(imgbase64);
                Texture2D tex = new Texture2D(300, 400);
                tex.LoadImage(imgbytes);
                return tex;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Target type for JsonUtility, which fills only public fields whose names match JSON keys
        /// exactly. A key missing from the response leaves its field at the default, so Score stays
        /// 0.
        /// </summary>
        [System.Serializable]
        private class CompareFeceResult
        {
            /// <summary>
            /// 比对分值
            /// </summary>
            public float Score;
            /// <summary>
            /// 所使用的人脸模型版本信息
            /// </summary>
            public string FaceModelVersion;

            /// <summary>
            /// 唯一请求 ID，由服务端生成，每次请求都会返回（若请求因其他原因未能抵达服务端，则该次请求不会获得 RequestId）。定位问题时需要提供该次请求的 RequestId。
            /// </summary>
            public string RequestId;
        }



        /// <summary>
        /// Builds a new client on each call and sends a blocking request, so the caller waits for
        /// the network round trip. Any exception is logged and 0 is returned, so a failure looks
        /// the same as a zero score.
        /// </summary>
        public float CompareFaceSDK(string imageAbase64, string imageBbase64)
        {
            try
            {

                Credential cred = new Credential
                {
                    SecretId = "YOUR_SECRET_ID",
                    SecretKey = "YOUR_SECRET_KEY"
                };

                // 实例化一个client选项，可选的，没有特殊需求可以跳过
                ClientProfile clientProfile = new ClientProfile();
                HttpProfile httpProfile = new HttpProfile();
                httpProfile.Endpoint = ("iai.tencentcloudapi.com");
                clientProfile.HttpProfile = httpProfile;

                // 实例化要请求产品的client对象,clientProfile是可选的
                IaiClient client = new IaiClient(cred, "ap-guangzhou", clientProfile);

                // 实例化一个请求对象,每个接口都会对应一个request对象
                CompareFaceRequest req = new CompareFaceRequest();

                req.ImageA = imageAbase64;
                req.ImageB = imageBbase64;

                CompareFaceResponse resp = client.CompareFaceSync(req);

                // The response is turned into JSON and parsed back into the private class, and
                // only Score is read from it.
                CompareFeceResult result = JsonUtility.FromJson<CompareFeceResult>(resp.ToJsonString());

                return result.Score;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }
            return 0;
        }

    }

    /// <summary>
    /// Holds data only. type defaults to Personal because an enum field starts at its zero value.
    /// </summary>
    public class UserInfo
    {
        public string id;
        public string jmd_id;
        public string phone;
        public string sex;
        public string token;
        public string user_vip;
        public UserType type;
        /// <summary>
        /// Explicit values keep the numeric mapping fixed, 0 for Personal and 1 for Host, if
        /// members are reordered.
        /// </summary>
        public enum UserType
        {
            Personal = 0,
            Host = 1,
        }
        public string auth_msg;
        public string face_img_url;
        public string face_img_base64;
        public string real_name;

    }

    /// <summary>
    /// gameInfo and roundInfo start null and are set separately from the scalar fields.
    /// </summary>
    public class EventInfo
    {
        public string status;
        public string event_id;
        public string event_title;//活动标题
        public string event_start_time;
        public int event_status;//活动状态
        public int event_test;//限制提交

        public GameInfo gameInfo;
        public RoundInfo roundInfo;
    }

    
    public class GameInfo
    {
        public string group_id;
        public string game_name;
        public string game_cover_url;
        public string game_detail_url;
        public string game_applied;
        public string game_need_face_auth;
    }

    public class RoundInfo
    {
        public string round_id;
        public int round_type;
        public string map_id;
        public string map_url;
        public string map_md5;
        public string map_password;
        public string file_encrypt;
    }

    /// <summary>
    /// Serializable lets Unity's serializers, such as JsonUtility, fill its public fields by name.
    /// </summary>
    [System.Serializable]
    public class MapInfo
    {
        public string id;
        public string map_type;
        public string url;
        public string md5;
        public string map_password;
    }

    /// <summary>
    /// Serializable so JsonUtility can fill it. Its fields match Public's compareFaceScore and
    /// scoreMultiple in type but not in letter case, and nothing here copies values between them.
    /// </summary>
    [System.Serializable]
    public class ConfigData
    {
        public int CompareFaceScore;
        public float ScoreMultiple;
    }

    /// <summary>
    /// Holds only a numeric status, so a response parsed into it keeps only that field.
    /// </summary>
    [System.Serializable]
    public class DefaultData
    {
        public int status;
    }
}
