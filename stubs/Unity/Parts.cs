// Stand-in for the Unity engine's built-in components and assets (not rebuilt here): they keep their state; nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		// No renderer: world and screen coordinates are the same.
		public Vector3 WorldToScreenPoint(Vector3 position) => position;
	}

	public class AudioSource : Behaviour
	{
		bool playing;

		public bool mute { get; set; }

		// There is no sound, so a clip plays until it is stopped.
		public bool isPlaying => playing;

		public void Play() => playing = true;

		public void Stop() => playing = false;
	}

	public class AnimationState
	{
		public float speed { get; set; } = 1f;
	}

	// Legacy clip animation: remembers the clip playing (any name is accepted; there are no clips).
	public class Animation : Behaviour
	{
		string current;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public bool Play(string animation)
		{
			current = animation;
			return true;
		}

		public bool IsPlaying(string name) => current == name;

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!states.TryGetValue(name, out state))
				{
					state = new AnimationState();
					states[name] = state;
				}
				return state;
			}
		}
	}

	public class ParticleSystem : Component
	{
		bool playing;

		public bool isPlaying => playing;

		public void Play() => playing = true;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;
	}

	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}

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
		public Texture mainTexture { get; set; }
	}

	// Data assets; the host fills them (from JSON) and registers them.
	public class ScriptableObject : Object
	{
	}
}
