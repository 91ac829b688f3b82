/*
 * Checks how the game boots. A first launch enters Mission1 and writes the first-run settings, and
 * a second launch waits on the start screen. A damaged Setting file is reported and the game
 * proceeds as on a first launch. AssetBundleManager's load calls are checked both before and after
 * its bundle is loaded.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchStartsMission1()
    {
        // On a first launch, Launch() goes straight into Mission1 and stores FirstGame,
        // LastMission, Mission0 and an InstallTime.
        Launch();
        Assert.Empty(Errors);
        Assert.False(Window<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);
        Assert.True(Window<Window_Common>(WindowName.Window_Common).gameObject.activeSelf);
        Assert.True(Window<Window_Bag>(WindowName.Window_Bag).gameObject.activeSelf);
        MissionBase mission = MissionManager.Instance.m_MissionNow;
        Assert.Equal(MissionName.Mission1, mission.m_MissionName);
        Assert.True(mission.gameObject.activeInHierarchy);
        Assert.Equal("1", Saved("Setting", "FirstGame"));
        Assert.Equal("0", Saved("Setting", "LastMission"));
        Assert.Equal("1", Saved("Setting", "Mission0"));
        Assert.False(string.IsNullOrEmpty(Saved("Setting", "InstallTime")));
    }

    [Fact]
    public void SecondLaunchWaitsOnStartScreen()
    {
        Launch();
        string installTime = Saved("Setting", "InstallTime");
        // The second Launch stops at the start screen without ever creating the common window, and
        // it keeps the InstallTime from the first run.
        Launch();
        Assert.Empty(Errors);
        Assert.True(Window<Window_Start>(WindowName.Window_Start).gameObject.activeSelf);
        Assert.Null(Window<Window_Common>(WindowName.Window_Common));
        Assert.Null(MissionManager.Instance.m_MissionNow);
        Assert.Equal(installTime, Saved("Setting", "InstallTime"));
    }

    [Fact]
    public void CorruptSettingStartsEmpty()
    {
        Directory.CreateDirectory(Save);
        // Unterminated JSON: loading it logs the damage error and shows it as floating text. The
        // game then proceeds as on a first launch and saves FirstGame again.
        File.WriteAllText(Path.Combine(Save, "Setting"), "{\"keys\":[\"FirstGame\"");
        Launch();
        Assert.Contains(Errors, e => e.StartsWith("设置存档损坏！"));
        Assert.True(UIRoot.Instance.m_FloatingText.gameObject.activeInHierarchy);
        Assert.Equal("设置存档损坏！", UIRoot.Instance.m_FloatingText.text);
        Assert.Equal(MissionName.Mission1, MissionManager.Instance.m_MissionNow.m_MissionName);
        Assert.Equal("1", Saved("Setting", "FirstGame"));
    }

    [Fact]
    public void LoaderPublicCalls()
    {
        Launch(false);
        // A new AssetBundleManager is made by hand, so the first calls run with no bundle loaded.
        AssetBundleManager loader = new GameObject("Loader").AddComponent<AssetBundleManager>();
        loader.Init();
        // Before gamedatas is loaded, LoadAsset returns null, LoadLevel only logs an error, and
        // LoadLevelAsync returns null.
        Assert.Null(loader.LoadAsset<TextAsset>(AssetBundleNames.gamedatas, "Language"));
        Assert.Contains(Errors, e => e.Contains("no asset with name \"Language\""));
        loader.LoadLevel(AssetBundleNames.gamedatas, "Level");
        Assert.Contains(Errors, e => e.Contains("no AssetBundle with name \"gamedatas"));
        Assert.Null(loader.LoadLevelAsync(AssetBundleNames.gamedatas, "Level"));

        // LoadAssetBundleAsync returns an operation at once and keeps IsLoadAseetBundle true until
        // the bundle is in. After Run(0.1f) the bundle is registered and the flag is false.
        Assert.NotNull(loader.LoadAssetBundleAsync(AssetBundleNames.gamedatas));
        Assert.True(loader.IsLoadAseetBundle);
        Run(0.1f);
        LoadedAssetBundle bundle;
        Assert.True(loader.GetLoadedAssetBundle(AssetBundleNames.gamedatas, out bundle));
        Assert.False(loader.IsLoadAseetBundle);

        Object loaded = null;
        // Once the bundle is loaded, the asset load reports through its callback and the level
        // operation, run as a coroutine, calls its own callback. A synchronous LoadLevel no longer
        // logs errors; Errors is cleared first so that only these calls count.
        GameManager.Instance.StartCoroutine(loader.LoadAssetAsync<TextAsset>(AssetBundleNames.gamedatas, "BagItems", a => loaded = a));
        bool levelDone = false;
        LoadOperationBase level = loader.LoadLevelAsync(AssetBundleNames.gamedatas, "Level", LoadSceneMode.Single, () => levelDone = true);
        GameManager.Instance.StartCoroutine(level);
        Errors.Clear();
        loader.LoadLevel(AssetBundleNames.gamedatas, "Level");
        Run(0.1f);
        Assert.Contains("M1GreenBadge", ((TextAsset)loaded).text);
        Assert.True(levelDone);
        Assert.Empty(Errors);
    }
}
