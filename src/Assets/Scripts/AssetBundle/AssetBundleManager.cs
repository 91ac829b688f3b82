/*
 * Loads asset bundles from StreamingAssets/AssetBundles/<platform>/, either synchronously or as
 * async requests that are polled each frame, then serves assets and scenes out of the loaded
 * bundles. Init sets the path prefix and reads the platform manifest bundle before any load. A
 * bundle name lives in at most one of two dictionaries: m_AssetBundleRequests while its async load
 * is in flight, then m_LoadedAssetBundles once Update sees the request done and moves it over.
 * LoadAsset, LoadAssetAsync, LoadLevel and LoadLevelAsync only succeed for names already in
 * m_LoadedAssetBundles.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager m_Instance;
    public static AssetBundleManager Instance
    {
        get {
            // Created lazily as a component on GameManager's GameObject, so the Update polling
            // below runs on that object.
            if (m_Instance == null)
            {
                m_Instance = GameManager.Instance.gameObject.AddComponent<AssetBundleManager>();
            }
            return m_Instance;
        }
    }
    /// <summary>
    /// 已经加载的资产Dictionary
    /// </summary>
    Dictionary<AssetBundleNames, LoadedAssetBundle> m_LoadedAssetBundles = new Dictionary<AssetBundleNames, LoadedAssetBundle>();
    /// <summary>
    /// 资产加载TOKEN Dictionary
    /// </summary>
    Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_AssetBundleRequests = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

    /// <summary>
    /// True while any async load started by LoadAssetBundleAsync has not yet been moved to the
    /// loaded set by Update.
    /// </summary>
    public bool IsLoadAseetBundle
    {
        get
        {
            return m_AssetBundleRequests.Count>0;
        }
    }
    /// <summary>
    /// Assetbundles文件夹名
    /// </summary>
    public const string AssetBundlesFodlerName = "AssetBundles";
    /// <summary>
    /// 载入资产的路径
    /// </summary>
    private string m_LoadingAssetPath;
    private  AssetBundleManifest m_AssetBundleManifest;

    /// <summary>
    /// Maps the running player platform to its folder name under AssetBundles; any other platform,
    /// the editor included, yields null.
    /// </summary>
    public static string GetPlatformName()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.IPhonePlayer:
                return "iOS";
            case RuntimePlatform.WebGLPlayer:
                return "WebGL";
            case RuntimePlatform.WindowsPlayer:
                return "Windows";
            case RuntimePlatform.OSXPlayer:
                return "OSX";
            default:
                return null;
        }
    }

    /// <summary>
    /// 获取已经加载好的AssetBundle
    /// </summary>
    /// <param name="AssetBundleName">需要AssetBundle名</param>
    /// <param name="LoadedAssetBundle">返回AssetBundle</param>
    /// <returns>该AssetBundle是否已经加载好了</returns>
    public bool GetLoadedAssetBundle(AssetBundleNames AssetBundleName, out LoadedAssetBundle LoadedAssetBundle)
    {
        LoadedAssetBundle = null;
        if (!m_LoadedAssetBundles.TryGetValue(AssetBundleName, out LoadedAssetBundle))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Builds the prefix that every bundle path is appended to, e.g. on Android
        // <streamingAssetsPath>/AssetBundles/Android/, with a trailing slash so bundle names can
        // be concatenated directly.
        m_LoadingAssetPath = Path.Combine(Application.streamingAssetsPath, AssetBundlesFodlerName);
        m_LoadingAssetPath = Path.Combine(m_LoadingAssetPath, GetPlatformName()) + "/";
        //加载主manifest文件,主manifest文件包含所有ab包信息
        m_AssetBundleManifest = AssetBundle.LoadFromFile(m_LoadingAssetPath +GetPlatformName()).mainAsset as AssetBundleManifest;
    }
	/// <summary>
	/// 异步加载AB包
	/// </summary>
	/// <param name="assetBundleName">Asset bundle name.</param>
	public AssetBundleCreateRequest LoadAssetBundleAsync (AssetBundleNames assetBundleName){
		// Returns null rather than a request when the bundle is already loaded, so callers must
		// treat null as ready.
		if (m_LoadedAssetBundles.ContainsKey (assetBundleName)) {
			return null;
		}
		AssetBundleCreateRequest request;
		// A second call while the first load is in flight returns the same request instead of
		// starting another load.
		if (m_AssetBundleRequests.TryGetValue (assetBundleName, out request)) {
			return request;
		}
		// The enum name becomes the file name, e.g. gamedatas loads <prefix>gamedatas; Update
		// later moves the finished result into m_LoadedAssetBundles.
		request=AssetBundle.LoadFromFileAsync (m_LoadingAssetPath + assetBundleName);
		m_AssetBundleRequests.Add (assetBundleName, request);
		return request;
	}
	/// <summary>
	/// 加载AB包
	/// </summary>
	/// <param name="assetBundleName">Asset bundle name.</param>
	public void LoadAssetBundle(AssetBundleNames assetBundleName)
    {
        //包是否已经被加载过
        if (m_LoadedAssetBundles.ContainsKey(assetBundleName))
        {
            return;
        }
        //是否正在异步加载
        AssetBundleCreateRequest request;
        // Returning here keeps the name from being added now and again by Update, where the second
        // Dictionary.Add would throw.
        if (m_AssetBundleRequests.TryGetValue(assetBundleName, out request))
        {
            return;
        }
        // Blocks until the file is read, so the bundle is usable on return.
        AssetBundle assetBundle = AssetBundle.LoadFromFile(m_LoadingAssetPath + assetBundleName);
        m_LoadedAssetBundles.Add(assetBundleName, new LoadedAssetBundle(assetBundle));
    }

    private void Update()
    {
        // Finished keys are collected first and removed after the loop because a Dictionary cannot
        // be modified while it is being enumerated.
        List<AssetBundleNames> delList = new List<AssetBundleNames>();
        foreach (var item in m_AssetBundleRequests)
        {
            if (item.Value.isDone)
            {
                // Each request moves to the loaded set on the first frame its isDone is seen true.
                m_LoadedAssetBundles.Add(item.Key, new LoadedAssetBundle(item.Value.assetBundle));
                delList.Add(item.Key);
            }
        }
        for (int i = 0; i < delList.Count; i++)
        {
            m_AssetBundleRequests.Remove(delList[i]);
        }
    }

    /// <summary>
    /// 同步载入一个资产
    /// </summary>
    /// <typeparam name="T">资产类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">载入资产名</param>
    /// <returns>返回目标Object</returns>
    public T LoadAsset<T>(AssetBundleNames AssetBundleName, string AssetName) where T : Object
    {
        LoadedAssetBundle LoadedAssetBundle;
        // If the bundle isn't loaded this logs and returns null; if it is loaded but lacks the
        // asset, AssetBundle.LoadAsset's null is returned without a log.
        if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
        {
            return LoadedAssetBundle.m_AssetBundle.LoadAsset<T>(AssetName);
        }
        Debug.LogError("There is no asset with name \"" + AssetName + "\" in loadedAssetBundle " + AssetBundleName);
        return null;
    }
    /// <summary>
    /// 异步载入资产
    /// </summary>
    /// <typeparam name="T">资产类型</typeparam>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="AssetName">资产名</param>
    /// <param name="CallBack">载入完成回调</param>
    /// <returns>LoadAssetOperation</returns>
    public LoadAssetOperationBase LoadAssetAsync<T>(AssetBundleNames AssetBundleName, string AssetName, LoadFinishCallBack CallBack = null) where T : Object
    {
        LoadAssetOperationBase LoadAsset = null;
        LoadedAssetBundle LoadedAssetBundle;
        // Returns null without logging when the bundle isn't loaded; otherwise the operation can
        // be yielded in a coroutine and passes the loaded asset to CallBack when done.
        if (GetLoadedAssetBundle(AssetBundleName, out LoadedAssetBundle))
        {
            LoadAsset = new LoadAssetOperation(LoadedAssetBundle.m_AssetBundle.LoadAssetAsync<T>(AssetName), CallBack);
        }
        return LoadAsset;
    }
    /// <summary>
    /// 载入场景
    /// </summary>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">LoadSceneMode</param>
    public void LoadLevel(AssetBundleNames AssetBundleName, string LevelName, LoadSceneMode LoadMode = LoadSceneMode.Single)
    {
        // The bundle only has to be loaded; SceneManager then finds the scene by name among the
        // scenes it can load.
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(LevelName, LoadMode);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
    }
    /// <summary>
    /// 异步载入场景
    /// </summary>
    /// <param name="AssetBundleName">AssetBundle名</param>
    /// <param name="LevelName">场景名</param>
    /// <param name="LoadMode">LoadSceneMode</param>
    /// <param name="CallBack">载入完成回调</param>
    /// <returns>LoadLevelOperation</returns>
    public LoadOperationBase LoadLevelAsync(AssetBundleNames AssetBundleName, string LevelName , LoadSceneMode LoadMode = LoadSceneMode.Single,System.Action CallBack = null)
    {
        LoadOperationBase LoadLevel = null;
        if (m_LoadedAssetBundles.ContainsKey(AssetBundleName))
        {
            // The scene load starts inside the LoadLevelOperation constructor, so it is already
            // running when this returns; null comes back when the bundle is missing.
            LoadLevel = new LoadLevelOperation(LevelName, LoadMode, CallBack);
        }
        else
        {
            Debug.LogError("There is no AssetBundle with name \"" + AssetBundleName);
        }
        return LoadLevel;
    }
}
