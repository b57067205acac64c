// Stand-in for Unity's engine components (UnityEngine): they only keep what the scripts set or play.
// Written from how the game's scripts call them; not Unity's code.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animation : Behaviour {
		// A stand-in clip plays for this long.
		public const float ClipLength = 0.5f;
		public string lastPlayed;
		double playedAt;

		public bool Play(string animation) {
			lastPlayed = animation;
			playedAt = Engine.Now;
			return true;
		}
		public bool isPlaying { get { return lastPlayed != null && Engine.Now < playedAt + ClipLength; } }
	}

	public class Animator : Behaviour {
		public string lastPlayed;
		public void Play(string stateName) { lastPlayed = stateName; }
	}

	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop, unlike Unity, where it turns false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Texture : Object { }

	public class TextAsset : Object {
		public string text { get; internal set; }
	}

	public class Material : Object {
		readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		public Material(string name) { this.name = name; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) {
			Texture texture;
			return textures.TryGetValue(propertyName, out texture) ? texture : null;
		}
	}

	public class Renderer : Component {
		Material _material;
		public string sortingLayerName = "Default";
		public Material material {
			get { return _material ?? (_material = new Material("Default-Material")); }
			set { _material = value; }
		}
		public bool HasMaterial { get { return _material != null; } }
	}

	public class Light : Behaviour {
		public float intensity = 1f;
		public Color color = Color.white;
	}

	public class Collider : Behaviour { }

	public class ParticleSystem : Component { }

	public class Camera : Behaviour {
		/// <summary>
		/// The ray starts at the screen point itself and points along z, ignoring the camera's
		/// position and projection, unlike Unity.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, new Vector3(0, 0, 1)); }
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Color color = Color.white;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.SocialPlatforms {
	// MainMenu names this namespace; nothing in it is called.
	public interface ISocialPlatform { }
}
