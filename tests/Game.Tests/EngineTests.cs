// Tests of the stand-in for the Unity engine (stubs/UnityEngine).
#pragma warning disable CS0649
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace GameTests.EngineCases
{
	[CollectionDefinition("Engine", DisableParallelization = true)]
	public class EngineCollection { }

	public static class EngineLog
	{
		public static readonly List<string> Lines = new List<string>();
		public static void Add(string s) { Lines.Add(s); }
	}

	public class LifeRecorder : MonoBehaviour
	{
		void Awake() { EngineLog.Add("Awake"); }
		void OnEnable() { EngineLog.Add("OnEnable"); }
		void Start() { EngineLog.Add("Start"); }
		void Update() { EngineLog.Add("Update"); }
		void LateUpdate() { EngineLog.Add("LateUpdate"); }
		void OnDisable() { EngineLog.Add("OnDisable"); }
		void OnDestroy() { EngineLog.Add("OnDestroy"); }
		void OnLevelWasLoaded(int level) { EngineLog.Add("Loaded " + level); }
	}

	public class Waiter : MonoBehaviour
	{
		IEnumerator Start()
		{
			EngineLog.Add("start " + Time.frameCount);
			yield return null;
			EngineLog.Add("null " + Time.frameCount);
			yield return new WaitForSeconds(1);
			EngineLog.Add("seconds " + Time.frameCount);
			yield return new WaitForEndOfFrame();
			EngineLog.Add("eof " + Time.frameCount);
			yield return StartCoroutine(Inner("coroutine"));
			EngineLog.Add("after coroutine " + Time.frameCount);
			yield return Inner("enumerator");
			EngineLog.Add("after enumerator " + Time.frameCount);
		}
		void LateUpdate() { EngineLog.Add("late " + Time.frameCount); }
		IEnumerator Inner(string what)
		{
			yield return null;
			yield return null;
			EngineLog.Add(what + " done " + Time.frameCount);
		}
		public IEnumerator Forever() { while (true) { EngineLog.Add("tick"); yield return null; } }
	}

	public class Receiver : MonoBehaviour
	{
		void Ping() { EngineLog.Add("Ping " + Time.time.ToString("0.0")); }
		void Hit(int n) { EngineLog.Add(name + " Hit " + n); }
	}

	public class Part : MonoBehaviour
	{
		public Owner owner;
		public Sub sub;
	}

	public class Sub : MonoBehaviour
	{
		public Part back;
	}

	public class Owner : MonoBehaviour
	{
		public Part part;
		public GameObject marker;
		public Part[] parts;
		public List<Sub> subs;
		public Part[] empty;
		[SerializeField] Part hidden;
		[NonSerialized] public Part skipped;
		public static Part shared;
		public int number = 7;
		public Part Hidden { get { return hidden; } }
		void Awake() { EngineLog.Add("Owner.Awake part " + (part != null)); }
	}

	public class Holder : MonoBehaviour
	{
		public GameObject child;
		public Holder self;
		public GameObject outside;
		public int n;
		public List<Transform> list;
		void Awake() { EngineLog.Add("Holder.Awake " + name); }
	}

	[Collection("Engine")]
	public class EngineTests
	{
		public EngineTests()
		{
			string dir = Path.Combine(Path.GetTempPath(), "engine-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", dir);
			Engine.Reset();
			EngineLog.Lines.Clear();
		}

		static List<string> Take() { var l = new List<string>(EngineLog.Lines); EngineLog.Lines.Clear(); return l; }

		static string Output(Action a)
		{
			TextWriter old = Console.Out;
			var w = new StringWriter();
			Console.SetOut(w);
			try { a(); } finally { Console.SetOut(old); }
			return w.ToString();
		}

		[Fact]
		public void LifeCycleRunsInUnityOrder()
		{
			var go = new GameObject("a");
			go.AddComponent<LifeRecorder>();
			Assert.Equal(new[] { "Awake", "OnEnable" }, Take());
			Engine.Step(0.1f);
			Assert.Equal(new[] { "Start", "Update", "LateUpdate" }, Take());
			go.SetActive(false);
			Engine.Step(0.1f);
			go.SetActive(true);
			Assert.Equal(new[] { "OnDisable", "OnEnable" }, Take());
			UnityEngine.Object.Destroy(go);
			Assert.True(go != null);
			Engine.Step(0.1f);
			Assert.Equal(new[] { "Update", "LateUpdate", "OnDisable", "OnDestroy" }, Take());
			Assert.True(go == null);
			Assert.False(go);

			var idle = new GameObject("idle");
			idle.SetActive(false);
			idle.AddComponent<LifeRecorder>();
			Assert.Empty(Take());
			idle.SetActive(true);
			Assert.Equal(new[] { "Awake", "OnEnable" }, Take());
		}

		[Fact]
		public void CoroutinesWaitAsUnityDoes()
		{
			new GameObject("w").AddComponent<Waiter>();
			for (int i = 0; i < 12; i++) Engine.Step(0.5f);
			var l = Take().FindAll(s => !s.StartsWith("late"));
			Assert.Equal(new[] { "start 1", "null 2", "seconds 4", "eof 4", "coroutine done 6", "after coroutine 6", "enumerator done 8", "after enumerator 8" }, l);

			var w = new GameObject("f").AddComponent<Waiter>();
			Take();
			Coroutine c = w.StartCoroutine(w.Forever());
			Engine.Step(0.1f);
			w.StopCoroutine(c);
			Engine.Step(0.1f);
			Assert.Equal(2, Take().FindAll(s => s == "tick").Count);
			w.StartCoroutine("Forever");
			UnityEngine.Object.DestroyImmediate(w.gameObject);
			Engine.Step(0.1f);
			Assert.Single(Take().FindAll(s => s == "tick"));
		}

		[Fact]
		public void InvokeAndMessagesReachPrivateMethods()
		{
			var r = new GameObject("parent").AddComponent<Receiver>();
			new GameObject("child").transform.SetParent(r.transform);
			r.transform.GetChild(0).gameObject.AddComponent<Receiver>();
			r.Invoke("Ping", 1);
			Assert.True(r.IsInvoking("Ping"));
			Engine.Step(0.5f);
			Engine.Step(0.5f);
			Assert.Equal(new[] { "Ping 1.0" }, Take());
			r.InvokeRepeating("Ping", 0, 1);
			Engine.Step(0.5f);
			Engine.Step(0.5f);
			Engine.Step(0.5f);
			r.CancelInvoke("Ping");
			Engine.Step(2);
			Assert.Equal(new[] { "Ping 1.5", "Ping 2.0" }, Take());
			Assert.False(r.IsInvoking());

			r.SendMessage("Hit", 3);
			r.BroadcastMessage("Hit", 4);
			r.transform.GetChild(0).SendMessageUpwards("Hit", 5);
			Assert.Equal(new[] { "parent Hit 3", "parent Hit 4", "child Hit 4", "child Hit 5", "parent Hit 5" }, Take());
			Assert.Equal("", Output(() => r.SendMessage("Nothing", SendMessageOptions.DontRequireReceiver)));
			Assert.Contains("SendMessage Nothing has no receiver!", Output(() => r.SendMessage("Nothing")));
		}

		[Fact]
		public void SceneChangeKeepsOnlyDontDestroyOnLoad()
		{
			Engine.AddScene("A", new SceneObject("rootA", typeof(LifeRecorder)).With(new SceneObject("childA")));
			Engine.AddScene("B", new SceneObject("rootB", typeof(Receiver)));
			Engine.Start("A");
			Assert.Equal("A", Engine.SceneName);
			Assert.Equal(new[] { "Awake", "OnEnable" }, Take());
			var kept = new GameObject("kept");
			kept.AddComponent<LifeRecorder>();
			UnityEngine.Object.DontDestroyOnLoad(kept);
			GameObject rootA = GameObject.Find("rootA");
			Assert.NotNull(GameObject.Find("rootA/childA"));
			Engine.Step(0.1f);
			Take();
			Application.LoadLevel("B");
			Assert.Equal("A", Application.loadedLevelName);
			Engine.Step(0.1f);
			Assert.Equal("B", Application.loadedLevelName);
			Assert.True(rootA == null);
			Assert.True(kept != null);
			Assert.NotNull(GameObject.Find("rootB"));
			Assert.Equal(new[] { "Update", "Update", "LateUpdate", "LateUpdate", "OnDisable", "OnDestroy", "Loaded 1" }, Take());

			AsyncOperation op = Application.LoadLevelAsync("A");
			op.allowSceneActivation = false;
			Engine.Step(0.1f);
			Assert.Equal(0.9f, op.progress);
			Assert.Equal("B", Engine.SceneName);
			op.allowSceneActivation = true;
			Engine.Step(0.1f);
			Assert.True(op.isDone);
			Assert.Equal("A", Engine.SceneName);
		}

		[Fact]
		public void UnknownSceneLogsTheErrorAndChangesNothing()
		{
			Engine.AddScene("A", new SceneObject("rootA"));
			Engine.Start("A");
			string output = Output(() => { Application.LoadLevel("Nowhere"); Engine.Step(0.1f); });
			Assert.Contains("Scene 'Nowhere' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.", output);
			Assert.Equal("A", Engine.SceneName);
			Assert.NotNull(GameObject.Find("rootA"));
		}

		[Fact]
		public void SceneFieldsGetPlaceholdersWithBackReferences()
		{
			Engine.AddScene("S", new SceneObject("main", typeof(Owner)).Length("parts", 2).Length("subs", 1));
			Engine.Start("S");
			Assert.Equal(new[] { "Owner.Awake part True" }, Take());
			Owner o = UnityEngine.Object.FindObjectOfType<Owner>();
			Assert.Equal("part", o.part.name);
			Assert.Same(o.transform, o.part.transform.parent);
			Assert.Same(o, o.part.owner);
			Assert.Same(o.part, o.part.sub.back);
			Assert.Equal("marker", o.marker.name);
			Assert.Equal(new[] { "parts0", "parts1" }, Array.ConvertAll(o.parts, p => p.name));
			Assert.Same(o, o.parts[1].owner);
			Assert.Single(o.subs);
			Assert.Empty(o.empty);
			Assert.NotNull(o.Hidden);
			Assert.Null(o.skipped);
			Assert.Null(Owner.shared);
			Assert.Equal(7, o.number);
		}

		[Fact]
		public void InstantiateCopiesTheTreeAndRemapsReferences()
		{
			var outside = new GameObject("outside");
			var root = new GameObject("root");
			var child = new GameObject("kid");
			child.transform.SetParent(root.transform);
			child.transform.localPosition = new Vector3(1, 2, 3);
			Holder h = root.AddComponent<Holder>();
			h.child = child;
			h.self = h;
			h.outside = outside;
			h.n = 5;
			h.list = new List<Transform> { child.transform };
			Take();
			Holder copy = UnityEngine.Object.Instantiate(h);
			Assert.Equal(new[] { "Holder.Awake root(Clone)" }, Take());
			Assert.Equal("root(Clone)", copy.name);
			Assert.Equal(1, copy.transform.childCount);
			Transform kid = copy.transform.Find("kid");
			Assert.NotSame(child.transform, kid);
			Assert.Same(kid.gameObject, copy.child);
			Assert.Same(copy, copy.self);
			Assert.Same(outside, copy.outside);
			Assert.Same(kid, copy.list[0]);
			Assert.Equal(5, copy.n);
			Assert.Equal(new Vector3(1, 2, 3), kid.localPosition);
			var placed = (GameObject)UnityEngine.Object.Instantiate(root, new Vector3(0, 10, 0), Quaternion.identity);
			Assert.Equal(new Vector3(1, 12, 3), placed.transform.Find("kid").position);
		}
	}
}
