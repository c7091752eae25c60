// Stands in for the engine's assets: Resources.Load from Host.ResourcesFolder, text, blank textures, shaders, materials, audio clips, asset bundles.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        /// <summary>
        /// Reads Host.ResourcesFolder/path plus an extension: ".prefab" (JSON, see PrefabLoader) for a GameObject or a
        /// component type (the component on the prefab's root), ".txt/.json/.xml/.bytes/.inf" for a TextAsset,
        /// ".png/.jpg" for a texture (a blank placeholder). Untyped tries them in that order. Missing gives null.
        /// Any other asset type (Shader, Material, AudioClip) is art, which is a blank placeholder: a plain new
        /// instance named after the path comes back whether or not a file exists.
        /// </summary>
        public static Object Load(string path, Type type)
        {
            if (Host.ResourcesFolder == null) return null;
            string basePath = Path.Combine(Host.ResourcesFolder, path);
            string leaf = Path.GetFileName(path);
            bool any = type == null || type == typeof(Object);
            if (any || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = PrefabLoader.Load(basePath + ".prefab");
                if (go != null && (any || type == typeof(GameObject))) return go;
                if (go != null) return go.components.Find(c => type.IsInstanceOfType(c));
                if (!any) return null;
            }
            if (any || type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".txt", ".json", ".xml", ".bytes", ".inf" })
                    if (File.Exists(basePath + ext)) return new TextAsset(File.ReadAllBytes(basePath + ext)) { name = leaf };
                if (!any) return null;
            }
            if (any || typeof(Texture).IsAssignableFrom(type))
            {
                foreach (string ext in new[] { ".png", ".jpg" })
                    if (File.Exists(basePath + ext)) return new Texture2D(0, 0, TextureFormat.RGB24, false) { name = leaf };
                return null;
            }
            Object art = type == typeof(Material) ? new Material(null) : (Object)Activator.CreateInstance(type, true);
            art.name = leaf;
            return art;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); } }
    }

    public enum TextureFormat { RGB24, ATC_RGBA8 }

    public enum TextureWrapMode { Clamp }

    public class Texture : Object
    {
        public TextureWrapMode wrapMode { get; set; }
    }

    /// <summary>No pixels are kept: art is a blank placeholder.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { }

        /// <summary>Accepts PNG or JPEG data; anything else returns false (and never throws).</summary>
        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 4) return false;
            return (data[0] == 0x89 && data[1] == 'P') || (data[0] == 0xFF && data[1] == 0xD8);
        }
    }

    public class Shader : Object { }

    public class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { }
        public Texture mainTexture { get { Texture t; textures.TryGetValue("_MainTex", out t); return t; } set { textures["_MainTex"] = value; } }
        public void SetTexture(string property, Texture texture) { textures[property] = texture; }
        /// <summary>An unset color reads as white.</summary>
        public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
        public void SetColor(string property, Color color) { colors[property] = color; }
    }

    /// <summary>A bundle holds one prefab: its bytes are a prefab file (see PrefabLoader).</summary>
    public class AssetBundle : Object
    {
        internal static readonly HashSet<string> loaded = new HashSet<string>();
        readonly Object main;
        readonly string key;
        AssetBundle(Object main, string key) { this.main = main; this.key = key; }

        /// <summary>Null when the bytes are not a prefab, or when the same bundle is loaded and not yet unloaded.</summary>
        internal static AssetBundle FromBytes(byte[] data)
        {
            string key = Convert.ToBase64String(data);
            if (loaded.Contains(key)) { Debug.LogError("The AssetBundle can't be loaded because another AssetBundle with the same files is already loaded."); return null; }
            GameObject go = PrefabLoader.FromJson(data);
            if (go == null) return null;
            loaded.Add(key);
            return new AssetBundle(go, key);
        }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] data) { return new AssetBundleCreateRequest(FromBytes(data)); }

        public AssetBundleRequest LoadAllAssetsAsync() { return new AssetBundleRequest(new[] { main }); }

        public Object mainAsset { get { return main; } }

        /// <summary>Loaded assets stay alive either way.</summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; loaded.Remove(key); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle bundle;
        internal AssetBundleCreateRequest(AssetBundle bundle) { this.bundle = bundle; }
        public AssetBundle assetBundle { get { return bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object[] assets;
        internal AssetBundleRequest(Object[] assets) { this.assets = assets; }
        public Object[] allAssets { get { return assets; } }
    }
}
