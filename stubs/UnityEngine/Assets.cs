// Stand-in for Unity's assets and loading (Resources, TextAsset, Sprite, AssetBundle, AsyncOperation, SceneManager): plain working replacement, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        string m_Text;

        internal TextAsset(string name, string text)
        {
            m_Name = name;
            m_Text = text;
        }

        public string text { get { return m_Text; } }

        // <pathWithoutExtension>.json, else .txt, else null.
        internal static TextAsset Read(string path)
        {
            foreach (string ext in new[] { ".json", ".txt" })
                if (File.Exists(path + ext)) return new TextAsset(Path.GetFileName(path), File.ReadAllText(path + ext));
            return null;
        }
    }

    public sealed class Sprite : Object
    {
        readonly Rect m_Rect;

        internal Sprite(string name, float width, float height)
        {
            m_Name = name;
            m_Rect = new Rect(width, height);
        }

        public Rect textureRect { get { return m_Rect; } }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset)) return TextAsset.Read(Path.Combine(Application.dataPath, "Resources", path)) as T;
            if (type == typeof(GameObject))
            {
                GameObject prefab;
                Engine.s_Prefabs.TryGetValue(path, out prefab);
                return prefab as T;
            }
            if (type != typeof(Sprite) && type != typeof(AudioClip)) return null;
            string key = type.Name + ":" + path;
            Object cached;
            // A Sprite or AudioClip is made for any path, once per type and path, and then reused,
            // and every Sprite is 100 by 100; Unity returns null where no asset exists at the
            // path.
            if (!s_Cache.TryGetValue(key, out cached))
                s_Cache[key] = cached = type == typeof(Sprite) ? new Sprite(path, 100, 100) : (Object)new AudioClip(path);
            return (T)cached;
        }
    }

    public class AsyncOperation
    {
        readonly int m_DoneFrame = Engine.s_Frame + 1;

        internal AsyncOperation()
        {
        }

        // Done on the next frame.
        public bool isDone { get { return Engine.s_Frame >= m_DoneFrame; } }
        public float progress { get { return isDone ? 1f : 0f; } }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        readonly AssetBundle m_Bundle;

        internal AssetBundleCreateRequest(AssetBundle bundle)
        {
            m_Bundle = bundle;
        }

        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object m_Asset;

        internal AssetBundleRequest(Object asset)
        {
            m_Asset = asset;
        }

        public Object asset { get { return m_Asset; } }
    }

    public class AssetBundleManifest : Object
    {
        internal AssetBundleManifest()
        {
        }
    }

    // A bundle is the folder at its path; ".../<Platform>/<Platform>" is the manifest bundle.
    public class AssetBundle : Object
    {
        string m_Folder;
        Object m_MainAsset;
        readonly Dictionary<string, Sprite> m_Sprites = new Dictionary<string, Sprite>();

        internal AssetBundle()
        {
        }

        public Object mainAsset { get { return m_MainAsset; } }

        public static AssetBundle LoadFromFile(string path)
        {
            // A path whose last two names match counts as the manifest bundle and is accepted
            // without checking that anything exists there; Unity returns null for a missing file.
            bool manifest = Path.GetFileName(path) == Path.GetFileName(Path.GetDirectoryName(path));
            if (!manifest && !Directory.Exists(path))
            {
                Debug.LogError("AssetBundle.LoadFromFile: no bundle folder at " + path);
                return null;
            }
            return new AssetBundle { m_Name = Path.GetFileName(path), m_Folder = path, m_MainAsset = manifest ? new AssetBundleManifest() : null };
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest(LoadFromFile(path));
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return Load(typeof(T), name) as T;
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name)
        {
            return new AssetBundleRequest(Load(typeof(T), name));
        }

        Object Load(Type type, string name)
        {
            if (type == typeof(TextAsset)) return TextAsset.Read(Path.Combine(m_Folder, name));
            if (type != typeof(Sprite)) return null;
            Sprite sprite;
            // Any sprite name gives a 100 by 100 sprite that is kept per bundle, and every type
            // other than TextAsset and Sprite gives null; Unity returns null for a name not in the
            // bundle.
            if (!m_Sprites.TryGetValue(name, out sprite)) m_Sprites[name] = sprite = new Sprite(name, 100, 100);
            return sprite;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    // No scene files here: loading changes nothing, and the operation is done on the next frame.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return new AsyncOperation();
        }
    }
}
