// Stand-in for the cloud face-compare service (not rebuilt): scores how alike two base64 images are, in the service's answer form.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using LitJson;

namespace DalreNoServer
{
    public static class FaceCompare
    {
        public const string Path = "/iai/CompareFace";
        private const int Side = 16;

        /// <summary>
        /// {"ImageA","ImageB"} in, {"Response":{"Score","FaceModelVersion","RequestId"}} out, or
        /// {"Response":{"Error":{"Code","Message"},"RequestId"}} when a request or an image cannot be read.
        /// </summary>
        public static string Answer(string body)
        {
            JsonData response = new JsonData();
            response["RequestId"] = Guid.NewGuid().ToString();
            try
            {
                JsonData request = JsonMapper.ToObject(body);
                double[] a = Grey((string)request["ImageA"]);
                double[] b = Grey((string)request["ImageB"]);
                response["Score"] = Math.Round(Score(a, b), 2);
                response["FaceModelVersion"] = "3.0";
            }
            catch (Exception e)
            {
                JsonData error = new JsonData();
                error["Code"] = "InvalidParameterValue.ImageDecodeFailed";
                error["Message"] = "image decode failed: " + e.Message;
                response["Error"] = error;
            }
            JsonData answer = new JsonData();
            answer["Response"] = response;
            return answer.ToJson();
        }

        /// <summary>
        /// The image scaled down to Side x Side grey levels (0-255).
        /// </summary>
        private static double[] Grey(string base64)
        {
            using (var stream = new MemoryStream(Convert.FromBase64String(base64)))
            using (var image = new Bitmap(stream))
            using (var small = new Bitmap(Side, Side))
            {
                using (Graphics g = Graphics.FromImage(small))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                    g.DrawImage(image, 0, 0, Side, Side);
                }
                double[] grey = new double[Side * Side];
                for (int i = 0; i < grey.Length; i++)
                {
                    Color c = small.GetPixel(i % Side, i / Side);
                    grey[i] = 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;
                }
                return grey;
            }
        }

        /// <summary>
        /// 100 for the same picture: the correlation of the two (0 when unrelated or opposite; two
        /// flat pictures correlate fully) times how close their grey levels are.
        /// </summary>
        private static double Score(double[] a, double[] b)
        {
            double meanA = 0, meanB = 0, diff = 0;
            for (int i = 0; i < a.Length; i++)
            {
                meanA += a[i] / a.Length;
                meanB += b[i] / b.Length;
                diff += Math.Abs(a[i] - b[i]) / a.Length;
            }
            double cov = 0, varA = 0, varB = 0;
            for (int i = 0; i < a.Length; i++)
            {
                cov += (a[i] - meanA) * (b[i] - meanB);
                varA += (a[i] - meanA) * (a[i] - meanA);
                varB += (b[i] - meanB) * (b[i] - meanB);
            }
            double flat = 1e-6 * a.Length;
            double correlation = varA < flat && varB < flat ? 1 : varA < flat || varB < flat ? 0 : cov / Math.Sqrt(varA * varB);
            return 100 * Math.Max(0, correlation) * (1 - diff / 255);
        }
    }
}
