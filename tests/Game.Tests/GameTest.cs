using System;
using System.IO;
using System.Linq;
using LocalHttp;
using LocalNotifications;
using SocialSignIn;
using Store;
using UnityEngine;
using ValnevexSdk;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on a fresh engine, fresh stand-ins and an empty save folder.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
        EngineLoop.Reset();
        ValnevexServer.Reset();
        SignInService.Reset();
        StoreService.Reset();
        HttpTable.Clear();
        LocalNotificationCenter.CancelAll();
        UnityEngine.Random.InitState(1);
    }

    // Starts the game as its boot scene does and lets the first screen settle.
    protected void Boot()
    {
        new GameObject("Boot").AddComponent<Boot>();
        EngineLoop.Run(5);
    }

    // The texts shown under an object, in hierarchy order.
    protected static string[] Texts(Component root)
    {
        return root.GetComponentsInChildren<TMPro.TextMeshProUGUI>().Select(t => t.text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }
}
