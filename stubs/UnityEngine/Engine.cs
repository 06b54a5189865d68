// Part of the stand-in for the Unity engine: the host API (scene table, frames) and the runtime behind the objects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// One root object of a scene in the host's scene table.
	public sealed class SceneObject
	{
		internal readonly string name;
		internal readonly Type[] components;
		internal readonly Dictionary<string, int> lengths = new Dictionary<string, int>();
		internal readonly List<SceneObject> children = new List<SceneObject>();
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		internal string tag = "Untagged";
		internal bool asset;
		internal int layer;
		internal Vector3 position, euler, scale = Vector3.one;

		public SceneObject(string name, params Type[] components) { this.name = name; this.components = components; }
		public SceneObject Length(string field, int length) { lengths[field] = length; return this; }
		public SceneObject With(params SceneObject[] children) { this.children.AddRange(children); return this; }
		// A value that the scene file holds for a field of the object's components: ids, numbers, string arrays; for a GameObject field, the name of the scene object it refers to.
		public SceneObject Set(string field, object value) { values[field] = value; return this; }
		public SceneObject Tag(string tag) { this.tag = tag; return this; }
		// A prefab that a field holds: an asset, outside the scene (no messages, not found), copied by Instantiate.
		public SceneObject Asset() { asset = true; return this; }
		// The object's layer and its local place, as the scene file holds them.
		public SceneObject Layer(string name) { layer = LayerMask.NameToLayer(name); return this; }
		public SceneObject Place(Vector3 position, Vector3 euler, Vector3 scale) { this.position = position; this.euler = euler; this.scale = scale; return this; }
	}

	public static class Engine
	{
		internal sealed class Invocation
		{
			public MonoBehaviour owner;
			public string name;
			public float due, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, SceneObject[]> scenes = new Dictionary<string, SceneObject[]>();
		static readonly Dictionary<string, SceneObject> assets = new Dictionary<string, SceneObject>();
		internal static int suspend;
		internal static bool detached;
		static string pendingLoad;
		static AsyncOperation pendingAsync;
		static string sceneName = "";
		static int sceneIndex = -1;
		const int PlaceholderDepth = 3;

		public static void AddScene(string name, params SceneObject[] roots)
		{
			if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
			scenes[name] = roots;
		}

		// A prefab whose objects the code looks for (a popup's parts, an area map's Stage_ points): Resources.Load and asset bundles build it as a scene row gives it.
		public static void AddAsset(string name, SceneObject root) { assets[name] = root; }

		// The prefab named so, from the table or blank, carrying the given component.
		internal static GameObject BuildAsset(string name, Type component)
		{
			var built = new List<KeyValuePair<Component, SceneObject>>();
			GameObject g = assets.TryGetValue(name, out SceneObject so) ? Build(so, null, built) : new GameObject(name);
			if (component != null && g.GetComponent(component) == null) built.Add(new KeyValuePair<Component, SceneObject>(g.AddComponent(component), so ?? new SceneObject(name)));
			foreach (var p in built) { SetValues(p); Fill(p.Key, p.Key, p.Value.lengths, Above(p.Key), 0, "", p.Value.values.Keys); }
			fromTable.Clear();
			return g;
		}

		public static void Start(string scene)
		{
			ClearWorld();
			if (RequestLoad(scene)) { pendingLoad = null; LoadNow(scene, false); }
		}

		public static void Reset()
		{
			ClearWorld();
			scenes.Clear();
			assets.Clear();
			sceneOrder.Clear();
			sceneName = "";
			sceneIndex = -1;
			PlayerPrefs.cache = null;
			Resources.Clear();
			Input.Clear();
		}

		public static string SceneName { get { return sceneName; } }

		public static void Step(float deltaTime)
		{
			Time.frameCount++;
			Time.unscaledDeltaTime = deltaTime;
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += deltaTime;
			foreach (MonoBehaviour b in Behaviours())
				if (b.onEnabled && !b.started && !b.destroyed) { b.started = true; Message(b, "Start", null); }
			Time.fixedAccum += Time.deltaTime;
			// At most ten FixedUpdate passes run per Step, and the time left over stays in
			// fixedAccum for later frames, whereas Unity limits catch-up through
			// Time.maximumDeltaTime rather than a count of passes.
			for (int n = 0; Time.fixedAccum >= Time.fixedDeltaTime && n < 10; n++)
			{
				Time.fixedAccum -= Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Each("Update");
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.go.activeInHierarchy) { c.Stop(); coroutines.Remove(c); }
				else if (c.Ready()) c.Step();
			}
			foreach (Invocation i in invokes.ToArray())
			{
				if (!invokes.Contains(i) || i.due > Time.time) continue;
				if (i.rate < 0) invokes.Remove(i); else i.due += Math.Max(i.rate, 1e-4f);
				if (Method(i.owner.GetType(), i.name, null) == null) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.name + " couldn't be called.");
				else Message(i.owner, i.name, null);
			}
			Each("LateUpdate");
			foreach (Coroutine c in coroutines.Where(c => c.wait is WaitForEndOfFrame).ToArray())
				if (!c.done) c.Step();
			foreach (var d in destroyQueue.Where(d => d.Value <= Time.time).ToArray())
			{
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (pendingAsync != null)
			{
				pendingAsync.progress = 0.9f;
				if (pendingAsync.allowSceneActivation) { pendingLoad = pendingAsync.scene; pendingAsync.progress = 1; pendingAsync.isDone = true; pendingAsync = null; }
			}
			if (pendingLoad != null)
			{
				string s = pendingLoad;
				pendingLoad = null;
				LoadNow(s, true);
			}
		}

		static void ClearWorld()
		{
			foreach (GameObject g in objects)
			{
				g.destroyed = true;
				foreach (Component c in g.comps) c.destroyed = true;
			}
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			pendingLoad = null;
			pendingAsync = null;
			suspend = 0;
			Time.Clear();
		}

		// Scenes

		internal static string SceneAt(int index) { return index >= 0 && index < sceneOrder.Count ? sceneOrder[index] : null; }
		internal static int LoadedIndex { get { return sceneIndex; } }
		internal static bool RequestLoad(string name)
		{
			if (name == null || !scenes.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
				return false;
			}
			pendingLoad = name;
			return true;
		}
		internal static AsyncOperation RequestLoadAsync(string name)
		{
			var op = new AsyncOperation { scene = name };
			if (name == null || !scenes.ContainsKey(name)) { RequestLoad(name); return op; }
			pendingAsync = op;
			return op;
		}

		static void LoadNow(string name, bool notify)
		{
			foreach (GameObject r in Roots().Where(r => !r.keep).ToList()) DestroyNow(r);
			sceneName = name;
			sceneIndex = sceneOrder.IndexOf(name);
			var built = new List<KeyValuePair<Component, SceneObject>>();
			var roots = new List<GameObject>();
			suspend++;
			try
			{
				foreach (SceneObject so in scenes[name]) roots.Add(Build(so, null, built));
				foreach (var p in built)
				{
					SetValues(p);
					Fill(p.Key, p.Key, p.Value.lengths, Above(p.Key), 0, "", p.Value.values.Keys);
				}
				fromTable.Clear();
			}
			finally { suspend--; }
			foreach (GameObject r in roots) Activate(r);
			if (notify)
				foreach (MonoBehaviour b in Behaviours())
					if (Method(b.GetType(), "OnLevelWasLoaded", sceneIndex) != null) Message(b, "OnLevelWasLoaded", sceneIndex);
		}

		// The values that the scene table gives for the fields of a scene object's or a prefab's components.
		static void SetValues(KeyValuePair<Component, SceneObject> p)
		{
			// A GameObject field is resolved by calling GameObject.Find on the stored name once
			// every object is built, so it gets whatever that lookup returns for the name; a Unity
			// scene instead stores a reference to one particular object.
			foreach (FieldInfo f in Serialized(p.Key.GetType()).Where(f => p.Value.values.ContainsKey(f.Name)))
				f.SetValue(p.Key, f.FieldType == typeof(GameObject) ? GameObject.Find((string)p.Value.values[f.Name]) : p.Value.values[f.Name]);
		}

		static GameObject Build(SceneObject so, Transform parent, List<KeyValuePair<Component, SceneObject>> built)
		{
			bool was = detached;
			detached |= so.asset;
			var g = new GameObject(so.name) { tag = so.tag, asset = so.asset, layer = so.layer };
			fromTable.Add(g);
			if (parent != null) g.tr.SetParent(parent, false);
			g.tr.localPosition = so.position; g.tr.localEulerAngles = so.euler; g.tr.localScale = so.scale;
			foreach (Type t in so.components) built.Add(new KeyValuePair<Component, SceneObject>(g.AddComponent(t), so));
			foreach (SceneObject c in so.children) Build(c, g.tr, built);
			detached = was;
			return g;
		}

		// The components of a scene object and of the objects above it, nearest last: a field of their type refers back to them.
		static List<Component> Above(Component c)
		{
			var path = new List<Component>();
			for (Transform t = c.transform; t != null; t = t.parent) path.InsertRange(0, t.gameObject.comps.Where(k => k != c && !(k is Transform)));
			path.Add(c);
			return path;
		}

		static bool IsRef(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		// A [Serializable] class of the game's, which Unity creates for a serialized field.
		static bool IsData(Type t) { return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.FullName.StartsWith("System") && t.GetConstructor(Type.EmptyTypes) != null; }

		// A field the scene table gives a value for keeps it: null is a prefab's None for an object of the scene.
		static void Fill(object o, Component c, Dictionary<string, int> lengths, List<Component> path, int depth, string prefix = "", ICollection<string> given = null)
		{
			// Unity leaves an unassigned object field of a scene component null. This stub instead
			// fills empty GameObject, component and List fields with the nearest matching
			// component in the path from Above, or with a child object built for the field. It
			// also sizes empty reference and data arrays from the table's lengths, so the code
			// running here meets fewer nulls and empty arrays than it would in Unity.
			foreach (FieldInfo f in Serialized(o.GetType()))
			{
				Type ft = f.FieldType;
				object cur = f.GetValue(o);
				int n = 0;
				if (lengths != null) lengths.TryGetValue(f.Name, out n);
				if (ft.IsArray && (IsRef(ft.GetElementType()) || IsData(ft.GetElementType()) || typeof(Object).IsAssignableFrom(ft.GetElementType())))
				{
					if (cur != null && ((Array)cur).Length > 0)
					{
						// Unity's serialized array of a data class never holds null: an initializer's empty slots are made.
						for (int i = 0; i < ((Array)cur).Length && IsData(ft.GetElementType()); i++) if (((Array)cur).GetValue(i) == null) ((Array)cur).SetValue(MakeData(c, prefix + f.Name + i, ft.GetElementType(), path, depth, lengths), i);
						continue;
					}
					Array a = Array.CreateInstance(ft.GetElementType(), n);
					// arrays of assets (textures, clips, materials) hold blank assets
					for (int i = 0; i < n; i++) a.SetValue(IsData(ft.GetElementType()) ? MakeData(c, prefix + f.Name + i, ft.GetElementType(), path, depth, lengths) : IsRef(ft.GetElementType()) ? Make(c, prefix + f.Name + i, ft.GetElementType(), path, depth) : Resources.Blank(f.Name + i, ft.GetElementType()), i);
					f.SetValue(o, a);
				}
				else if (IsData(ft))
				{
					// a data field the code made (= new UIImage()) is filled as Unity fills it
					if (depth < PlaceholderDepth && !making.Contains(ft)) { if (cur == null) f.SetValue(o, MakeData(c, prefix + f.Name, ft, path, depth, lengths)); else Fill(cur, c, lengths, path, depth, prefix + f.Name + "."); }
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsRef(ft.GetGenericArguments()[0]))
				{
					var list = (IList)cur ?? (IList)Activator.CreateInstance(ft);
					if (list.Count == 0)
						for (int i = 0; i < n; i++) list.Add(Make(c, prefix + f.Name + i, ft.GetGenericArguments()[0], path, depth));
					f.SetValue(o, list);
				}
				else if (IsRef(ft) && (cur == null || !(Object)cur) && (given == null || !given.Contains(f.Name)))
					f.SetValue(o, Make(c, prefix + f.Name, ft, path, depth));
			}
		}

		// A data object holds its fields on its owner's level; one of its own type inside it is left null. The scene table's lengths reach its arrays.
		static readonly HashSet<Type> making = new HashSet<Type>();
		// The objects the scene table made: the only ones a field takes by name.
		static readonly HashSet<GameObject> fromTable = new HashSet<GameObject>();
		static object MakeData(Component owner, string name, Type type, List<Component> path, int depth, Dictionary<string, int> lengths)
		{
			object d = Activator.CreateInstance(type);
			making.Add(type);
			Fill(d, owner, lengths, path, depth, name + ".");
			making.Remove(type);
			return d;
		}


		static object Make(Component owner, string name, Type type, List<Component> path, int depth)
		{
			if (type != typeof(GameObject))
				for (int i = path.Count - 1; i >= 0; i--)
					if (type.IsInstanceOfType(path[i])) return path[i];
			// Placeholders stop at depth three, and a field below that depth stays null. A
			// Renderer field gets a new MeshRenderer and a Collider field a new BoxCollider, where
			// Unity would leave either field unassigned.
			if (depth >= PlaceholderDepth) return null;
			Type ct = type == typeof(Renderer) ? typeof(MeshRenderer) : type == typeof(Collider) ? typeof(BoxCollider) : type;
			if (ct.IsAbstract || ct == typeof(Component) || ct == typeof(Behaviour) || ct == typeof(MonoBehaviour)) return null;
			// An object that the scene table put under the owner with the field's name is the one the field holds.
			// or under a plain frame of the owner's (a parent that the code reaches through transform.parent)
			Transform given = owner.transform.Find(name);
			foreach (Transform frame in owner.transform.children) if (given == null && frame.go.comps.Count == 1 && fromTable.Contains(frame.go)) given = frame.Find(name);
			if (given != null && !fromTable.Contains(given.gameObject)) given = null;
			detached = !owner.gameObject.inWorld;
			var g = given != null ? given.gameObject : new GameObject(name);
			detached = false;
			g.tr.SetParent(given != null ? given.parent : owner.transform, false);
			if (type == typeof(GameObject)) return g;
			if (type == typeof(Transform)) return g.tr;
			Component c = g.GetComponent(ct) ?? g.AddComponent(ct);
			if (given != null) return c;
			path.Add(c);
			Fill(c, c, null, path, depth + 1);
			path.RemoveAt(path.Count - 1);
			return c;
		}

		static readonly Dictionary<Type, FieldInfo[]> serializedCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, FieldInfo[]> copyCache = new Dictionary<Type, FieldInfo[]>();
		const BindingFlags Declared = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && !f.IsLiteral;
		}
		static FieldInfo[] Serialized(Type type)
		{
			if (serializedCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType) list.AddRange(t.GetFields(Declared).Where(IsSerialized));
			return serializedCache[type] = list.ToArray();
		}
		// Fields an Instantiate copies: the serialized ones of game classes, all of the engine's own components.
		static FieldInfo[] Copied(Type type)
		{
			if (copyCache.TryGetValue(type, out var fs)) return fs;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
				list.AddRange(t.GetFields(Declared).Where(f => !f.IsLiteral && (t.Assembly == typeof(Engine).Assembly || IsSerialized(f))));
			return copyCache[type] = list.ToArray();
		}

		// Objects

		internal static IEnumerable<GameObject> Roots() { return objects.Where(g => !g.destroyed && g.tr.par == null); }

		internal static IEnumerable<Object> Live(Type type)
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				foreach (Component c in g.comps.ToArray())
					if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.comps)
						if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
			return list;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.onEnabled && b.started && !b.destroyed) Message(b, message, null);
		}

		internal static void Awaken(Component c)
		{
			if (suspend > 0 || c.destroyed) return;
			if (!(c is MonoBehaviour b)) { c.awoken = true; return; }
			if (!b.awoken) { b.awoken = true; Message(b, "Awake", null); }
			if (b.enabled && !b.onEnabled && !b.destroyed && b.go.activeInHierarchy) { b.onEnabled = true; Message(b, "OnEnable", null); }
		}

		internal static void Activate(GameObject g)
		{
			if (suspend > 0 || g.destroyed || !g.inWorld || !g.activeInHierarchy) return;
			foreach (Component c in g.comps.ToArray()) Awaken(c);
			foreach (Transform t in g.tr.children.ToArray()) Activate(t.go);
		}

		internal static void Deactivate(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour b)
				{
					if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable", null); }
					StopCoroutines(x => x.owner == b);
				}
			foreach (Transform t in g.tr.children.ToArray())
				if (t.go.self) Deactivate(t.go);
		}

		internal static void SetEnabled(Behaviour b, bool on)
		{
			if (!(b is MonoBehaviour m) || m.onEnabled == on) return;
			m.onEnabled = on;
			Message(m, on ? "OnEnable" : "OnDisable", null);
		}

		internal static void StopCoroutines(Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in coroutines.Where(which).ToArray()) { c.Stop(); coroutines.Remove(c); }
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				Kill(g);
				g.tr.par?.children.Remove(g.tr);
			}
			else if (o is Transform t) Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				Kill(c);
				c.go?.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(GameObject g)
		{
			if (g.destroyed) return;
			foreach (Component c in g.comps.ToArray()) Kill(c);
			foreach (Transform t in g.tr.children.ToArray()) Kill(t.go);
			g.destroyed = true;
			objects.Remove(g);
		}

		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour b)
			{
				if (b.onEnabled) { b.onEnabled = false; Message(b, "OnDisable", null); }
				if (b.awoken) Message(b, "OnDestroy", null);
				StopCoroutines(x => x.owner == b);
				invokes.RemoveAll(i => i.owner == b);
			}
			c.destroyed = true;
		}

		// Copies

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>();
			GameObject copy;
			suspend++;
			try
			{
				copy = CopyTree(src, map);
				copy.name = src.name + "(Clone)";
				copy.tr.localPosition = src.tr.position;
				copy.tr.localRotation = src.tr.rotation;
				foreach (var p in map)
					if (p.Key is Component c && !(c is Transform))
						foreach (FieldInfo f in Copied(c.GetType())) f.SetValue(p.Value, Remap(f.GetValue(c), map));
				if (parent != null) copy.tr.SetParent(parent, false);
				if (position.HasValue) copy.tr.position = position.Value;
				if (rotation.HasValue) copy.tr.rotation = rotation.Value;
			}
			finally { suspend--; }
			Activate(copy);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
		{
			var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			g.self = src.self;
			map[src] = g;
			map[src.tr] = g.tr;
			g.tr.localPosition = src.tr.localPosition;
			g.tr.localRotation = src.tr.localRotation;
			g.tr.localScale = src.tr.localScale;
			foreach (Component c in src.comps)
				if (!c.destroyed && !(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.go = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (Transform t in src.tr.children)
			{
				if (t.go.destroyed || t.go.asset) continue;	// a prefab that a prefab's field holds is an asset of its own
				GameObject cg = CopyTree(t.go, map);
				cg.tr.par = g.tr;
				g.tr.children.Add(cg.tr);
			}
			return g;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			if (v is Array a)
			{
				var r = (Array)a.Clone();
				for (int i = 0; i < r.Length; i++) if (r.GetValue(i) is Object || r.GetValue(i) != null && IsData(r.GetValue(i).GetType())) r.SetValue(Remap(r.GetValue(i), map), i);
				return r;
			}
			// Unity serializes a data class by value: the copy of one that refers into the copied objects gets its own.
			if (v != null && IsData(v.GetType()) && Copied(v.GetType()).Any(f => f.GetValue(v) is Object e && map.ContainsKey(e)))
			{
				object d = Activator.CreateInstance(v.GetType());
				foreach (FieldInfo f in Copied(v.GetType())) f.SetValue(d, Remap(f.GetValue(v), map));
				return d;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Remap(e, map));
				return r;
			}
			// A data object that refers to nothing being copied is returned as it is, so the clone
			// shares that instance with the original, unlike Unity, whose Instantiate always gives
			// the copy its own.
			return v;
		}

		// Messages

		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static MethodInfo Method(Type type, string name, object arg)
		{
			if (!methodCache.TryGetValue((type, name), out var ms))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					list.AddRange(t.GetMethods(Declared).Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1));
				methodCache[(type, name)] = ms = list.ToArray();
			}
			MethodInfo none = ms.FirstOrDefault(m => m.GetParameters().Length == 0);
			MethodInfo one = ms.FirstOrDefault(m => m.GetParameters().Length == 1 && (arg == null ? !m.GetParameters()[0].ParameterType.IsValueType : m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
			return arg == null ? none ?? one : one ?? none;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		// Calls a message method by name; an IEnumerator result runs as a coroutine.
		internal static bool Message(Component target, string name, object arg)
		{
			MethodInfo m = Method(target.GetType(), name, arg);
			if (m == null) return false;
			object r = Invoke(target, m, arg);
			if (r is IEnumerator e && target is MonoBehaviour b && !b.destroyed && b.go.activeInHierarchy) b.StartCoroutine(e);
			return true;
		}

		internal static void Send(IEnumerable<GameObject> targets, string name, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (GameObject g in targets.ToArray())
				if (!g.destroyed && g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour && !c.destroyed) any |= Message(c, name, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		// The game's component class of that name (global namespace), if any.
		internal static Type FindType(string name)
		{
			if (typeCache.TryGetValue(name, out var t)) return t;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				try { t = a.GetTypes().FirstOrDefault(x => x.Name == name && x.Namespace == null && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract); }
				catch (ReflectionTypeLoadException) { }
				if (t != null) break;
			}
			return typeCache[name] = t;
		}
	}
}
