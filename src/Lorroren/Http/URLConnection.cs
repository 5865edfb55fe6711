/*
 * Runs one HTTP request per throwaway GameObject. StartConnection only stores the settings on a
 * new component; Unity then calls Start, which merges headers (form headers, session cookie,
 * User-Agent), builds a WWW from the method and payload, and starts the connect coroutine. The
 * coroutine polls each frame, reports progress, gives up after TIME_OUT seconds with no progress,
 * calls onError or onFinish, then disposes the WWW and destroys the object. OnDestroy covers a
 * destroy that happens mid-request. The static sessionId is shared by every connection.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Lorroren.Http.Util.EncodingUtility;
using System.Net;

namespace Lorroren.Http
{
    public class URLConnection : MonoBehaviour
    {
        /// <summary>
        /// Values are 1 and 2, but Start only tests for equality with GET; any other value sends a
        /// POST.
        /// </summary>
        public enum HttpRequestMethodType
        {
            POST = (1 << 0),
            GET = (1 << 1),
        }

        /// <summary>
        /// Seconds without progress, not total request time, because connect resets its clock
        /// whenever progress rises.
        /// </summary>
        public const float TIME_OUT = 15f;
        /// <summary>
        /// Shared by all connections; when it is non-empty, Start sends it as a PHPSESSID cookie.
        /// </summary>
        public static string sessionId = null;

        private Transform parent;
        private string url;
        private float timeout;
        private Dictionary<string, string> headers;
        private WWWForm form;
        private byte[] postData;
        private Action<float> onProgress;
        private Action<WWW> onFinish;
        private Action<Exception> onError;
        private HttpRequestMethodType httpMethodType = HttpRequestMethodType.POST;
        private WWW www;

        private static CookieContainer cookie = new CookieContainer();

        public static void
            StartConnection(string url = "", Action<float> onProgress = null, Action<WWW> onFinish = null, Action<Exception> onError = null,
                            Dictionary<string, string> headers = null, WWWForm form = null, byte[] postData = null, Transform parent = null, HttpRequestMethodType methodType = HttpRequestMethodType.POST)
        {
            // Nothing is sent here: the request begins when Unity calls Start on this component,
            // after this method has returned.
            var connect = new GameObject("URLConnection").AddComponent<URLConnection>();
            // A null parent leaves the object at the scene root; if it has a parent, destroying
            // that parent also destroys it and triggers the abort path in OnDestroy.
            connect.transform.parent = parent;
            connect.url = url;
            connect.headers = headers;
            connect.form = form;
            connect.postData = postData;
            connect.onProgress = onProgress;
            connect.onFinish = onFinish;
            connect.onError = onError;
            connect.httpMethodType = methodType;
            Debug.Log("start connection:" + url);
        }

        #region private

        void Start()
        {
            // Without caller headers, a form posted without raw data gets its own headers copied;
            // every other case gets an empty dictionary, so the writes below never hit null.
            if (headers == null)
            {
                if (form != null && postData == null)
                {
                    headers = form.headers.Cast<DictionaryEntry>().ToDictionary(t => t.Key.ToString(), t => t.Value.ToString());
                }
                else
                {
                    headers = new Dictionary<string, string>();
                }
            }
            else if (form != null && postData == null)
            {
                // The caller's headers go with the form's own: its Content-Type names the multipart
                // boundary the body is split by.
                foreach (DictionaryEntry entry in form.headers)
                {
                    headers[entry.Key.ToString()] = entry.Value.ToString();
                }
            }

            if (!string.IsNullOrEmpty(sessionId))
            {
                Debug.Log("URLConnection Start SessionID set");
                // This replaces any Cookie header the caller supplied.
                headers["Cookie"] = "PHPSESSID=" + sessionId + ";";
            }

            // Always overwritten, so a caller's User-Agent is never sent.
            headers["User-Agent"] = getUserAgent();

            Debug.Log("start www url:" + url);

            // GET builds the WWW from the url alone, so headers, form and postData are not sent;
            // any query has to be in the url.
            if (httpMethodType == HttpRequestMethodType.GET)
            {
                www = new WWW(url);
            }
            else
            {
                // Raw postData takes precedence over the form.
                if (postData != null)
                {
                    if (headers == null)
                    {
                        www = new WWW(url, postData);
                    }
                    else
                    {
                        www = new WWW(url, postData, headers);
                    }
                }
                else
                {
                    if (form == null && headers == null)
                    {
                        // With no form and no data, a one-byte body still keeps the request a
                        // POST.
                        www = new WWW(url, new byte[1]);
                    }
                    else if (headers == null)
                    {
                        www = new WWW(url, form);
                    }
                    else if (form == null)
                    {
                        // Same one-byte body, sent with the merged headers.
                        www = new WWW(url, new byte[1], headers);
                    }
                    else
                    {
                        // The form body goes with the merged headers, which carry the form's
                        // Content-Type.
                        www = new WWW(url, form.data, headers);
                    }
                }
            }
            Debug.Log(url);
            StartCoroutine(connect(www));
        }

        /// <summary>
        /// Polls the request once per frame until it finishes or stalls. Example: if progress stays
        /// at 0.4 from t=10 s, the loop breaks with timeout at t=25 s; any rise in progress moves
        /// the start time forward.
        /// </summary>
        IEnumerator connect(WWW www)
        {
            bool timeout = false;
            float startTime = Time.time;
            var progress = 0f;
            while (!www.isDone)
            {
                // progressが進んでいたらタイムアウトカウントをクリア
                if (www.progress > progress)
                {
                    startTime = Time.time;
                    progress = www.progress;
                }

                if (Time.time - startTime >= TIME_OUT)
                {
                    timeout = true;
                    break;
                }

                // Receives the highest progress seen so far, once per frame.
                if (onProgress != null) onProgress(progress);
                yield return null;
            }

            // A WWW error is checked first; a stall is reported as a locally built 408 message,
            // not as a server status.
            if(www.error != null) 
            {
                if (onError != null) { Debug.LogWarning(www.error); onError(new LorrorenHttpException(www.error)); }
            } 
            else if (timeout) 
            {
                if (onError != null) { Debug.LogWarning("408 Request Timeout"); onError(new LorrorenHttpException("408 Request Timeout")); }
            } 
            else 
            {
                if (onFinish != null) onFinish(www);
            }

            // The WWW is disposed right after onFinish returns, so the callback must read its
            // contents synchronously.
            www.Dispose();
            // Clearing the field before Destroy keeps OnDestroy from disposing it again or
            // reporting an abort.
            this.www = null;
            GameObject.Destroy(gameObject);
        }

        void OnDestroy()
        {
            // Destroyed mid-request (a scene load, a destroyed parent): the coroutine has stopped, so
            // the WWW is released here and the caller hears of it through onError.
            if (www != null)
            {
                www.Dispose();
                www = null;
                if (onError != null) onError(new LorrorenHttpException("Request Aborted"));
            }
            // Dropping the callbacks and payload lets the captured objects be collected even if
            // this component is still referenced.
            onProgress = null;
            onFinish = null;
            onError = null;
            url = null;
            headers = null;
            form = null;
            postData = null;
        }

        #region getUserAgent
        /// <summary>
        /// appVersion and buildVersion are empty, so the result reads "UnityRequest", three spaces,
        /// then "(device os)".
        /// </summary>
        private string getUserAgent()
        {
            var appName = "UnityRequest";
            var appVersion = string.Empty;
            var buildVersion = string.Empty;
            var os = SystemInfo.operatingSystem;
            var device = SystemInfo.deviceModel;

            return appName + " " + appVersion + " " + buildVersion + " (" + device + " " + os + ")";
        }
        #endregion
        #endregion

    }
}
