/*
 * Tests the library's resource download, HTTP connection, API client, crypto, Base64, MessagePack,
 * build settings, example scene and singleton code against the headless engine. Most tests start
 * with Fresh, which resets the engine, clears the captured logs and gives the player a new
 * temporary persistentDataPath, so saved files and singletons from one test never reach the next.
 * Network tests either serve files from a temporary directory through StubWebServer, recording
 * each requested path, or open a raw TcpListener that records whole requests. The library only
 * makes progress while Play.Until steps engine frames, so each test waits through it. Resource
 * tests build a ResourceTask with NewTask and hand it to the ResourceManager singleton.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Lorroren.BuildUtilities;
using Lorroren.Common;
using Lorroren.FileManager;
using Lorroren.Http;
using Lorroren.Http.Util.EncodingUtility;
using Lorroren.ResourceManager;
using MsgPack;
using UnityEngine;
using Xunit;

public class LibraryTests
{
	/// <summary>
	/// Exposes the base class's CheckInstance so the singleton test can ask both the kept instance
	/// and a second copy whether each is the one allowed to stay.
	/// </summary>
	public class Single : SingletonMonoBehaviour<Single> { public bool Check () { return CheckInstance (); } }

	/// <summary>
	/// A GET request that appends either the trimmed response text or the failure message to a
	/// shared list, so the API client test can read the order in which requests ended. Trimming
	/// drops the trailing newline the served text files carry.
	/// </summary>
	class Get : APIRequest
	{
		readonly List<string> log;
		/// <summary>
		/// url and methodType are fields of the base request, filled in here because the subclass
		/// has no other setup.
		/// </summary>
		public Get (string url, List<string> log) { this.url = url; this.log = log; methodType = URLConnection.HttpRequestMethodType.GET; }
		public override void FinishConnection (WWW www) { log.Add (www.text.Trim ()); }
		public override void FailLoadConnection (Exception e) { log.Add (e.Message); }
	}

	/// <summary>
	/// A connection task that carries a fixed list of requests: its Init copies the constructor's
	/// array into the base's apis field.
	/// </summary>
	class Task : ConnectionTask
	{
		readonly APIRequest[] requests;
		public Task (params APIRequest[] requests) { this.requests = requests; }
		public override void Init () { apis = requests; }
	}

	/// <summary>
	/// Returns the new data path so callers can append "-www" and get a sibling directory for the
	/// server's files, apart from the player's saved copies. The "N" Guid format gives 32 hex
	/// digits without hyphens, so every run gets a distinct directory name.
	/// </summary>
	static string Fresh ()
	{
		Engine.Reset ();
		Play.Logs.Clear ();
		// The assignment expression yields the assigned path, so setting persistentDataPath and
		// returning it happen in one step.
		return Application.persistentDataPath = Path.Combine (Path.GetTempPath (), "player-" + Guid.NewGuid ().ToString ("N"));
	}

	static string Url (StubWebServer s, string path) { return "http://127.0.0.1:" + s.Port + path; }

	/// <summary>
	/// The parent directories are created first because File.WriteAllText fails when the directory
	/// is missing; Put(www, "res/text/a.txt", ...) creates www/res/text before writing.
	/// </summary>
	static void Put (string root, string path, string text)
	{
		string f = Path.Combine (root, path);
		Directory.CreateDirectory (Path.GetDirectoryName (f));
		File.WriteAllText (f, text);
	}

	/// <summary>
	/// Port 0 lets the system choose a free port. The handler takes the second space-separated
	/// field of the request line, so "GET /res/hash.txt HTTP/1.1" is recorded as "/res/hash.txt";
	/// the test reads the list under the same lock.
	/// </summary>
	static StubWebServer Serve (string root, List<string> paths)
	{
		var server = new StubWebServer (0, root);
		server.Requested += line => { lock (paths) paths.Add (line.Split (' ') [1]); };
		return server;
	}

	/// <summary>
	/// Builds one "text" model per name, a task whose hash file is url + "/hash.txt" and whose
	/// files live under url, and turns on hash checking. The models come back through the out
	/// parameter so the test can read their data after the task ends.
	/// </summary>
	static ResourceTask NewTask (string url, out ResourceModel[] models, params string[] names)
	{
		models = names.Select (n => (ResourceModel)new ResourceModel ().Init ("text", n)).ToArray ();
		var task = ResourceTask.CreateResourceTask (url + "/hash.txt", url);
		task.NeedCheckHash = true;
		task.AddResourceList ("text", models.ToList<IResourceModel> ());
		return task;
	}

	/// <summary>
	/// Three runs against the same server: the first downloads the hash file and both files; the
	/// second, with unchanged hashes, asks only for the hash file and loads the saved copies even
	/// though a.txt changed on the server; the third, after a.txt's hash goes from 1 to 2,
	/// downloads a.txt alone.
	/// </summary>
	[Fact]
	public void ResourceDownloadSavesTheFilesThenLoadsTheSavedCopiesUntilTheServersHashChanges ()
	{
		string www = Fresh () + "-www";
		Put (www, "res/hash.txt", "text/a.txt 1\ntext/b.txt 1\n");
		Put (www, "res/text/a.txt", "alpha");
		Put (www, "res/text/b.txt", "beta");
		var requests = new List<string> ();
		var server = Serve (www, requests);
		var progress = new List<string> ();
		// Each run clears the request log, builds a new task and models, waits for OnFinish, then
		// returns the loaded texts followed by the paths requested during that run.
		Func<string[]> run = () => {
			lock (requests) requests.Clear ();
			ResourceModel[] models;
			var task = NewTask (Url (server, "/res"), out models, "a.txt", "b.txt");
			bool finished = false;
			task.OnFinish += () => finished = true;
			task.OnProgress += (done, total) => progress.Add (done + "/" + total);
			ResourceManager.Instance.RegistResourceTask (task);
			// Until gives up after its default 10 seconds of game time, 600 frames.
			Play.Until (() => finished);
			Assert.True (models.All (m => m.IsLoaded ()));
			lock (requests) return models.Select (m => Encoding.UTF8.GetString (m.GetBinaryData ())).Concat (requests).ToArray ();
		};
		Assert.Equal (new[] { "alpha", "beta", "/res/hash.txt", "/res/text/a.txt", "/res/text/b.txt" }, run ());
		// once a frame while waiting: "1/2" shows only when the second file takes a frame of its own
		Assert.Equal ("0/2", progress [0]);
		Assert.Subset (new HashSet<string> { "0/2", "1/2" }, new HashSet<string> (progress));
		// The downloaded file is saved under persistentDataPath at its category and name.
		Assert.Equal ("beta", File.ReadAllText (Path.Combine (Application.persistentDataPath, "text/b.txt")));

		// The next launch, same hashes: the saved copies, no resource request (the server's copy changed unseen).
		Put (www, "res/text/a.txt", "alpha 2");
		// Engine.Reset alone keeps persistentDataPath, unlike Fresh, so this run sees the files
		// the first run saved, as a next launch of the player would.
		Engine.Reset ();
		Assert.Equal (new[] { "alpha", "beta", "/res/hash.txt" }, run ());

		Put (www, "res/hash.txt", "text/a.txt 2\ntext/b.txt 1\n");
		Engine.Reset ();
		Assert.Equal (new[] { "alpha 2", "beta", "/res/hash.txt", "/res/text/a.txt" }, run ());
		server.Stop ();
	}

	/// <summary>
	/// Play.Server serves hello.txt but not missing.txt. OnFinish records error != null, so
	/// finished ends true only when OnError fired before OnFinish.
	/// </summary>
	[Fact]
	public void AResourceTheServerLacksReachesOnErrorWithAnHttpExceptionAndTheTaskStillFinishes ()
	{
		Fresh ();
		ResourceModel[] models;
		var task = NewTask (Url (Play.Server, "/resources"), out models, "hello.txt", "missing.txt");
		Exception error = null;
		bool finished = false;
		task.OnError += e => error = e;
		task.OnFinish += () => finished = error != null;
		ResourceManager.Instance.RegistResourceTask (task);
		// Waits on IsFinished instead of the flag, because the flag stays false if OnError never
		// fires.
		Play.Until (() => task.IsFinished ());
		Assert.True (finished);
		Assert.IsType<LorrorenHttpException> (error);
		Assert.Equal ("404 Not Found", error.Message);
		Assert.Equal ("Hello from the resource server.\n", Encoding.UTF8.GetString (models [0].GetBinaryData ()));
		Assert.False (models [1].IsLoaded ());
	}

	/// <summary>
	/// Both tasks are registered before any frame runs; each model must take the hash from its own
	/// task's hash file, "1" for a and "2" for b.
	/// </summary>
	[Fact]
	public void TwoTasksRegisteredTogetherEachTakeTheHashesOfTheirOwnHashFile ()
	{
		string www = Fresh () + "-www";
		Put (www, "a/hash.txt", "text/a.txt 1\n");
		Put (www, "a/text/a.txt", "alpha");
		Put (www, "b/hash.txt", "text/b.txt 2\n");
		Put (www, "b/text/b.txt", "beta");
		var server = Serve (www, new List<string> ());
		ResourceModel[] a, b;
		var tasks = new[] { NewTask (Url (server, "/a"), out a, "a.txt"), NewTask (Url (server, "/b"), out b, "b.txt") };
		foreach (var task in tasks) ResourceManager.Instance.RegistResourceTask (task);
		Play.Until (() => tasks.All (t => t.IsFinished ()));
		Assert.Equal (new[] { "1", "2" }, new[] { a [0].LocalHash, b [0].LocalHash });
		server.Stop ();
	}

	/// <summary>
	/// No hash.txt exists under www, so the hash request fails; the file at "/text/a.txt" must
	/// still be downloaded and loaded.
	/// </summary>
	[Fact]
	public void AHashFileTheServerLacksStillLetsTheTaskDownload ()
	{
		string www = Fresh () + "-www";
		Put (www, "text/a.txt", "alpha");
		var server = Serve (www, new List<string> ());
		ResourceModel[] models;
		var task = NewTask (Url (server, ""), out models, "a.txt");
		ResourceManager.Instance.RegistResourceTask (task);
		Play.Until (() => task.IsFinished ());
		Assert.Equal ("alpha", Encoding.UTF8.GetString (models [0].GetBinaryData ()));
		server.Stop ();
	}

	/// <summary>
	/// "text/a.txt 2" overrides the earlier line for the same name. "broken" has no second field,
	/// so reading its hash throws IndexOutOfRangeException, which is logged, and the following
	/// "text/b.txt 3" is never recorded. The task has no resources, so only the hash file is
	/// fetched.
	/// </summary>
	[Fact]
	public void HashFileLinesAreNameSpaceHashALaterOneWinsAndALineWithoutAHashEndsTheParse ()
	{
		string www = Fresh () + "-www";
		Put (www, "hash.txt", "text/a.txt 1\ntext/a.txt 2\nbroken\ntext/b.txt 3\n");
		var server = Serve (www, new List<string> ());
		var task = ResourceTask.CreateResourceTask (Url (server, "/hash.txt"), Url (server, ""));
		bool finished = false;
		task.OnFinish += () => finished = true;
		ResourceManager.Instance.RegistResourceTask (task);
		Play.Until (() => finished);
		Assert.Equal ("2", ResourceManager.Instance.GetHash ("text/a.txt"));
		Assert.Null (ResourceManager.Instance.GetHash ("text/b.txt"));
		Assert.Contains (Play.Logs, l => l.StartsWith ("Exception: System.IndexOutOfRangeException"));
		server.Stop ();
	}

	/// <summary>
	/// The two models share the name a.txt although their first Init argument differs, and
	/// AddResourceList still throws.
	/// </summary>
	[Fact]
	public void AddResourceListRejectsADuplicateName ()
	{
		var task = ResourceTask.CreateResourceTask ("", "");
		Assert.Throws<ArgumentException> (() => task.AddResourceList ("text",
			new List<IResourceModel> { new ResourceModel ().Init ("text", "a.txt"), new ResourceModel ().Init ("other", "a.txt") }));
	}

	/// <summary>A server on a free port of 127.0.0.1 that keeps each request (head and body) and answers "ok".</summary>
	static int Recorder (List<string> requests)
	{
		// Loopback with port 0: the system picks a free port, which the method returns after
		// starting the accept loop.
		var listener = new TcpListener (IPAddress.Loopback, 0);
		listener.Start ();
		// The loop never ends; as a background thread it does not keep the test process alive.
		new Thread (() => {
			while (true)
				using (var client = listener.AcceptTcpClient ()) {
					var stream = client.GetStream ();
					var reader = new StreamReader (stream, Encoding.ASCII);
					var request = new StringBuilder ();
					string line;
					int length = 0;
					// Header lines are read until the empty line that ends the head, or until
					// ReadLine returns null at the end of the stream.
					while (!string.IsNullOrEmpty (line = reader.ReadLine ())) {
						request.Append (line + "\n");
						// Substring(15) skips the 15 characters of "Content-Length:"; int.Parse
						// accepts the leading space that follows.
						if (line.StartsWith ("Content-Length:")) length = int.Parse (line.Substring (15));
					}
					var body = new char[length];
					// Read may return fewer characters than asked for, so it loops until length
					// are read. The bodies sent here are ASCII, one character per byte, so the
					// byte count in Content-Length equals the character count.
					for (int n = 0; n < length; ) n += reader.Read (body, n, length - n);
					// Stored as the head lines, each ending in "\n", then one more "\n" and the
					// body, which is why tests check endings such as "\n\nname=value".
					lock (requests) requests.Add (request + "\n" + new string (body));
					// A fixed "ok" answer with Connection: close; the using block closes the
					// client after it is written.
					var answer = Encoding.ASCII.GetBytes ("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
					stream.Write (answer, 0, answer.Length);
				}
		}) { IsBackground = true }.Start ();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	/// <summary>
	/// Two POSTs to the recorder, a form with a session id and raw bytes with a caller header, then
	/// a GET that succeeds and a GET that gets 404 from Play.Server.
	/// </summary>
	[Fact]
	public void UrlConnectionPostsFormOrDataWithItsHeadersGetsAndReportsHttpErrors ()
	{
		Fresh ();
		var requests = new List<string> ();
		string url = "http://127.0.0.1:" + Recorder (requests) + "/api";
		var answers = new List<string> ();
		Exception error = null;
		var form = new WWWForm ();
		form.AddField ("name", "value");
		URLConnection.sessionId = "s1";
		URLConnection.StartConnection (url, null, w => answers.Add (w.text), null, null, form);
		Play.Until (() => answers.Count == 1);
		// sessionId is static, so it is cleared here; the second request is then checked to carry
		// no Cookie header at all.
		URLConnection.sessionId = null;
		URLConnection.StartConnection (url, null, w => answers.Add (w.text), null, new Dictionary<string, string> { { "X-Game", "1" } }, null, Encoding.ASCII.GetBytes ("raw"));
		Play.Until (() => answers.Count == 2);
		Assert.Equal (new[] { "ok", "ok" }, answers);
		Assert.StartsWith ("POST /api ", requests [0]);
		Assert.Contains ("Cookie: PHPSESSID=s1;\n", requests [0]);
		Assert.Contains ("Content-Type: application/x-www-form-urlencoded\n", requests [0]);
		Assert.Contains ("User-Agent: UnityRequest   (Host ", requests [0]);
		Assert.EndsWith ("\n\nname=value", requests [0]);
		Assert.StartsWith ("POST /api ", requests [1]);
		Assert.Contains ("X-Game: 1\n", requests [1]);
		Assert.DoesNotContain ("Cookie", requests [1]);
		Assert.EndsWith ("\n\nraw", requests [1]);

		// Named methodType skips the remaining optional arguments and sends a GET instead of the
		// POST used above.
		URLConnection.StartConnection (Url (Play.Server, "/resources/text/bye.txt"), null, w => answers.Add (w.text), null, methodType: URLConnection.HttpRequestMethodType.GET);
		Play.Until (() => answers.Count == 3);
		Assert.Equal ("Goodbye from the resource server.\n", answers [2]);
		URLConnection.StartConnection (Url (Play.Server, "/resources/none"), null, w => answers.Add (w.text), e => error = e, methodType: URLConnection.HttpRequestMethodType.GET);
		Play.Until (() => error != null);
		Assert.IsType<LorrorenHttpException> (error);
		Assert.Equal ("404 Not Found", error.Message);
		// The failed GET must not also call the success callback, so the count stays at 3.
		Assert.Equal (3, answers.Count);
	}

	/// <summary>
	/// A form with binary data: the request must carry the form's own Content-Type value next to
	/// the caller's X-Game header, and end with the form's bytes.
	/// </summary>
	[Fact]
	public void UrlConnectionPostsAMultipartFormWithItsContentTypeBesideTheCallersHeaders ()
	{
		Fresh ();
		var requests = new List<string> ();
		var form = new WWWForm ();
		form.AddBinaryData ("file", Encoding.ASCII.GetBytes ("data"), "a.bin");
		URLConnection.StartConnection ("http://127.0.0.1:" + Recorder (requests) + "/api", null, null, null, new Dictionary<string, string> { { "X-Game", "1" } }, form);
		// No success callback is passed, so the test waits on the recorder's list instead.
		Play.Until (() => requests.Count == 1);
		Assert.Contains ("X-Game: 1\n", requests [0]);
		Assert.Contains ("Content-Type: " + form.headers ["Content-Type"] + "\n", requests [0]);
		Assert.EndsWith ("\n\n" + Encoding.ASCII.GetString (form.data), requests [0]);
	}

	/// <summary>
	/// The listener accepts the connection but never answers. Until allows 20 seconds, 1200 frames,
	/// and the error must arrive between 15 and 15.2 seconds of game time counted from the reset in
	/// Fresh.
	/// </summary>
	[Fact]
	public void UrlConnectionTimesOutAfterFifteenSecondsWithoutProgress ()
	{
		Fresh ();
		var silent = new TcpListener (IPAddress.Loopback, 0);
		silent.Start ();
		TcpClient held = null;
		// Accepting asynchronously keeps the test thread free to step frames; held keeps the
		// accepted socket open until the end.
		silent.BeginAcceptTcpClient (r => held = silent.EndAcceptTcpClient (r), null);
		Exception error = null;
		bool answered = false;
		URLConnection.StartConnection ("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", null, w => answered = true, e => error = e);
		Play.Until (() => error != null, 20);
		Assert.IsType<LorrorenHttpException> (error);
		Assert.Equal ("408 Request Timeout", error.Message);
		Assert.InRange (Time.time, 15f, 15.2f);
		Assert.False (answered);
		held.Close ();
		silent.Stop ();
	}

	/// <summary>
	/// The connection is parented under Canvas, so loading the scene again destroys it mid-request;
	/// it must then report "Request Aborted" and close its socket.
	/// </summary>
	[Fact]
	public void UrlConnectionDestroyedMidRequestClosesItAndReportsAnError ()
	{
		Fresh ();
		Program.RegisterAll ();
		Application.LoadLevel ("GetTextExampleScene");
		var silent = new TcpListener (IPAddress.Loopback, 0);
		silent.Start ();
		Exception error = null;
		URLConnection.StartConnection ("http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/", null, null, e => error = e, parent: Play.Find ("Canvas").transform);
		// Frames run first so the connection is under way before AcceptTcpClient blocks.
		Play.Wait (0.1f);
		var held = silent.AcceptTcpClient ();
		Application.LoadLevel ("GetTextExampleScene");
		Play.Until (() => error != null, 1);
		Assert.Equal ("Request Aborted", error.Message);
		// A read that waits 5 seconds throws instead of hanging forever if the socket is still
		// open.
		held.ReceiveTimeout = 5000;
		var stream = held.GetStream ();
		while (stream.Read (new byte[4096], 0, 4096) > 0) { }   // the request was aborted: its connection closes
		held.Close ();
		silent.Stop ();
	}

	/// <summary>
	/// One request is registered directly and two more through a task. The log order hello, 404,
	/// goodbye shows they run one at a time in registration order and a failure does not stop the
	/// rest; the task is still working after the first entry.
	/// </summary>
	[Fact]
	public void ApiClientRunsRequestsOneAtATimeAndWorksUntilTheyEnd ()
	{
		Fresh ();
		var log = new List<string> ();
		APIClient.RegistAPI (new Get (Url (Play.Server, "/resources/text/hello.txt"), log));
		var task = new Task (new Get (Url (Play.Server, "/resources/none"), log), new Get (Url (Play.Server, "/resources/text/bye.txt"), log));
		task.Run ();
		Play.Until (() => log.Count > 0);
		Assert.True (task.IsWorking);
		Play.Until (() => !APIClient.IsWorking);
		Assert.Equal (new[] { "Hello from the resource server.", "404 Not Found", "Goodbye from the resource server." }, log);
	}

	/// <summary>
	/// Three keys of different lengths, including the configured default; the ciphertext passes
	/// through Base64 encode and decode before decryption. Null input decrypts to null and an empty
	/// array to an empty array.
	/// </summary>
	[Theory]
	[InlineData ("0123456789abcdef")]
	[InlineData ("0123456789abcdef01234567")]
	[InlineData (APIConfig.DEFAULT_CRYPT_KEY)]
	public void CryptoRoundTripsThroughBase64 (string key)
	{
		var sent = Crypto.Encrypt (key, "secret data");
		Assert.Equal ("secret data", Encoding.UTF8.GetString (Crypto.Decrypt (key, Base64.Decode (Base64.Encode (sent, Base64FormattingOptions.None)))));
		Assert.Null (Crypto.Decrypt (key, null));
		Assert.Empty (Crypto.Decrypt (key, new byte[0]));
	}

	[Fact]
	public void Base64RejectsBadInput ()
	{
		Assert.Throws<FormatException> (() => Base64.Decode ("not base64!"));
	}

	/// <summary>
	/// Each row packs the left value and expects the right one back. Assert.Equal also compares
	/// types, so the expected column's literal types matter: 200, 60000 and 100000 come back as
	/// uint, while 1 and negatives come back as int; typed dictionaries and arrays of KeyValuePair
	/// both come back as Dictionary&lt;object, object&gt;.
	/// </summary>
	[Fact]
	public void MsgPackUnpacksWhatItPacksAsTheReadersValues ()
	{
		var packer = new BoxingPacker ();
		var cases = new object[,] {
			{ null, null }, { true, true }, { false, false }, { 1, 1 }, { -1, -1 }, { (sbyte)-100, -100 }, { (short)-30000, -30000 },
			{ int.MinValue, int.MinValue }, { (byte)200, 200u }, { (ushort)60000, 60000u }, { 100000, 100000u }, { uint.MaxValue, uint.MaxValue },
			{ long.MinValue, long.MinValue }, { ulong.MaxValue, ulong.MaxValue }, { 1.5f, 1.5f }, { 0.1, 0.1 },
			{ new object[] { 1, null, new object[0] }, new object[] { 1, null, new object[0] } },
			{ new Dictionary<int, bool> { { 1, true }, { 2, false } }, new Dictionary<object, object> { { 1, true }, { 2, false } } },
			{ new[] { new KeyValuePair<byte, double> (3, 2.5) }, new Dictionary<object, object> { { 3, 2.5 } } },
		};
		// GetLength(0) is the number of rows in the two-column array.
		for (int i = 0; i < cases.GetLength (0); i++) Assert.Equal (cases [i, 1], packer.Unpack (packer.Pack (cases [i, 0])));
		// A raw value unpacks to a byte array, not to a string.
		Assert.Equal (new byte[] { 1, 2, 3 }, packer.Unpack (new byte[] { 0xa3, 1, 2, 3 }));
		// These assertions pin the packer's exact output bytes for a few small values.
		Assert.Equal (new byte[] { 0x01 }, packer.Pack (1));
		Assert.Equal (new byte[] { 0xff }, packer.Pack (-1));
		Assert.Equal (new byte[] { 0xc0 }, packer.Pack (null));
		Assert.Equal (new byte[] { 0x92, 0x01, 0xc3 }, packer.Pack (new object[] { 1, true }));
		Assert.Equal (new byte[] { 0xd1, 0x8a, 0xd0 }, packer.Pack ((short)-30000));
		Assert.Equal (new byte[] { 0xca, 0x3f, 0xc0, 0, 0 }, packer.Pack (1.5f));
	}

	/// <summary>
	/// A string is packed as raw UTF-8 and unpacks as its bytes; the two non-ASCII characters take
	/// three bytes each, so the 22-character string unpacks as 26 bytes. DateTime has no packing
	/// and throws NotSupportedException.
	/// </summary>
	[Fact]
	public void MsgPackPacksAStringAsRawUtf8AndRejectsAnObjectItCannotPack ()
	{
		var packer = new BoxingPacker ();
		Assert.Equal (new byte[] { 0x82, 0xa1, 0x6b, 0xa2, 0x61, 0x62, 0x01, 0xc3 }, packer.Pack (new Dictionary<object, object> { { "k", "ab" }, { 1, true } }));
		var text = new string ('x', 20) + "日本";
		Assert.Equal (new object[] { Encoding.UTF8.GetBytes (text), 1 }, packer.Unpack (packer.Pack (new object[] { text, 1 })));
		Assert.Throws<NotSupportedException> (() => packer.Pack (new object[] { DateTime.Now }));
	}

	[Theory]
	[InlineData ("")]         // nothing to read
	[InlineData ("cd01")]     // a 16-bit number cut short
	[InlineData ("c1")]       // no such type byte
	[InlineData ("ddffffffff")] // ToCount: an array longer than int.MaxValue
	[InlineData ("a56162")]   // ReadRaw past the end
	public void MsgPackRejectsMalformedInput (string hex)
	{
		// Each pair of hex digits becomes one byte, so "cd01" gives two bytes and "" an empty
		// array.
		var bytes = Enumerable.Range (0, hex.Length / 2).Select (i => Convert.ToByte (hex.Substring (2 * i, 2), 16)).ToArray ();
		Assert.Throws<FormatException> (() => new BoxingPacker ().Unpack (bytes));
	}

	/// <summary>
	/// The settings read their defaults from the modules' classes. Setting CryptoKey then calling
	/// InitDefaultSettings restores the default, and AndroidUseForceInternalStorage takes
	/// FileManager.ForceSwitchInternal as it stood during the call: it stays true after the flag is
	/// switched back off.
	/// </summary>
	[Fact]
	public void BuildSettingsTakeTheModulesDefaultsThroughReflection ()
	{
		Fresh ();
		Assert.Equal (APIConfig.DEFAULT_CRYPT_KEY, LorrorenBuildSettings.CryptoKey);
		Assert.False (LorrorenBuildSettings.AndroidUseForceInternalStorage);
		Assert.Equal ("", LorrorenBuildSettings.LoginConsumerKey); // no Lorroren.Login module here
		LorrorenBuildSettings.CryptoKey = "another key";
		Assert.Equal ("another key", LorrorenBuildSettings.CryptoKey);
		FileManager.ForceSwitchInternal = true;
		LorrorenBuildSettings.InitDefaultSettings ();
		FileManager.ForceSwitchInternal = false;
		Assert.Equal (APIConfig.DEFAULT_CRYPT_KEY, LorrorenBuildSettings.CryptoKey);
		Assert.True (LorrorenBuildSettings.AndroidUseForceInternalStorage);
		// Run again with the flag off so the stored setting is recomputed before later tests.
		LorrorenBuildSettings.InitDefaultSettings ();
	}

	/// <summary>
	/// The back button asks for a scene the headless build does not have, so loading fails with one
	/// logged error and the current scene stays loaded. The logs are cleared after the scene shows
	/// so only the click's lines are compared.
	/// </summary>
	[Fact]
	public void GetTextExampleShowsTheEnglishTranslationsAndItsBackButtonAsksForTheSuitesTopScene ()
	{
		Fresh ();
		Program.RegisterAll ();
		Application.systemLanguage = SystemLanguage.English;
		Application.LoadLevel ("GetTextExampleScene");
		Play.Wait (0.1f);
		Assert.Equal ("Test\n5 hours\nGood morning\nThank you\n1 minute\n", Play.Find ("Canvas/LoggerText").GetComponent<UnityEngine.UI.Text> ().text);
		Play.Logs.Clear ();
		Play.Click ("Canvas/BackButton");
		Assert.Equal (new[] { "Error: Level 'LocalizeSuiteExampleTopScene' (-1) couldn't be loaded because it has not been added to the build settings." }, Play.Logs);
		Assert.Equal ("GetTextExampleScene", Application.loadedLevelName);
	}

	/// <summary>
	/// The instance lives on the root object and survives a scene load. A second copy added under
	/// Canvas fails CheckInstance and is gone after one frame. Comparing with null uses the
	/// engine's overloaded ==, which treats a destroyed component as null.
	/// </summary>
	[Fact]
	public void SingletonLivesOnThePersistentRootSurvivesASceneLoadAndDestroysASecondCopy ()
	{
		Fresh ();
		Program.RegisterAll ();
		var one = Single.Instance;
		Assert.Same (LorrorenRootObject.Instance ().gameObject, one.gameObject);
		Assert.True (one.Check ());
		Application.LoadLevel ("GetTextExampleScene");
		Assert.True (one != null);
		Assert.Same (one, Single.Instance);
		var copy = Play.Find ("Canvas").AddComponent<Single> ();
		Assert.False (copy.Check ());
		Engine.Step ();
		Assert.True (copy == null);
		Assert.Same (one, Single.Instance);
	}
}
