/*
 * Drives the sample scenes and components: the audio manager, an HTTP sample through a proxy, a
 * countdown, the web view sample, NGUI fall-through, SafetyLogger chunking, cursor and camera
 * followers, and pooled or tweened effects. Each test gets a new instance, so the constructor
 * points the process's default web proxy at Play.Server and Dispose puts back the proxy saved when
 * the instance was made. Logged captures Debug lines only while its action runs. Scenes come from
 * Play.Start, single objects from Engine.Build with SceneKit helpers, and time advances through
 * Engine.Run and Engine.Step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;
using Xunit;

/// <summary>Each test runs with the test process's web proxy at the stub web server, as ./play sets http_proxy.</summary>
public class SampleTests : IDisposable
{
	readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
	public SampleTests () { WebRequest.DefaultWebProxy = new WebProxy ("http://127.0.0.1:" + Play.Server.Port); }
	public void Dispose () { WebRequest.DefaultWebProxy = proxy; }

	/// <summary>
	/// Counts OnClick messages, to show which object receives a click that hits nothing.
	/// </summary>
	class ClickRecorder : MonoBehaviour { public int clicks; void OnClick () { clicks++; } }

	/// <summary>The lines logged while run runs.</summary>
	static List<string> Logged (Action run)
	{
		var log = new List<string> ();
		// The same delegate instance must be removed later, so it is kept in a variable; the
		// finally removes it even when an assertion inside run fails.
		Action<string> h = log.Add;
		Debug.Logged += h;
		try { run (); } finally { Debug.Logged -= h; }
		return log;
	}

	/// <summary>
	/// Positions match when they are within 0.001 units.
	/// </summary>
	static void Near (Vector3 expected, Vector3 actual) { Assert.True (Vector3.Distance (expected, actual) < 1e-3f, expected + " != " + actual); }

	static AudioManager NewAudioManager ()
	{
		AudioManager a = null;
		Engine.Build (() => a = SceneKit.AudioManagerObject ());
		return a;
	}

	/// <summary>
	/// A second manager leaves Instance on the first. Replaying the playing BGM keeps it playing;
	/// fading out reaches 0 and fading in stops at the BGM volume 0.3. With MaxSE at 2, three SE
	/// calls leave two sources, and a later SE takes the first source while the second still holds
	/// se_coin_00.
	/// </summary>
	[Fact]
	public void AudioManagerPlaysByName ()
	{
		Engine.Reset ();
		var am = NewAudioManager ();
		NewAudioManager ();
		Assert.Same (am, AudioManager.Instance);
		Assert.Throws<ArgumentException> (() => am.PlayBGM ("none"));
		Assert.Throws<ArgumentException> (() => am.PlaySE ("none"));

		var bgm = am.bgmSource;
		am.PlayBGM ("bgm_top_00");
		Engine.Run (1);
		am.PlayBGM ("bgm_top_00");
		Assert.True (bgm.isPlaying && bgm.clip.name == "bgm_top_00");
		am.PlayBGM ("bgm_battle_00");
		Assert.True (bgm.isPlaying && bgm.clip.name == "bgm_battle_00");
		am.FadeOut (1, 0);
		Engine.Run (1);
		Assert.InRange (bgm.volume, 0.1f, 0.2f);
		Engine.Run (1.5f);
		Assert.Equal (0, bgm.volume, 3);
		am.FadeIn (1);
		Engine.Run (1);
		Assert.InRange (bgm.volume, 0.1f, 0.2f);
		Engine.Run (1.5f);
		Assert.Equal (0.3f, bgm.volume, 3); // up to the BGM volume, not past it
		am.StopBGM ();
		Assert.False (bgm.isPlaying);

		// Every AudioSource on the manager except the BGM one counts as an SE source.
		Func<AudioSource[]> se = () => am.GetComponents<AudioSource> ().Where (s => s != bgm).ToArray ();
		am.MaxSE = 2;
		am.ButtonSE ();
		am.Coin01SE ();
		am.Coin02SE ();
		Assert.Equal (new[] { "se_button_00", "se_coin_00" }, se ().Select (s => s.clip.name));
		Assert.True (se ().All (s => s.isPlaying));
		Engine.Run (0.6f);
		am.PlaySE ("se_slot_00");
		Assert.Equal (new[] { "se_slot_00", "se_coin_00" }, se ().Select (s => s.clip.name));
		am.StopAllSE ();
		Assert.False (se ().Any (s => s.isPlaying));

		// PlayME with 2 still plays at 1.5 seconds and has stopped by 2.1; Play7SkillME(5) plays
		// se_skill_06.
		am.StartCoroutine (am.PlayME ("se_coin_01", 2));
		Engine.Run (1.5f);
		Assert.True (se ().Single (s => s.clip.name == "se_coin_01").isPlaying);
		Engine.Run (0.6f);
		Assert.False (se ().Any (s => s.isPlaying));
		am.Play7SkillME (5);
		Engine.Run (1);
		Assert.True (se ().Single (s => s.clip.name == "se_skill_06").isPlaying);
		am.Stop7SkillME ();
		Assert.False (se ().Any (s => s.isPlaying));
	}

	/// <summary>
	/// The server must see exactly one request, with the full URL in its request line, which shows
	/// it went through the proxy set in the constructor. The loop waits at most 600 frames for the
	/// wrapper to finish.
	/// </summary>
	[Fact]
	public void TestHttpGetsThePromoPageThroughTheProxy ()
	{
		var seen = new List<string> ();
		Action<string> h = line => { lock (seen) seen.Add (line); };
		Play.Server.Requested += h;
		try {
			var log = Logged (() => {
				Play.Start ("Samples");
				var wrapper = Play.Find ("TestHTTP").GetComponent<Wrapper> ();
				for (int i = 0; i < 600 && !wrapper.IsDone; i++) Engine.Step ();
			});
			Assert.Contains ("WWW Ok!: 1,2", log);
			lock (seen) Assert.Equal (new[] { "GET http://promo-server.example/BunnerCheck.php HTTP/1.1" }, seen);
		} finally {
			Play.Server.Requested -= h;
		}
	}

	/// <summary>
	/// The first 10.5 seconds log 20 down to 10. With HP at 0 no numbers appear for 3 seconds;
	/// after HP returns to 1 the next 30 seconds log 19 down to 1 and nothing else.
	/// </summary>
	[Fact]
	public void CountDownHoldsWhileThePlayerIsDown ()
	{
		CharacterStatusManager player = null;
		var log = Logged (() => {
			Play.Start ("Samples");
			player = Play.Find ("Player").GetComponent<CharacterStatusManager> ();
			Play.Wait (10.5f);
		});
		Assert.Equal (Enumerable.Range (20, 11).Reverse ().Select (n => n.ToString ()), log.Where (l => l.All (char.IsDigit)));
		player.HP = 0;
		Assert.DoesNotContain (Logged (() => Play.Wait (3)), l => l.All (char.IsDigit));
		player.HP = 1;
		log = Logged (() => Play.Wait (30));
		Assert.Equal (Enumerable.Range (1, 19).Reverse ().Select (n => n.ToString ()), log);
	}

	/// <summary>
	/// Opening creates a visible web view with margins 30, 10, 30, 100; OpenURL reuses that single
	/// object and only changes its url; closing destroys it.
	/// </summary>
	[Fact]
	public void WebviewSampleOpensAndCloses ()
	{
		Play.Start ("Samples");
		Play.Click ("UI Root/OpenButton");
		var view = Play.Find ("WebViewObject").GetComponent<WebViewObject> ();
		Assert.Equal ("https://yahoo.com/", view.url);
		Assert.Equal (new[] { 30, 10, 30, 100 }, view.margins);
		Assert.True (view.visibility);
		Play.Find ("UI Root/WebviewSample").GetComponent<WebviewSample> ().OpenURL ("http://example.com/");
		Assert.Same (view, UnityEngine.Object.FindObjectsOfType<WebViewObject> ().Single ());
		Assert.Equal ("http://example.com/", view.url);
		Play.Click ("UI Root/CloseButton");
		Assert.Null (GameObject.Find ("WebViewObject"));
	}

	/// <summary>
	/// Whichever of the two behaviours was enabled last owns UICamera.fallThrough; disabling the
	/// owner clears it to null. A click at a point over no object goes to the owner, where
	/// ClickRecorder counts it.
	/// </summary>
	[Fact]
	public void FallThroughTakesWhatHitsNoObject ()
	{
		Play.Start ("Samples");
		Play.Wait (0.1f);
		Assert.Same (Play.Find ("UI Root/FallThroughCatcher"), UICamera.fallThrough);
		var custom = Play.Find ("UI Root/CustomUI").GetComponent<CustomUI> ();
		custom.enabled = true;
		Assert.Same (custom.gameObject, UICamera.fallThrough);
		Engine.Step ();
		Assert.Same (custom.gameObject, UICamera.fallThrough); // CustomUI's Start keeps it
		foreach (var b in new MonoBehaviour[] { custom, Play.Find ("UI Root/FallThroughCatcher").GetComponent<NGUIFallThroughCatcher> () }) {
			b.enabled = false;
			b.enabled = true;
			Assert.Same (b.gameObject, UICamera.fallThrough);
			var recorder = b.gameObject.AddComponent<ClickRecorder> ();
			Engine.Step (() => UICamera.Click (null, new Vector2 (5, 5)));
			Assert.Equal (1, recorder.clicks);
			b.enabled = false;
			Assert.Null (UICamera.fallThrough);
			b.enabled = true;
		}
		Assert.Contains ("OnDrag(0) : (3.0, 4.0)", Logged (() => UICamera.Drag (null, new Vector2 (3, 4))));
	}

	/// <summary>
	/// Writes split text into pieces and return their count. Limits 0 and -1 leave the piece size
	/// at 5000, so 12000 characters log as 5000, 5000, 2000; with 7000 they log as 7000, 5000. The
	/// 19-character line comes first. The non-public _write of SafetyLoggerNone is reached by
	/// reflection and logs nothing.
	/// </summary>
	[Fact]
	public void SafetyLoggerWritesInPieces ()
	{
		Engine.Reset ();
		SafetyLogger logger = null;
		var text = new string ('a', 12000);
		var log = Logged (() => {
			logger = SafetyLogger.Instance;
			Assert.Same (logger, SafetyLogger.Instance);
			logger.SetLimitCount (0);
			logger.SetLimitCount (-1);
			Assert.Equal (3, logger.Write (text));
			logger.SetLimitCount (7000);
			Assert.Equal (2, logger.Write (text));
		});
		Assert.Equal ("SafetyLogger", logger.name);
		Assert.Equal (new[] { 19, 5000, 5000, 2000, 7000, 5000 }, log.Select (l => l.Length));
		var none = new GameObject ().AddComponent<SafetyLoggerNone> ();
		var write = typeof(SafetyLoggerNone).GetMethod ("_write", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
		Assert.Empty (Logged (() => Assert.Equal (0, write.Invoke (none, new object[] { text }))));
	}

	/// <summary>
	/// The effect camera copies the main camera's position and rotation. The item cursor's 0.6
	/// matches the target's 3-unit offset from the main camera scaled by the cameras' orthographic
	/// sizes, 1 over 5. Hiding the target deactivates the item cursor.
	/// </summary>
	[Fact]
	public void EffectCameraAndCursorsFollow ()
	{
		Engine.Reset ();
		GameObject main = null, target = null, effect = null;
		GetItemCursorController item = null;
		TargetCursorController cursor = null;
		Engine.Build (() => {
			main = SceneKit.Obj ("Main Camera", null, "MainCamera", 2, 0, -10);
			main.Add<Camera> (c => { c.orthographic = true; c.orthographicSize = 5; });
			var ui = SceneKit.Obj ("Camera", null, null, 0, 0, -10).Add<Camera> (c => { c.orthographic = true; c.orthographicSize = 1; });
			target = SceneKit.Obj ("Target", null, null, 5, 0, 0);
			effect = SceneKit.Obj ("EffectCamera");
			effect.Add<EffectCamereController> ();
			item = SceneKit.Obj ("ItemCursor").Add<GetItemCursorController> (c => { c.Target = target; c.uiCamera = ui; });
			cursor = SceneKit.Obj ("TargetCursor").Add<TargetCursorController> (c => { c.TargetPoint = new Vector3 (0, -5, 0); c.TargetObject = target; });
		});
		Engine.Step ();
		Near (main.transform.position, effect.transform.position);
		Near (new Vector3 (0.6f, 0, 0), item.transform.position);
		Near (new Vector3 (-0.4f, -1, -10), cursor.transform.position);
		cursor.TargetPoint = Vector3.zero;
		main.transform.rotation = Quaternion.Euler (0, 0, 90);
		Engine.Step ();
		Assert.True (main.transform.rotation == effect.transform.rotation);
		main.transform.rotation = Quaternion.identity;
		Engine.Step ();
		Near (new Vector3 (0.6f, 0.1f, -10), cursor.transform.position);
		target.SetActive (false);
		Engine.Step ();
		Assert.False (item.gameObject.activeSelf);
	}

	/// <summary>
	/// The pooled effect is still active at 0.45 seconds, inactive after its 0.5-second delay, and
	/// the pool hands back the same object. The 0.3-second tween ends at scale one and restarts
	/// from zero when reactivated. The passive effect sits 0.6 above its target, and Hide stops its
	/// particles, then it is destroyed after one frame.
	/// </summary>
	[Fact]
	public void PooledTweenedAndPassiveEffects ()
	{
		Engine.Reset ();
		Engine.RegisterAsset ("Tests/Fx", () => SceneKit.Obj ("Fx").Add<DelayDestroy> (d => d.delayTime = 0.5f).gameObject);
		var prefab = Resources.Load<GameObject> ("Tests/Fx");
		var fx = ObjectPool.instance.GetGameObject (prefab, Vector3.one, Quaternion.identity);
		TweenScale tween = null;
		GameObject target = null, passive = null;
		ParticleSystem particles = null;
		Engine.Build (() => {
			tween = SceneKit.Obj ("Tween").Add<TweenScale> (t => { t.from = Vector3.zero; t.duration = 0.3f; });
			tween.gameObject.Add<PlayTweenOnEnabled> ();
			target = SceneKit.Obj ("Target", null, null, 1, 2, 0);
			passive = SceneKit.Obj ("Passive");
			passive.Add<PassiveEffectController> (p => p.Target = target);
			particles = SceneKit.Obj ("Particles", passive).Add<ParticleSystem> ();
		});
		Engine.Run (0.45f);
		Assert.True (fx.activeSelf);
		Near (Vector3.one, tween.transform.localScale);
		Near (new Vector3 (1, 2.6f, 0), passive.transform.position);
		Engine.Run (0.1f);
		Assert.False (fx.activeSelf);
		Assert.Same (fx, ObjectPool.instance.GetGameObject (prefab, Vector3.zero, Quaternion.identity));

		tween.gameObject.SetActive (false);
		tween.gameObject.SetActive (true);
		Near (Vector3.zero, tween.transform.localScale);
		Assert.True (tween.enabled);

		target.transform.position = new Vector3 (3, 0, 0);
		Engine.Step ();
		Near (new Vector3 (3, 0.6f, 0), passive.transform.position);
		Assert.True (particles.isPlaying);
		passive.GetComponent<PassiveEffectController> ().Hide ();
		Assert.False (particles.isPlaying);
		Engine.Step ();
		Assert.True (passive == null);
	}
}
