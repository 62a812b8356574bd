/*
 * Stand-in for the Unity engine (not the engine itself): the plain components and assets the
 * scripts use. Nothing is rendered or simulated beyond what the scripts read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Material : Object { }

	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length { get; private set; }

		public AudioClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; private set; }

		public AnimationClip(string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public struct LayerMask { }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float playingUntil = -1;
		/// <summary>The clip and volume of the latest play: the stand-in's record of what was heard.</summary>
		public AudioClip lastPlayed;
		public float lastVolume;

		public bool isPlaying { get { return Time.realtimeSinceStartup < playingUntil; } }

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1)
		{
			if (clip == null)
				return;
			lastPlayed = clip;
			lastVolume = volumeScale;
			playingUntil = Math.Max(playingUntil, Time.realtimeSinceStartup + clip.length);
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Parameters are only stored. No state machine runs and nothing consumes a trigger, so
		/// after SetTrigger, GetBool of that name reads true until it is overwritten, while Unity
		/// resets a trigger once a transition uses it.
		/// </summary>
		[NonSerialized] Dictionary<string, object> parameters;

		Dictionary<string, object> Parameters { get { return parameters ?? (parameters = new Dictionary<string, object>()); } }

		T Get<T>(string name) { return Parameters.TryGetValue(name, out var v) && v is T t ? t : default(T); }

		public void SetBool(string name, bool value) { Parameters[name] = value; }
		public void SetTrigger(string name) { Parameters[name] = true; }
		public void SetFloat(string name, float value) { Parameters[name] = value; }
		public void SetInteger(string name, int value) { Parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
	}

	[Serializable]
	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1;
		public float time;
		public float length { get { return clip.length; } }
	}

	/// <summary>Legacy animation: one clip plays at a time, and a queued one starts when it ends.</summary>
	public class Animation : Behaviour
	{
		public List<AnimationState> states = new List<AnimationState>();
		[NonSerialized] AnimationState current;
		[NonSerialized] AnimationState queued;
		AnimationClip defaultClip;

		/// <summary>The clip now playing, else the default (first added) clip.</summary>
		public AnimationClip clip
		{
			get { return current != null ? current.clip : defaultClip; }
			set { defaultClip = value; }
		}

		public AnimationState this[string name] { get { return states.FirstOrDefault(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { clip = clip, name = newName });
			if (defaultClip == null)
				defaultClip = clip;
		}

		public bool IsPlaying(string name)
		{
			return current != null && current.name == name;
		}

		public bool Play(string animation)
		{
			current = this[animation];
			queued = null;
			if (current != null)
				current.time = 0;
			return current != null;
		}

		/// <summary>
		/// fadeLength is ignored. The clip switches at once instead of blending over that time as
		/// in Unity.
		/// </summary>
		public void CrossFade(string animation, float fadeLength = 0.3f)
		{
			if (!IsPlaying(animation))
				Play(animation);
		}

		public void CrossFadeQueued(string animation, float fadeLength = 0.3f)
		{
			if (current == null)
				Play(animation);
			else
				queued = this[animation];
		}

		internal override void Tick()
		{
			if (current == null)
				return;
			current.time += Time.deltaTime * current.speed;
			if (current.time >= current.length)
			{
				current = queued;
				queued = null;
				if (current != null)
					current.time = 0;
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider { }

	public class CapsuleCollider : Collider { }

	public class CharacterController : Collider
	{
		/// <summary>
		/// Moves by the whole motion with no collision handling and returns nothing, while Unity's
		/// Move stops at colliders and returns CollisionFlags.
		/// </summary>
		public void Move(Vector3 motion)
		{
			transform.position += motion;
		}
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
		public Vector3 velocity;

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			var away = transform.position - explosionPosition;
			if (away.magnitude > explosionRadius || constraints == RigidbodyConstraints.FreezeAll)
				return;
			// Changes velocity at once by the falloff-scaled force, with no mass. Nothing in this
			// stub moves the body by its velocity, unlike Unity's physics.
			velocity += away.normalized * explosionForce * (1 - away.magnitude / explosionRadius);
		}
	}

	public class NavMeshPath { }

	public static class NavMesh
	{
		/// <summary>The stand-in's mesh is open ground: a straight path always exists.</summary>
		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			return true;
		}
	}

	/// <summary>Walks straight to its destination at its speed, each frame.</summary>
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		public Vector3 destination;
		public Vector3 velocity;
		bool hasDestination;

		public bool isOnNavMesh { get { return enabled && gameObject.activeInHierarchy; } }

		public float remainingDistance
		{
			get { return hasDestination ? Vector3.Distance(transform.position, destination) : 0; }
		}

		public bool SetDestination(Vector3 target)
		{
			destination = target;
			hasDestination = true;
			return true;
		}

		internal override void Tick()
		{
			var away = destination - transform.position;
			var step = speed * Time.deltaTime;
			if (!hasDestination || away.magnitude <= step || step <= 0)
			{
				if (hasDestination && step > 0)
					transform.position = destination;
				velocity = Vector3.zero;
				return;
			}
			velocity = away.normalized * speed;
			transform.position += away.normalized * step;
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}

	public class SkinnedMeshRenderer : Renderer { }
}
