// Stand-in for the Unity 4 engine: the built-in components and assets that the scripts use. Renderers,
// sounds and particles only keep their state; nothing is drawn or heard.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class Sprite : Object
	{
	}

	public class Texture2D : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class Material
	{
		public Color color = Color.white;
		public Texture2D mainTexture;
	}

	public class Renderer : Component
	{
		Material _material;
		public bool enabled = true;
		public string sortingLayerName;
		public int sortingOrder;

		public Material material { get { return _material ?? (_material = new Material()); } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class ParticleSystemRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	/// <summary>
	/// PlayClipAtPoint notes the clip's name in Engine.Sounds for the host to print.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;

		public void Play() { }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Engine.Sounds.Add(clip.name); }
	}

	public class Animator : Behaviour
	{
		public void SetTrigger(string name) { }
	}

	/// <summary>
	/// Plays from its creation (or Play) for Duration seconds of game time, for ever when it loops.
	/// </summary>
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool loop;
		public float Duration = 1;
		float _start;

		public void Play() { _start = Time.timeSinceLevelLoad; }

		public bool isPlaying { get { return loop || Time.timeSinceLevelLoad - _start < Duration; } }

		public bool IsAlive() { return isPlaying; }
	}

	public class Collider2D : Behaviour
	{
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(100, 100);

		internal bool Holds(Vector2 point)
		{
			Vector3 p = transform.position, scale = transform.localScale;
			return Mathf.Abs(point.x - p.x) <= Mathf.Abs(size.x * scale.x) / 2 && Mathf.Abs(point.y - p.y) <= Mathf.Abs(size.y * scale.y) / 2;
		}
	}

	public class MeshCollider : Component
	{
	}

	/// <summary>
	/// An orthographic camera at the origin whose view is the screen: one world unit a pixel.
	/// </summary>
	public class Camera : Behaviour
	{
		public Matrix4x4 projectionMatrix = Matrix4x4.Scale(new Vector3(1, 1, 1));

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go == null ? null : go.GetComponent<Camera>();
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z); }

		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z); }
	}

	/// <summary>
	/// A real HTTP GET, done when the constructor returns.
	/// </summary>
	public class WWW
	{
		static readonly HttpClient _client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };

		public string error { get; private set; }

		public WWW(string url)
		{
			try
			{
				HttpResponseMessage response = _client.GetAsync(url).Result;
				if (!response.IsSuccessStatusCode)
				{
					error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
