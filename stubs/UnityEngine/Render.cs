// Stand-in for Unity's camera, renderers, texts, particles and audio: they keep their values; the
// orthographic camera maps world and screen points.
namespace UnityEngine
{
	/// <summary>An orthographic camera: orthographicSize is half the height of the view in world units.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				var g = GameObject.FindGameObjectWithTag("MainCamera");
				return g == null ? null : g.GetComponent<Camera>();
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			var c = transform.position;
			return new Vector3((p.x - c.x + w) / (2 * w) * Screen.width, (p.y - c.y + h) / (2 * h) * Screen.height, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float h = orthographicSize, w = h * Screen.width / Screen.height;
			var c = transform.position;
			return new Vector3(c.x - w + s.x / Screen.width * 2 * w, c.y - h + s.y / Screen.height * 2 * h, c.z + s.z);
		}
	}

	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class SpriteRenderer : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
		public Vector2 size = new Vector2(1, 1);
		public Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Keeps what it plays: its clip and whether it plays; a one-shot changes neither.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot, float volume = 1f) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
