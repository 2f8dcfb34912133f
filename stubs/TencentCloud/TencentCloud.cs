// Stand-in for the TencentCloud SDK's face-compare client (an outside cloud service, not rebuilt):
// the members Public.CompareFaceSDK calls. The client posts both images as JSON to the face-compare
// address and hands back the service's answer; DALRENO_SERVER, when set, points it at stubs/Server.
using System;
using System.Net;
using System.Text;
using LitJson;
using TencentCloud.Common;
using TencentCloud.Common.Profile;
using TencentCloud.Iai.V20200303.Models;

namespace TencentCloud.Common
{
    public class Credential
    {
        public string SecretId { get; set; }
        public string SecretKey { get; set; }
    }
}

namespace TencentCloud.Common.Profile
{
    public class HttpProfile
    {
        public string Endpoint { get; set; }
    }

    public class ClientProfile
    {
        public HttpProfile HttpProfile { get; set; }
    }
}

namespace TencentCloud.Iai.V20200303.Models
{
    public class CompareFaceRequest
    {
        public string ImageA { get; set; }
        public string ImageB { get; set; }
    }

    public class CompareFaceResponse
    {
        public float Score { get; set; }
        public string FaceModelVersion { get; set; }
        public string RequestId { get; set; }

        public string ToJsonString()
        {
            return JsonMapper.ToJson(this);
        }
    }
}

namespace TencentCloud.Iai.V20200303
{
    public class IaiClient
    {
        private readonly Credential credential;
        private readonly string region;
        private readonly ClientProfile profile;

        public IaiClient(Credential credential, string region, ClientProfile profile)
        {
            this.credential = credential;
            this.region = region;
            this.profile = profile;
        }

        public CompareFaceResponse CompareFaceSync(CompareFaceRequest request)
        {
            string server = Environment.GetEnvironmentVariable("DALRENO_SERVER");
            string url = string.IsNullOrEmpty(server) ? "https://" + profile.HttpProfile.Endpoint + "/" : server.TrimEnd('/') + "/iai/CompareFace";
            JsonData body = new JsonData();
            body["ImageA"] = request.ImageA;
            body["ImageB"] = request.ImageB;
            using (WebClient client = new WebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                client.Headers["X-TC-Action"] = "CompareFace";
                client.Headers["X-TC-Region"] = region;
                // Only SecretId is sent and SecretKey is never used, so the request carries no
                // signature, unlike the SDK, which signs every call with the key.
                client.Headers["X-TC-SecretId"] = credential.SecretId;
                string answer = client.UploadString(url, body.ToJson());
                JsonData response = JsonMapper.ToObject(answer)["Response"];
                if (response.Keys.Contains("Error"))
                {
                    throw new Exception((string)response["Error"]["Message"]);
                }
                return new CompareFaceResponse
                {
                    Score = float.Parse(response["Score"].ToString(), System.Globalization.CultureInfo.InvariantCulture),
                    FaceModelVersion = (string)response["FaceModelVersion"],
                    RequestId = (string)response["RequestId"],
                };
            }
        }
    }
}
