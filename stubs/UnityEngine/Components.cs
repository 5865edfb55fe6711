// Stand-in for the Unity engine's cameras, renderers, particles, audio, textures, UI Text and
// Social: they keep their state (clip, playing, enabled, material, positions) and draw nothing.
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, orthographicSize = 5f, nearClipPlane = 0.3f;
		public bool orthographic;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get { return FindObjectsOfType<Camera> ().FirstOrDefault (c => c.isEnabled && c.CompareTag ("MainCamera")); }
		}
		float HalfHeight (float z) { return orthographic ? orthographicSize : z * (float)Math.Tan (fieldOfView * Mathf.Deg2Rad / 2); }
		public Vector3 WorldToViewportPoint (Vector3 p)
		{
			Vector3 l = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			float h = HalfHeight (l.z), w = h * aspect;
			return h == 0 ? new Vector3 (0.5f, 0.5f, l.z) : new Vector3 (0.5f + l.x / (2 * w), 0.5f + l.y / (2 * h), l.z);
		}
		public Vector3 ViewportToWorldPoint (Vector3 v)
		{
			float h = HalfHeight (v.z), w = h * aspect;
			return transform.position + transform.rotation * new Vector3 ((v.x - 0.5f) * 2 * w, (v.y - 0.5f) * 2 * h, v.z);
		}
		public Vector3 WorldToScreenPoint (Vector3 p) { Vector3 v = WorldToViewportPoint (p); return new Vector3 (v.x * Screen.width, v.y * Screen.height, v.z); }
		public Vector3 ScreenToViewportPoint (Vector3 p) { return new Vector3 (p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ScreenToWorldPoint (Vector3 p) { return ViewportToWorldPoint (ScreenToViewportPoint (p)); }
		public Ray ScreenPointToRay (Vector3 p)
		{
			Vector3 v = ScreenToViewportPoint (p);
			v.z = nearClipPlane;
			Vector3 a = ViewportToWorldPoint (v);
			v.z += 1;
			return new Ray (a, orthographic ? transform.forward : ViewportToWorldPoint (v) - a);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Material () { }
		public Material (Material source) { color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		/// <summary>
		/// material returns the stored object itself; Unity's Renderer.material makes a copy of the
		/// shared material on first use and returns that copy.
		/// </summary>
		public Material[] materials { get { return material == null ? new Material[0] : new[] { material }; } set { material = value.FirstOrDefault (); } }
		/// <summary>
		/// The bounds are a box the size of the object's lossy scale, centred on its position,
		/// whatever its mesh; Unity measures the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds (transform.position, transform.lossyScale); } }
	}
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1, endWidth = 1;
		public void SetVertexCount (int count) { Array.Resize (ref positions, count); }
		public void SetPosition (int index, Vector3 position) { positions [index] = position; }
		public void SetWidth (float start, float end) { startWidth = start; endWidth = end; }
	}

	public class Texture : Object { public int width, height; }
	public enum TextureFormat { ARGB32, RGBA32, RGB24 }
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D (int width, int height) : this (width, height, TextureFormat.ARGB32, false) { }
		public Texture2D (int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel (int x, int y, Color c) { pixels [y * width + x] = c; }
		public void Apply () { }
		/// <summary>
		/// Any non-empty data counts as loaded, and width, height and pixels stay as they were;
		/// Unity decodes PNG or JPG data, resizes the texture to the image and returns false for
		/// data it cannot decode.
		/// </summary>
		public bool LoadImage (byte[] data) { return data != null && data.Length > 0; }
	}
	public class Sprite : Object { }

	/// <summary>Keeps whether it plays; emits nothing.</summary>
	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
		public bool isPlaying { get; private set; }
		internal override void OnActivation (bool on) { if (on && playOnAwake) isPlaying = true; if (!on) isPlaying = false; }
		public void Play () { Play (true); }
		public void Play (bool withChildren) { isPlaying = true; if (withChildren) ForChildren (p => p.Play (false)); }
		public void Stop () { Stop (true); }
		public void Stop (bool withChildren) { isPlaying = false; if (withChildren) ForChildren (p => p.Stop (false)); }
		void ForChildren (Action<ParticleSystem> f) { foreach (var p in GetComponentsInChildren<ParticleSystem> (true)) if (p != this) f (p); }
	}

	public class AudioClip : Object
	{
		public float length = 1f;
		/// <summary>A blank placeholder clip named as the scripts ask.</summary>
		public static AudioClip Create (string name, float length = 1f) { return new AudioClip { name = name, length = length }; }
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	/// <summary>Keeps its clip, volume and play state; a clip that does not loop stops after its length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, time;
		public bool loop;
		float startedAt = -1;
		public bool isPlaying {
			get {
				if (startedAt < 0) return false;
				if (!loop && clip != null && Time.time - startedAt >= clip.length - time) startedAt = -1;
				return startedAt >= 0;
			}
		}
		public void Play () { if (clip != null) startedAt = Time.time; }
		public void Stop () { startedAt = -1; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public bool loop;
	}

	public static class Social
	{
		static ISocialPlatform active;
		/// <summary>The engine's default platform until another is set.</summary>
		public static ISocialPlatform Active { get { return active ?? (active = new LocalSocialPlatform ()); } set { active = value; } }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress (string id, double progress, Action<bool> callback) { Active.ReportProgress (id, progress, callback); }
		public static void ShowAchievementsUI () { Active.ShowAchievementsUI (); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate (Action<bool> callback);
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
	}
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress (string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI ();
	}
	/// <summary>The engine's default platform: a local user that signs in at once.</summary>
	public class LocalSocialPlatform : ISocialPlatform, ILocalUser
	{
		public ILocalUser localUser { get { return this; } }
		public bool authenticated { get; private set; }
		public string userName { get { return "Local User"; } }
		public string id { get { return "0"; } }
		public void Authenticate (Action<bool> callback) { authenticated = true; callback (true); }
		public void ReportProgress (string achievementID, double progress, Action<bool> callback) { Debug.Log ("Social.ReportProgress " + achievementID + " " + progress); callback (true); }
		public void ShowAchievementsUI () { Debug.Log ("Social.ShowAchievementsUI"); }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}
}
