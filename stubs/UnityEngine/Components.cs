// Stands in for the Unity engine: cameras, renderers, materials, textures, text, GUI boxes, audio and
// legacy particles, with no rendering: each keeps the state that the game reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>An orthographic camera: screen points map onto a plane of orthographicSize half-height.</summary>
	public class Camera : Behaviour
	{
		const float orthographicSize = 5f;
		float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float x = (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect;
			float y = (p.y / Screen.height - 0.5f) * 2f * orthographicSize;
			return transform.position + transform.rotation * new Vector3(x, y, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (l.y / (2f * orthographicSize) + 0.5f) * Screen.height, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
		}
	}

	public class Material : Object
	{
		public Material(string name) { this.name = name; }
		public Texture mainTexture;
	}

	/// <summary>Draws nothing; its bounds are those of a unit mesh under the object's transform.</summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class ParticleRenderer : Renderer { }

	public enum TextureFormat { ARGB32 }

	public class Texture : Object
	{
		public int width { get; internal set; }
		public int height { get; internal set; }
	}

	public class Texture2D : Texture
	{
		internal byte[] pixels;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			this.width = width;
			this.height = height;
			pixels = new byte[width * height * 4];
		}
		public void Apply() { }
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUIText : Behaviour
	{
		public string text = string.Empty;
	}

	/// <summary>A screen box: the transform's x and y place its centre in viewport space, its scale sizes it.</summary>
	public class GUITexture : Behaviour
	{
		public bool HitTest(Vector3 screenPosition)
		{
			Vector3 p = transform.position, s = transform.localScale;
			Rect r = new Rect((p.x - s.x * 0.5f) * Screen.width, (p.y - s.y * 0.5f) * Screen.height, s.x * Screen.width, s.y * Screen.height);
			return r.Contains(screenPosition);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}

	public struct Particle
	{
		public Vector3 position;
		public float size;
	}

	/// <summary>A legacy emitter: Emit makes particles at the object; particles reads and writes a copy.</summary>
	public class ParticleEmitter : Component
	{
		public bool enabled = true;
		public float minEmission, maxEmission;
		Particle[] _particles = new Particle[0];
		public Particle[] particles { get { return (Particle[])_particles.Clone(); } set { _particles = (Particle[])value.Clone(); } }
		public void Emit(int count)
		{
			List<Particle> list = new List<Particle>(_particles);
			for (int i = 0; i < count; i++) list.Add(new Particle { position = transform.position, size = 1f });
			_particles = list.ToArray();
		}
	}
}
