/*
 * Base class for every test. Its constructor uses reflection to clear static non-public instance
 * fields in the game and SDK assemblies, then clears PlayerPrefs, installs the tier configs, sends
 * the console to a buffer and builds the scene. Dispose restores the console, destroys the scene
 * root and runs one frame so the destroy takes effect. Tests run one at a time because they share
 * this static state and Console.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using AnyThinkAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets fresh singletons, PlayerPrefs and ad SDK, and the example's scene, which it
/// removes again; what the scripts write to the console is kept in Output.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly Button button;
    readonly StringWriter console = new StringWriter();
    readonly TextWriter originalOut = Console.Out;

    protected SceneTest()
    {
        foreach (Assembly assembly in new[] { typeof(GameMain).Assembly, typeof(ATSDKAPI).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                // Only static non-public fields named instance are cleared. EcpmDataMgr.instance
                // can be set from here and is replaced two lines below.
                type.GetField("instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            }
        }
        PlayerPrefs.DeleteAll();
        UnityEngine.Debug.isDebugBuild = false;
        EcpmDataMgr.instance = new EcpmDataMgr { rewardJson = Program.TierConfig, instlJson = Program.TierConfig };
        Console.SetOut(console);
        button = Program.BuildScene();
    }

    protected string Output
    {
        get { return console.ToString(); }
    }

    protected List<string> Listen(string eventName)
    {
        List<string> heard = new List<string>();
        EventBus.GetInstance().On(eventName, data => heard.Add(data.ToString()));
        return heard;
    }

    public void Dispose()
    {
        Console.SetOut(originalOut);
        GameObject root = GameMain.GetInstance().gameObject;
        root.SetActive(false);
        UnityEngine.Object.Destroy(root);
        Engine.RunFrame(0f);
    }
}
