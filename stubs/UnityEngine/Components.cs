// Stand-in for Unity's built-in components (renderers, text, animator, audio, camera, colliders)
// and Physics.Raycast: they hold what is set on them; art and sound are blank placeholders.
using System;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[NonSerialized] Material instance;
		public Material material => instance ??= new Material();
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public Color startColor = Color.white, endColor = Color.white;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Animator : Behaviour
	{
		public System.Collections.Generic.Dictionary<string, bool> bools = new System.Collections.Generic.Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = (float)lengthSamples / frequency };
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		[NonSerialized] public AudioClip lastOneShot;
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		/// <summary>
		/// Only records the clip and ignores volumeScale, while Unity plays the clip at the source
		/// volume scaled by volumeScale.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) => lastOneShot = clip;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics
	{
		/// <summary>The nearest enabled box of an active object that the ray (along z) crosses.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			// Only BoxColliders are tested, and the ray's direction is ignored and taken as +z,
			// unlike Unity, which tests every collider type along the ray's own direction.
			foreach(BoxCollider box in Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()))
			{
				if(!box.enabled) continue;
				Vector3 scale = box.transform.lossyScale;
				Vector3 c = box.transform.position + Vector3.Scale(box.center, scale);
				Vector3 half = Vector3.Scale(box.size, scale) / 2;
				float near = c.z - Math.Abs(half.z);
				if(Math.Abs(ray.origin.x - c.x) > Math.Abs(half.x) || Math.Abs(ray.origin.y - c.y) > Math.Abs(half.y)) continue;
				if(c.z + Math.Abs(half.z) < ray.origin.z || near >= best) continue;
				best = near;
				hit = new RaycastHit { collider = box, point = new Vector3(ray.origin.x, ray.origin.y, Math.Max(near, ray.origin.z)) };
			}
			return hit.collider != null;
		}
	}

	/// <summary>Orthographic, looking along +z; the aspect follows the screen.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float aspect => (float)Screen.width / Screen.height;
		public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(((p.x - c.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
				((p.y - c.y) / (2 * orthographicSize) + 0.5f) * Screen.height, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), Vector3.forward);
	}
}
