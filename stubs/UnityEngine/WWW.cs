// Stand-in for the Unity engine's WWW and WWWForm: a real HTTP request on a worker thread
// (GET, or POST when there is a body), through the proxy named by http_proxy if set.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
	public class WWWForm
	{
		/// <summary>
		/// The boundary here is one fixed string for every form, where Unity's WWWForm makes up a
		/// random boundary for each form.
		/// </summary>
		const string Boundary = "wwwformboundary";
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>> ();
		readonly List<KeyValuePair<string, byte[]>> files = new List<KeyValuePair<string, byte[]>> ();
		public void AddField (string name, string value) { fields.Add (new KeyValuePair<string, string> (name, value)); }
		public void AddField (string name, int value) { AddField (name, value.ToString ()); }
		// Binary data makes the form multipart/form-data, its parts split by the boundary its Content-Type names.
		public void AddBinaryData (string fieldName, byte[] contents, string fileName) { files.Add (new KeyValuePair<string, byte[]> ("name=\"" + fieldName + "\"; filename=\"" + fileName + "\"", contents)); }
		public System.Collections.Hashtable headers { get { return new System.Collections.Hashtable { { "Content-Type", files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + Boundary + "\"" } }; } }
		public byte[] data {
			get {
				if (files.Count > 0) {
					var body = new MemoryStream ();
					foreach (var f in fields) Part (body, "name=\"" + f.Key + "\"", Encoding.UTF8.GetBytes (f.Value));
					foreach (var f in files) Part (body, f.Key, f.Value);
					var end = Encoding.UTF8.GetBytes ("--" + Boundary + "--\r\n");
					body.Write (end, 0, end.Length);
					return body.ToArray ();
				}
				var parts = new List<string> ();
				foreach (var f in fields) parts.Add (Uri.EscapeDataString (f.Key) + "=" + Uri.EscapeDataString (f.Value));
				return Encoding.UTF8.GetBytes (string.Join ("&", parts.ToArray ()));
			}
		}
		static void Part (MemoryStream body, string disposition, byte[] contents)
		{
			var head = Encoding.UTF8.GetBytes ("--" + Boundary + "\r\nContent-Disposition: form-data; " + disposition + "\r\n\r\n");
			body.Write (head, 0, head.Length);
			body.Write (contents, 0, contents.Length);
			body.Write (new byte[] { 13, 10 }, 0, 2);
		}
	}

	public class WWW : IDisposable
	{
		volatile bool done;
		volatile float received;
		byte[] body;
		string err;
		HttpWebRequest request;
		public string url { get; private set; }

		public WWW (string url) : this (url, (byte[])null, null) { }
		public WWW (string url, byte[] postData) : this (url, postData, null) { }
		public WWW (string url, WWWForm form) : this (url, form.data, new Dictionary<string, string> { { "Content-Type", (string)form.headers ["Content-Type"] } }) { }
		public WWW (string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Interlocked.Increment (ref Engine.inflight);
			var worker = new Thread (() => Fetch (postData, headers)) { IsBackground = true };
			worker.Start ();
		}

		void Fetch (byte[] postData, Dictionary<string, string> headers)
		{
			try {
				request = (HttpWebRequest)WebRequest.Create (url);
				request.Method = postData == null ? "GET" : "POST";
				request.Timeout = 60000;
				if (headers != null)
					foreach (var h in headers) {
						if (h.Key == "Content-Type") request.ContentType = h.Value;
						else if (h.Key == "User-Agent") request.UserAgent = h.Value;
						else request.Headers [h.Key] = h.Value;
					}
				if (postData != null) {
					if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
					using (var s = request.GetRequestStream ()) s.Write (postData, 0, postData.Length);
				}
				using (var r = (HttpWebResponse)request.GetResponse ()) Read (r);
			} catch (WebException e) {
				var r = e.Response as HttpWebResponse;
				if (r != null) {
					err = (int)r.StatusCode + " " + r.StatusDescription;
					Read (r);
				} else err = e.Message;
			} catch (Exception e) {
				err = e.Message;
			} finally {
				if (!done) { done = true; Interlocked.Decrement (ref Engine.inflight); }
			}
		}

		void Read (HttpWebResponse r)
		{
			var ms = new MemoryStream ();
			using (var s = r.GetResponseStream ()) {
				var buf = new byte[8192];
				int n;
				long total = r.ContentLength;
				while ((n = s.Read (buf, 0, buf.Length)) > 0) {
					ms.Write (buf, 0, n);
					received = total > 0 ? (float)ms.Length / total : 0.5f;
				}
			}
			body = ms.ToArray ();
		}

		public bool isDone { get { return done; } }
		public float progress { get { return done ? 1f : received; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }
		public string text { get { return Encoding.UTF8.GetString (bytes); } }
		public Texture2D texture { get { var t = new Texture2D (1, 1); t.LoadImage (bytes); return t; } }
		public void Dispose ()
		{
			if (!done && request != null) try { request.Abort (); } catch (Exception) { }
		}
	}
}
