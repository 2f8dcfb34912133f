/*
 * Sends HTTP requests through UnityWebRequest from one shared component. The callback form of Get,
 * GetImage and Post start coroutines that wait for the response and call the caller's callback on
 * a later frame. The byte-returning Get and GetContentLength instead poll their request in a loop
 * and return its result directly. The form overload of Post builds a key=value body and hands it
 * to the string overload, so both POST overloads end in DoPost.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System;
namespace DalreNo
{
    /// <summary>
    /// HTTP请求
    /// </summary>
    public class HttpRequest : SingletonMono<HttpRequest>
    {
        /// <summary>
        /// 表示 GET HTTP 请求的 UnityWebRequest
        /// </summary>
        private UnityWebRequest requestDownload;

        /// <summary>
        /// 是否正在下载
        /// </summary>
        private bool isDownloading = false;

        /// <summary>
        /// 下载进度回调
        /// </summary>
        private UnityAction<float> OnProgressUpdate;


        // GET 方式获取网页源代码
        public void Get(string url, UnityAction<string> finish)
        {
            StartCoroutine(DoGet(url, finish));
        }
        IEnumerator DoGet(string url, UnityAction<string> finish)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                yield return request.SendWebRequest();
                // finish gets a string either way: the error text on failure, or the body text on
                // success.
                if (request.isHttpError || request.isNetworkError)
                {
                    finish(request.error);
                }
                else
                {
                    finish(request.downloadHandler.text);
                }
            }
        }

        /// <summary>
        /// 同步获取
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeoutSeconds"></param>
        /// <returns></returns>
        public byte[] Get(string url,int timeoutSeconds=5)
        {
            using (var request = UnityWebRequest.Get(url))
            {
                // The request aborts after this many seconds.
                request.timeout = timeoutSeconds;
                request.SendWebRequest();
                // Polls without yielding, so the caller waits on this thread until the request
                // ends. The error check comes before isDone because a failed request is also done,
                // and in that case null must be returned instead of data.
                while (true)
                {
                    if (request.isHttpError || request.isNetworkError)
                    {
                        return null;
                    }
                    if (request.isDone)
                    {
                        return request.downloadHandler.data;
                    }
                }
            }
        }

        // 获取图片
        public void GetImage(string url, UnityAction<Texture2D> finish)
        {
            StartCoroutine(DoGetImage(url, finish));
        }
        IEnumerator DoGetImage(string url, UnityAction<Texture2D> finish)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(url))
            {
                // Passing true asks for a readable texture, so its pixels can be read on the CPU
                // side.
                DownloadHandlerTexture texDl = new DownloadHandlerTexture(true);
                request.downloadHandler = texDl;
                yield return request.SendWebRequest();
                // Any exception thrown inside finish is caught and dropped, so the using block
                // still disposes the request.
                try
                {
                    if (request.isHttpError || request.isNetworkError)
                    {
                        finish(null);
                    }
                    else
                    {
                        finish(texDl.texture);
                    }
                }
                catch
                {

                }
                texDl = null;
            }
        }

        #region POST方式
        // POST方式
        public void Post(string url, string body, UnityAction<string> finish, int timeout = -1)
        {
            // A timeout of -1, the default, leaves the request's own timeout in place; DoPost
            // applies only positive values.
            StartCoroutine(DoPost(url, body, finish, timeout));
        }
        public void Post(string url, Dictionary<string, string> form, UnityAction<string> finish)
        {
            // Pairs are joined as key=value with & between them, so {a:1, b:2} gives "a=1&b=2".
            // index counts the pairs so that no & follows the last one, and an empty form sends an
            // empty body. Keys and values are written as they are.
            string body = "";
            var index = 0;
            foreach (var key in form.Keys)
            {
                index++;
                body += key + "=" + form[key];
                if (index < form.Count)
                {
                    body += "&";
                }
            }
            Post(url, body, finish,-1);
        }
        IEnumerator DoPost(string url, string body, UnityAction<string> finish,int timeout)
        {
            using (var request = new UnityWebRequest(url, "POST"))
            {
                // The body is turned into bytes with Encoding.Default and sent with a form content
                // type.
                UploadHandler uploader = new UploadHandlerRaw(System.Text.Encoding.Default.GetBytes(body));
                request.uploadHandler = uploader;
                request.uploadHandler.contentType = "application/x-www-form-urlencoded";
                // Only positive values are applied, so 0 or -1 keeps UnityWebRequest's default.
                if (timeout > 0)
                {
                    request.timeout = timeout;
                }
                // A buffer handler is needed to read downloadHandler.text below, since a request
                // built with this constructor has no download handler of its own.
                DownloadHandler handle = new DownloadHandlerBuffer();
                request.downloadHandler = handle;
                yield return request.SendWebRequest();
                if (request.isHttpError || request.isNetworkError)
                {
                    finish(request.error);
                }
                else
                {
                    finish(request.downloadHandler.text);
                }
            }
        }
        #endregion


        /// <summary>
        /// 获取请求内容的长度
        /// </summary>
        /// <param name="url"></param>
        /// <param name="timeoutSeconds"></param>
        /// <returns></returns>
        public long GetContentLength(string url, int timeoutSeconds = 5)
        {
            // HEAD fetches headers only, so the length is known without downloading the body.
            using (var request = UnityWebRequest.Head(url))
            {
                request.timeout = timeoutSeconds;
                request.SendWebRequest();
                while (true)
                {
                    // This uses the same polling as the byte-array Get. A failed request returns
                    // 0, the same value a missing header gives.
                    if (request.isHttpError || request.isNetworkError)
                    {
                        return 0;
                    }
                    if (request.isDone)
                    {
                        // A missing Content-Length, or one that is not a number, gives 0.
                        long length;
                        long.TryParse(request.GetResponseHeader("Content-Length"), out length);
                        return length;
                    }
                }
            }
        }




    }

}
