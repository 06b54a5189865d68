// Part of the stand-in for the Unity engine: plain components that keep the state the game sets and reads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1;
		public float frameRate { get; set; } = 30;
		public WrapMode wrapMode { get; set; }
	}

	public class AnimationState
	{
		internal Animation owner;
		internal float start = -1, t0;
		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; } = 1;
		public WrapMode wrapMode { get; set; }
		public float weight { get; set; } = 1;
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 1; } }
		bool Loops { get { WrapMode w = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode; return w == WrapMode.Loop || w == WrapMode.PingPong || w == WrapMode.ClampForever; } }
		float Elapsed { get { return t0 + (Time.time - start) * speed; } }
		public bool enabled
		{
			get
			{
				if (start < 0) return false;
				if (Loops || (speed >= 0 ? Elapsed < length : Elapsed > 0)) return true;
				start = -1; t0 = 0;
				return false;
			}
			set { if (value) Play(); else Stop(); }
		}
		public float time { get { return enabled ? Elapsed : t0; } set { t0 = value; if (start >= 0) start = Time.time; } }
		public float normalizedTime { get { return time / length; } set { time = value * length; } }
		internal void Play() { if (!enabled) { start = Time.time; if (speed < 0 && t0 <= 0) t0 = length; } }
		internal void Stop() { start = -1; t0 = 0; }
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly List<AnimationState> states = new List<AnimationState>();
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool animatePhysics { get; set; }

		AnimationState State(string n)
		{
			AnimationState s = states.FirstOrDefault(x => x.name == n);
			if (s == null) states.Add(s = new AnimationState { owner = this, name = n, clip = clip != null && clip.name == n ? clip : new AnimationClip { name = n } });
			return s;
		}
		public AnimationState this[string name] { get { return State(name); } }
		public bool isPlaying { get { return states.Any(s => s.enabled); } }
		public bool IsPlaying(string name) { return states.Any(s => s.name == name && s.enabled); }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return Play(); }
		public bool Play(string name) { return Play(name, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored and every other state stops, whatever its layer; Unity's
		/// StopSameLayer stops only the states of the same layer.
		/// </summary>
		public bool Play(string name, PlayMode mode)
		{
			AnimationState s = State(name);
			foreach (AnimationState o in states) if (o != s) o.Stop();
			s.Play();
			return true;
		}
		/// <summary>
		/// Switches at once with no blend; Unity fades the other animations out over fadeLength.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name, mode); }
		public AnimationState CrossFadeQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue) { return PlayQueued(name, queue); }
		public AnimationState CrossFadeQueued(string name, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(name, queue); }
		public AnimationState PlayQueued(string name) { return PlayQueued(name, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string name, QueueMode queue)
		{
			AnimationState s = State(name);
			float end = Time.time;
			if (queue == QueueMode.CompleteOthers)
				foreach (AnimationState o in states) if (o != s && o.enabled) end = Math.Max(end, Time.time + (o.length - o.time) / Math.Max(o.speed, 1e-3f));
			// Play stops the others now, and this state's start moves to when they would have
			// ended; Unity plays a queued copy after they finish.
			Play(name);
			s.start = end;
			return s;
		}
		public void Stop() { foreach (AnimationState s in states) s.Stop(); }
		public void Stop(string name) { states.FirstOrDefault(s => s.name == name)?.Stop(); }
		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }
		public void Rewind(string name) { State(name).time = 0; }
		/// <summary>
		/// Sample and both Blend overloads do nothing here; Unity samples the current states onto
		/// the object and fades a clip's weight.
		/// </summary>
		public void Sample() { }
		public void Blend(string name) { }
		public void Blend(string name, float targetWeight, float fadeLength) { }
		public void AddClip(AnimationClip c, string newName) { State(newName).clip = c; }
		public void RemoveClip(string name) { states.RemoveAll(s => s.name == name); }
		public AnimationClip GetClip(string name) { return State(name).clip; }
		public int GetClipCount() { return states.Count; }
		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool loop { get; internal set; }
		public int nameHash { get { return Animator.StringToHash(state ?? ""); } }
		public bool IsName(string name) { return name == state; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		string state = "";
		float stateStart;
		public float speed { get; set; } = 1;
		public bool applyRootMotion { get; set; }
		/// <summary>
		/// A multiply-by-31 string hash, not Unity's, so its numbers differ from the hashes Unity
		/// gives for the same name.
		/// </summary>
		public static int StringToHash(string name) { unchecked { int h = 0; foreach (char c in name) h = h * 31 + c; return h; } }
		/// <summary>
		/// A trigger stays set until ResetTrigger, and no transitions exist to consume it; Unity
		/// clears it when a transition uses it.
		/// </summary>
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters.Remove(name); }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out object v) && v is float f ? f : 0; }
		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; stateStart = Time.time - normalizedTime; }
		public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
		/// <summary>
		/// length is fixed at 1 and normalizedTime never wraps: it is seconds since Play times
		/// speed; Unity divides by the state's length.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state, length = 1, normalizedTime = (Time.time - stateStart) * speed }; }
	}

	public class ParticleSystem : Component
	{
		float started = -1;
		bool paused;
		public bool loop { get; set; } = true;
		public float duration { get; set; } = 5;
		public float startDelay { get; set; }
		public float playbackSpeed { get; set; } = 1;
		public float emissionRate { get; set; } = 10;
		public bool enableEmission { get; set; } = true;
		public bool playOnAwake { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public Color startColor { get; set; } = Color.white;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public float startLifetime { get; set; } = 5;
		public int particleCount { get { return isPlaying ? 1 : 0; } }
		public float time { get { return started < 0 ? 0 : Time.time - started; } set { started = Time.time - value; } }
		public bool isPlaying { get { return started >= 0 && !paused && (loop || Time.time - started < duration + startDelay); } }
		public bool isStopped { get { return !isPlaying && !paused; } }
		public bool isPaused { get { return paused; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren) { Each(withChildren, p => { if (!p.paused) p.started = Time.time; p.paused = false; }); }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { Each(withChildren, p => { p.started = -1; p.paused = false; }); }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { Each(withChildren, p => p.paused = p.started >= 0); }
		/// <summary>
		/// Clear, Simulate and Emit do nothing here; Unity removes, advances or spawns particles.
		/// </summary>
		public void Clear() { }
		public void Clear(bool withChildren) { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
		/// <summary>
		/// Follows isPlaying only; Unity's IsAlive stays true after Stop while emitted particles
		/// still live.
		/// </summary>
		public bool IsAlive() { return isPlaying; }
		public bool IsAlive(bool withChildren) { return isPlaying; }
		void Each(bool withChildren, Action<ParticleSystem> a) { foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }) a(p); }
	}

	public class AudioSource : Behaviour
	{
		float started = -1;
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public float pitch { get; set; } = 1;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float time { get { return started < 0 ? 0 : Time.time - started; } set { started = Time.time - value; } }
		public bool isPlaying { get { return started >= 0 && clip != null && (loop || (Time.time - started) * Math.Abs(pitch) < clip.length); } }
		public void Play() { started = Time.time; }
		/// <summary>
		/// The delay is ignored; Unity waits that many samples before playing.
		/// </summary>
		public void Play(ulong delay) { started = Time.time; }
		public void PlayDelayed(float delay) { started = Time.time + delay; }
		/// <summary>
		/// Both PlayOneShot overloads and PlayClipAtPoint play nothing and leave isPlaying
		/// unchanged; Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { started = -1; }
		/// <summary>
		/// Pause is the same as Stop here, so time drops to 0; Unity keeps the playback position.
		/// </summary>
		public void Pause() { started = -1; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1;
		public static bool pause { get; set; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				var all = allCameras;
				// Falls back to the lowest-depth enabled camera when none is tagged MainCamera;
				// Unity's Camera.main gives null then.
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}
		/// <summary>
		/// Always main; Unity's Camera.current is the camera rendering at that moment.
		/// </summary>
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Engine.Live(typeof(Camera)).Cast<Camera>().Where(c => c.enabled).OrderBy(c => c.depth).ToArray(); } }
		public float fieldOfView { get; set; } = 60;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0);
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
		public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
		public float aspect { get { return (float)pixelWidth / pixelHeight; } }
		public Texture targetTexture { get; set; }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			if (orthographic) return new Vector3((v.x / (orthographicSize * aspect) + 1) / 2, (v.y / orthographicSize + 1) / 2, v.z);
			float f = 1 / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), z = Math.Abs(v.z) < 1e-6f ? 1e-6f : v.z;
			return new Vector3((v.x * f / aspect / z + 1) / 2, (v.y * f / z + 1) / 2, v.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			float x = p.x * 2 - 1, y = p.y * 2 - 1; Vector3 v;
			if (orthographic) v = new Vector3(x * orthographicSize * aspect, y * orthographicSize, p.z);
			else { float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); v = new Vector3(x * t * aspect * p.z, y * t * p.z, p.z); }
			return transform.position + transform.rotation * v;
		}
		public Vector3 WorldToScreenPoint(Vector3 p) { Vector3 v = WorldToViewportPoint(p); return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z); }
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		public Ray ViewportPointToRay(Vector3 p)
		{
			Vector3 a = ViewportToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(a, orthographic ? transform.forward : a - transform.position);
		}
		public void Render() { }
	}

	public class Renderer : Component
	{
		Material[] mats = new Material[0];
		bool copied;
		public bool enabled { get; set; } = true;
		/// <summary>
		/// True whenever enabled and active; Unity's isVisible needs some camera to see the
		/// renderer.
		/// </summary>
		public bool isVisible { get { return enabled && go.activeInHierarchy; } }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public Material sharedMaterial { get { return mats.FirstOrDefault(); } set { mats = value == null ? new Material[0] : new[] { value }; copied = false; } }
		public Material[] sharedMaterials { get { return mats; } set { mats = value ?? new Material[0]; copied = false; } }
		public Material material
		{
			get { if (mats.Length == 0) { mats = new[] { new Material() }; copied = true; } return materials[0]; }
			set { sharedMaterial = value; copied = true; }
		}
		public Material[] materials
		{
			get { if (!copied) { mats = mats.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray(); copied = true; } return mats; }
			set { mats = value ?? new Material[0]; copied = true; }
		}
		/// <summary>
		/// A box of the object's lossy scale at its position; Unity bounds the mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[2];
		public bool useWorldSpace { get; set; } = true;
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetPosition(int index, Vector3 p) { points[index] = p; }
		public Vector3 GetPosition(int index) { return points[index]; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public float startWidth { get; set; } = 1;
		public float endWidth { get; set; } = 1;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		internal virtual bool Hit(Ray ray, float radius, out float distance)
		{
			Bounds b = bounds;
			b.extents += Vector3.one * radius;
			if (b.Contains(ray.origin)) { distance = 0; return false; }
			return b.IntersectRay(ray, out distance);
		}
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!Hit(ray, 0, out float d) || d > maxDistance) return false;
			// The normal is the reverse of the ray's direction, here and in Physics casts; Unity
			// gives the surface normal.
			hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
			return true;
		}
		protected Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
		protected float MaxScale { get { Vector3 s = Abs(transform.lossyScale); return Math.Max(s.x, Math.Max(s.y, s.z)); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		/// <summary>
		/// Axis-aligned, ignoring the object's rotation; Unity tests the rotated box.
		/// </summary>
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size)); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (radius * MaxScale * 2)); } }
		internal override bool Hit(Ray ray, float extra, out float distance)
		{
			Vector3 c = transform.TransformPoint(center), o = ray.origin - c;
			float r = radius * MaxScale + extra, b = Vector3.Dot(o, ray.direction), q = o.sqrMagnitude - r * r, disc = b * b - q;
			distance = 0;
			if (q <= 0 || disc < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			return distance >= 0;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2;
		public int direction { get; set; } = 1;
		/// <summary>
		/// The capsule is tested as the axis-aligned box around it, with no rounded ends; Unity
		/// tests the capsule itself.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 size = Vector3.one * (radius * 2);
				size[direction] = Math.Max(height, radius * 2);
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(Abs(transform.lossyScale), size));
			}
		}
	}

	/// <summary>
	/// Has no mesh: its bounds are a point at the object's position; Unity tests the mesh.
	/// </summary>
	public class MeshCollider : Collider { }

	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	[Flags]
	public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public bool detectCollisions { get; set; } = true;
		public RigidbodyConstraints constraints { get; set; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public void MovePosition(Vector3 p) { transform.position = p; }
		public void MoveRotation(Quaternion r) { transform.rotation = r; }
		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		/// <summary>
		/// Acceleration falls into the last branch and is divided by mass; Unity's Acceleration
		/// ignores mass.
		/// </summary>
		public void AddForce(Vector3 f, ForceMode mode) { velocity += mode == ForceMode.VelocityChange ? f : mode == ForceMode.Impulse ? f / mass : f / mass * Time.fixedDeltaTime; }
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { }
		public bool IsSleeping() { return velocity == Vector3.zero; }
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }
	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Light : Behaviour
	{
		public LightType type { get; set; } = LightType.Point;
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1;
		public float range { get; set; } = 10;
		public float spotAngle { get; set; } = 30;
		public LightShadows shadows { get; set; }
		public int cullingMask { get; set; } = -1;
	}

	public class Font : Object { }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }

	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1;
		public TextAnchor anchor { get; set; }
		public TextAlignment alignment { get; set; }
		public Font font { get; set; }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5, AllLayers = -1, IgnoreRaycastLayer = 4;
		public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

		static bool Cast(Ray ray, float radius, out RaycastHit hit, float maxDistance, int layerMask)
		{
			hit = new RaycastHit();
			float best = maxDistance;
			bool any = false;
			foreach (Collider c in Engine.Live(typeof(Collider)))
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (c.Hit(ray, radius, out float d) && d <= best)
				{
					best = d; any = true;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d), normal = -ray.direction };
				}
			}
			return any;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction) { return Raycast(new Ray(origin, direction), out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(new Ray(origin, direction), out RaycastHit h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out RaycastHit h, maxDistance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask); }
		public static bool Raycast(Ray ray) { return Raycast(ray, out RaycastHit h, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance) { return Raycast(ray, out RaycastHit h, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { return Raycast(ray, out RaycastHit h, maxDistance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray, 0, out hitInfo, maxDistance, layerMask); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) { return Cast(new Ray(origin, direction), radius, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, DefaultRaycastLayers); }
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(new Ray(origin, direction), radius, out hitInfo, maxDistance, layerMask); }
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray, radius, out hitInfo, maxDistance, layerMask); }
	}

	public struct LayerMask
	{
		// Unity's layers, then the project's that its code uses by number: the field 9, the characters' touch 14 (its name unknown), the bases 24; the others free.
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "", "FieldBase", "", "", "", "", null, "", "", "", "", "", "", "", "", "", "Base" };
		public int value { get; set; }
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		// The project's other layers are taken as defined, each in the next free slot from 8.
		public static int NameToLayer(string name)
		{
			if (string.IsNullOrEmpty(name)) return -1;
			int i = names.IndexOf(name);
			if (i >= 0) return i;
			// Unity gives -1 for a name no layer has; here the name keeps its new slot for later
			// calls, so GetMask includes it.
			if ((i = names.IndexOf("", 8)) > 0) { names[i] = name; return i; }
			if (names.Count >= 32) return -1;
			names.Add(name);
			return names.Count - 1;
		}
		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Count ? names[layer] ?? "" : ""; }
		public static int GetMask(params string[] layerNames) { int m = 0; foreach (string n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; } return m; }
	}
}
