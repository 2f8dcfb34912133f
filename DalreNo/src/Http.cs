/*
 * Wraps UnityWebRequest in a lazily created shared instance and offers GET and POST in two styles.
 * The blocking methods send a request and poll it until it finishes, fails or passes the timeout
 * field. The coroutine methods yield on the send and hand the result to a callback. Each request
 * path reports through a string: the body text on success, or error text that in most paths ends
 * with a state number in brackets recording how far the method got. PostAsync starts the coroutine
 * posts on Loom, and the blocking methods each reset the shared timeoutStart before polling.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.Networking;

public class Http
{
    /// <summary>
    /// Backing field for instance; it is set on the first read and reused afterwards.
    /// </summary>
    private static Http _self;

    public static Http instance
    {
        get
        {
            if (_self == null)
            {
                _self = new Http();
            }

            return _self;
        }
    }

    /// <summary>
    /// Milliseconds, used by the blocking Get and Post and by PostAsync with a form; the coroutine
    /// form Post takes its own timeout in seconds.
    /// </summary>
    private int timeout = 15000;
    /// <summary>
    /// Start time of the current blocking request; it is shared by the blocking methods, and each
    /// one overwrites it right after sending.
    /// </summary>
    private DateTime timeoutStart;

    public string Get(string url)
    {
        // state is appended to error text and runs 0, 1, 2, then 100 to 105 inside the loop. An
        // HTTP or network error therefore reports (103), an exception from UnityWebRequest.Get
        // reports (0), and one from the send reports (1).
        int state = 0;
        try
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            state++;
            request.SendWebRequest();
            state++;
            timeoutStart = DateTime.Now;
            state = 100;
            // With timeout at 15000 the loop gives up once more than 15 seconds have passed since
            // the send, and it returns the fixed timeout text instead of a body.
            while (true)
            {
                state = 101;
                TimeSpan ts = DateTime.Now - timeoutStart;
                if (ts.TotalMilliseconds > timeout)
                {
                    return "Http Timeout!";
                }
                state = 102;
                // A finished request returns its body text only when it did not fail; a failed one
                // returns the error text below.
                if (request.isDone && !request.isHttpError && !request.isNetworkError)
                {
                    return request.downloadHandler.text;
                }
                state = 103;
                if (request.isHttpError || request.isNetworkError)
                {
                    return request.error + "(" + state + ")";
                }
                state = 104;
                Thread.Sleep(1);
                state = 105;
            }
        }
        catch (Exception e)
        {
            return e.Message + "(" + state + ")";
        }
    }
    public IEnumerator Post(string url, string body, Action<string> action)
    {
        // state ends at 7 once the send has finished, so any request error reaches the callback as
        // the error text followed by (7).
        int state = 0;
        using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
        {
            state++;
            // The body is encoded with the platform default encoding and labelled as form data;
            // the using block disposes the request after the callback returns.
            UploadHandler uploadHandler = new UploadHandlerRaw(System.Text.Encoding.Default.GetBytes(body));
            state++;
            request.uploadHandler = uploadHandler;
            state++;
            request.uploadHandler.contentType = "application/x-www-form-urlencoded";
            state++; 

            DownloadHandler downloadHandler = new DownloadHandlerBuffer();//创建下载文件内容类
            state++;
            request.downloadHandler = downloadHandler;
            state++;

            yield return request.SendWebRequest();
            state++;
            if (request.isHttpError || request.isNetworkError)
            {
                // A null action is skipped here, but the error is still written to the log.
                action?.Invoke(request.error + "(" + state + ")");
                Debug.Log(request.error);
            }
            else
            {
                action?.Invoke(request.downloadHandler.text);
            }
        }
    } 
    public IEnumerator Post(string url, WWWForm form, Action<string> action,int timeout=5)
    {

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            int state = 0;
            state++;
            // UnityWebRequest.timeout is in seconds, so the default 5 allows five seconds; on any
            // error the callback gets the error text followed by (2).
            www.timeout = timeout;    
            yield return www.SendWebRequest();
            state++;
            if (www.isHttpError || www.isNetworkError)
            {
                // action is invoked without a null check, so callers must pass a non-null
                // callback.
                action.Invoke(www.error + "("+ state+")");
            }
            else
            {
                action.Invoke(www.downloadHandler.text);
            }
        }
    } 
    public IEnumerator Get(string url, Action<string> action)
    {
        using (UnityWebRequest request = UnityWebRequest.Get(url))
        { 
            // Same shape as the form Post coroutine but with no timeout set; errors arrive as
            // error text followed by (2), and action must not be null.
            int state = 0;
            state++;
             yield return request.SendWebRequest();
            state++;
            if (request.isHttpError || request.isNetworkError)
            {
                action.Invoke(request.error + "(" + state + ")");
            }
            else
            {
                action.Invoke(request.downloadHandler.text);
            }

        }
    }
    public string Post(string url, WWWForm form)
    {
        int state = 0;
        try
        {
            // state stops at 2 here, so request errors end in (2), and a caught exception returns
            // only its message with no state.
            UnityWebRequest request = UnityWebRequest.Post(url, form);
            state++;

            request.SendWebRequest();
            state++;
            timeoutStart = DateTime.Now;
            while (true)
            {
                TimeSpan ts = DateTime.Now - timeoutStart;
                if (ts.TotalMilliseconds > timeout)
                {
                    return "Http Timeout!";
                }
                if (request.isDone && !request.isHttpError && !request.isNetworkError)
                {
                    return request.downloadHandler.text;
                }
                if (request.isHttpError || request.isNetworkError)
                {
                    return request.error + "(" + state + ")";
                }
                Thread.Sleep(1);
            }
        }
        catch (Exception e)
        {
            return e.Message;
        }
    }
    public string Post(string url, string body)
    {
        // state is never advanced in this method, so every error or exception text it returns ends
        // in (0).
        int state = 0;
        try
        {
            // The using block disposes the request on every return from the loop, the timeout
            // return included.
            using (UnityWebRequest request = new UnityWebRequest(url, "POST"))
            {
                UploadHandler uploadHandler = new UploadHandlerRaw(System.Text.Encoding.Default.GetBytes(body));
                request.uploadHandler = uploadHandler;
                request.uploadHandler.contentType = "application/x-www-form-urlencoded";

                request.downloadHandler = new DownloadHandlerBuffer();//创建下载文件内容类

                request.SendWebRequest();
                timeoutStart = DateTime.Now;
                // This loop polls without sleeping and ends on success, on an error, or after
                // timeout milliseconds.
                while (true)
                {
                    TimeSpan ts = DateTime.Now - timeoutStart;
                    if (ts.TotalMilliseconds > timeout)
                    {
                        return "Http Timeout!";
                    }
                    if (request.isDone && !request.isHttpError && !request.isNetworkError)
                    {
                        return request.downloadHandler.text;
                    }
                    if (request.isHttpError || request.isNetworkError)
                    {
                        return request.error + "(" + state + ")";
                    }
                }
            }
        }
        catch (Exception e)
        {
            return e.Message + "(" + state + ")";
        }
    }

    /// <summary>
    /// ss[0] is the url and ss[1] the body; fewer than two strings throws.
    /// </summary>
    public void PostAsync(Action<object> Callback,params string[] ss )
    {
        // Unity creates web requests only on its main thread, so the request runs there as a
        // coroutine on Loom; the callback runs there too, so it may touch scene objects.
        Loom.Current.StartCoroutine(Post(ss[0], ss[1], result =>
        {
            Callback?.Invoke(result);
        }));
    }
    public void PostAsync(Action<object> Callback, string url, WWWForm wf)
    {
        // The coroutine Post takes seconds, so the 15000 ms field becomes 15 here through integer
        // division; any field value under 1000 would become 0.
        Loom.Current.StartCoroutine(Post(url, wf, result =>
        {
            Callback?.Invoke(result);
        }, timeout / 1000));
    }

    public bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors)
    {
        // Accepts a server certificate only when the TLS check reported no policy errors; the
        // parameters match the RemoteCertificateValidationCallback delegate.
        return errors == SslPolicyErrors.None;
    }
}
