// Stand-in for the Unity engine, written from the game scripts' calls: textures, materials,
// renderers, particle systems, lights and audio. They only show or play something in the engine,
// so here they are plain values and flags; missing art is a blank placeholder (a Texture2D with a
// size, an AudioClip with a length).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	/// <summary>A blank placeholder with a size.</summary>
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;

		public Material() { }

		public Material(Material source)
		{
			color = source.color;
			name = source.name;
		}
	}

	/// <summary>
	/// material and materials give this renderer its own copies of the shared materials the first
	/// time they are read, as the engine does, so a change never reaches the prefab's.
	/// </summary>
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material() };
		[NonSerialized] Material[] own;

		public Material[] materials
		{
			get
			{
				if (own == null)
					own = Array.ConvertAll(sharedMaterials, m => new Material(m));
				return own;
			}
		}

		public Material material { get { return materials[0]; } }
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		[NonSerialized] bool playing;
		public bool loop = true;
		public float emissionRate = 10f;
		public float startSize = 1f;

		public bool isPlaying { get { return playing; } }

		public void Play(bool withChildren = true) { ForEach(withChildren, p => p.playing = true); }
		public void Stop(bool withChildren = true) { ForEach(withChildren, p => p.playing = false); }
		public void Clear(bool withChildren = true) { }
		public void Emit(int count) { }

		void ForEach(bool withChildren, Action<ParticleSystem> action)
		{
			if (!withChildren)
			{
				action(this);
				return;
			}
			foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>())
				action(p);
			action(this);
		}
	}

	/// <summary>A blank placeholder with a length in seconds.</summary>
	public class AudioClip : Object
	{
		public float length;
		public int frequency = 44100;

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public static class AudioListener
	{
		/// <summary>Holds every playing source where it is.</summary>
		public static bool pause;
	}

	/// <summary>Plays for its clip's length, or loops; time follows the scaled frame time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float volume = 1f;
		[NonSerialized] bool playing;
		[NonSerialized] float position;

		public bool isPlaying { get { return playing; } }

		public int timeSamples
		{
			get { return clip ? (int)(position * clip.frequency) : 0; }
			set { position = clip ? (float)value / clip.frequency : 0f; }
		}

		/// <summary>Starts from the set position (0 after Stop); a playing source starts over.</summary>
		public void Play()
		{
			if (!clip)
				return;
			if (playing)
				position = 0f;
			playing = true;
		}

		public void Stop()
		{
			playing = false;
			position = 0f;
		}

		internal void Advance(float dt)
		{
			if (!playing || !enabled)
				return;
			position += dt;
			if (position < clip.length)
				return;
			if (loop && clip.length > 0f)
				position %= clip.length;
			else
				Stop();
		}
	}
}
