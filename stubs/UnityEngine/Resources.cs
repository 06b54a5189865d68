// Part of the stand-in for the Unity engine: Resources, asset bundles and blank assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".xml", ".txt", ".json", ".bytes" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			if (cache.TryGetValue(key, out Object o) && o != null) return o;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				foreach (string ext in textExtensions)
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file)) return cache[key] = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
				}
			// A TextAsset with no matching file under Resources gives null, as in Unity. Any other
			// type gives a cached blank placeholder from Blank, where Unity would return null for
			// a missing asset.
			if (type == typeof(TextAsset)) return null;
			return cache[key] = Blank(Path.GetFileName(path), type);
		}
		/// <summary>
		/// These return empty arrays and never read the folder, unlike Unity, which returns every
		/// asset under the path.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object { return new T[0]; }
		public static Object[] LoadAll(string path) { return new Object[0]; }
		/// <summary>
		/// Unloading does nothing here, and the returned operation is already finished at progress
		/// 1.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }

		internal static void Clear() { cache.Clear(); }

		// A blank placeholder asset of the type asked for; a prefab carries the game's component named as the asset.
		internal static Object Blank(string name, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject)) return Prefab(name);
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject p = Prefab(name);
				return p.GetComponent(type) ?? (type.IsAbstract ? null : p.AddComponent(type));
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null && type != typeof(TextAsset)) return null;
			var o = type == typeof(TextAsset) ? new TextAsset(new byte[0]) : (Object)Activator.CreateInstance(type);
			o.name = name;
			return o;
		}

		static GameObject Prefab(string name)
		{
			Engine.detached = true;
			try
			{
				Type t = Engine.FindType(name);
				// else the component named by the end of its name (CharacterDamageLabel and BaseDamageLabel carry DamageLabel)
				for (int i = 1; t == null && i < name.Length; i++) if (char.IsUpper(name[i])) t = Engine.FindType(name.Substring(i));
				return Engine.BuildAsset(name, t != null && typeof(MonoBehaviour).IsAssignableFrom(t) ? t : null);
			}
			finally { Engine.detached = false; }
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] data) { this.data = data; }
		public string text { get { return Encoding.UTF8.GetString(data); } }
		public byte[] bytes { get { return data; } }
		public override string ToString() { return text; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; } = 2;
		public virtual int height { get; set; } = 2;
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
		public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
		/// <summary>
		/// The bytes are never decoded, so width and height stay unchanged. The result is true for
		/// any non-empty array, while Unity parses the image and resizes the texture.
		/// </summary>
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		/// <summary>
		/// No pixel data is kept: GetPixel always gives clear, SetPixel drops its value, and
		/// EncodeToPNG gives an empty array, unlike Unity.
		/// </summary>
		public Color GetPixel(int x, int y) { return Color.clear; }
		public void SetPixel(int x, int y, Color c) { }
		public byte[] EncodeToPNG() { return new byte[0]; }
	}

	public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class AudioClip : Object
	{
		public float length { get; set; } = 1;
		public int samples { get; set; }
		public int channels { get; set; } = 2;
		public int frequency { get; set; } = 44100;
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader, where Unity returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; foreach (var p in source.props) props[p.Key] = p.Value; name = source.name; }
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get; set; }
		public Vector2 mainTextureScale { get; set; } = Vector2.one;
		public int renderQueue { get; set; } = 2000;
		/// <summary>
		/// This is true only for properties set on this material, not for those declared by its
		/// shader as in Unity, so a new material reports none.
		/// </summary>
		public bool HasProperty(string n) { return props.ContainsKey(n); }
		public void SetColor(string n, Color c) { props[n] = c; }
		public Color GetColor(string n) { return props.TryGetValue(n, out object v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { props[n] = f; }
		public float GetFloat(string n) { return props.TryGetValue(n, out object v) ? (float)v : 0; }
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { return props.TryGetValue(n, out object v) ? (Texture)v : null; }
		public void SetVector(string n, Vector4 v) { props[n] = v; }
		/// <summary>
		/// Only _MainTex is honoured by these two setters, and other names are dropped, while Unity
		/// applies them to any texture property.
		/// </summary>
		public void SetTextureOffset(string n, Vector2 offset) { if (n == "_MainTex") mainTextureOffset = offset; }
		public void SetTextureScale(string n, Vector2 scale) { if (n == "_MainTex") mainTextureScale = scale; }
	}

	public class AssetBundle : Object
	{
		public Object mainAsset { get { return LoadAsset(name ?? "mainAsset", typeof(GameObject)); } }
		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary) { return new AssetBundleCreateRequest { assetBundle = new AssetBundle(), isDone = true, progress = 1 }; }
		public static AssetBundle CreateFromMemoryImmediate(byte[] binary) { return new AssetBundle(); }
		public static AssetBundle LoadFromMemory(byte[] binary) { return new AssetBundle(); }
		public static AssetBundle CreateFromFile(string path) { return new AssetBundle { name = Path.GetFileNameWithoutExtension(path) }; }
		/// <summary>
		/// This is always true, and LoadAsset never fails, because each name yields a blank asset
		/// from Resources.Blank rather than real contents of the bundle.
		/// </summary>
		public bool Contains(string n) { return true; }
		public Object Load(string n) { return LoadAsset(n, typeof(Object)); }
		public Object Load(string n, Type type) { return LoadAsset(n, type); }
		public T Load<T>(string n) where T : Object { return LoadAsset(n, typeof(T)) as T; }
		public Object LoadAsset(string n) { return LoadAsset(n, typeof(Object)); }
		public T LoadAsset<T>(string n) where T : Object { return LoadAsset(n, typeof(T)) as T; }
		// A model from a bundle is a blank object with its animations, as the game's models are.
		public Object LoadAsset(string n, Type type)
		{
			Object asset = Resources.Blank(Path.GetFileNameWithoutExtension(n), type);
			if (asset is GameObject model) model.AddComponent<Animation>();
			return asset;
		}
		public AssetBundleRequest LoadAsync(string n, Type type) { return new AssetBundleRequest { asset = LoadAsset(n, type), isDone = true, progress = 1 }; }
		public AssetBundleRequest LoadAssetAsync(string n, Type type) { return LoadAsync(n, type); }
		/// <summary>
		/// A bundle here lists no assets, so these all give empty arrays, and Unload does nothing.
		/// </summary>
		public Object[] LoadAll() { return new Object[0]; }
		public Object[] LoadAll(Type type) { return new Object[0]; }
		public Object[] LoadAllAssets() { return new Object[0]; }
		public T[] LoadAllAssets<T>() where T : Object { return new T[0]; }
		public string[] GetAllAssetNames() { return new string[0]; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	public class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
