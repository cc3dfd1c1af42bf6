/*
 * Checks the platform-facing services through their public calls: the Samsung Carnival system with
 * its plugin on and off, texture loading from file URLs, and request retry in the web service.
 * Callbacks append to a shared answers list, so one assertion on that list fixes both which
 * callbacks fired and in what order. Time passes only through Frames, which runs host frames at a
 * chosen step, and the web service test counts executions against that simulated clock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Valbezo;
using Xunit;

public class SamsungCarnivalSystemTests : GameTest
{
    [Fact]
    public void WithThePluginEnabled_EachCallReachesTheDriver_AndAnswersThroughItsCallback()
    {
        SamsungCarnivalSystem system = SamsungCarnivalSystem.Instance;
        // The system's Driver is cast to the Android driver so the test can preload one prize and
        // a current activity for the calls to hand back.
        SamsungCarnivalAndroidDriver driver = (SamsungCarnivalAndroidDriver)system.Driver;
        SamsungCarnivalPrize prize = new SamsungCarnivalPrize();
        SamsungCarnivalActivity activity = new SamsungCarnivalActivity();
        driver.PendingPrizes.Add(prize);
        driver.CurrentActivity = activity;
        List<object> answers = new List<object>();

        system.Initialize(() => answers.Add("initialized"));
        system.Connect((result, prizes) => answers.Add(prizes.Single()));
        system.MarkPrizesDelivered(new List<SamsungCarnivalPrize> { prize }, result => answers.Add(result));
        system.GetCurrentCarnivalActivity((result, current) => answers.Add(current));
        system.RequestCurrentCarnivalActivityCompletion(result => answers.Add(result));

        // Answers follow call order: Connect yields the single preloaded prize, and both
        // MarkPrizesDelivered and the completion request answer Success.
        Assert.Equal(new object[] { "initialized", prize, ESamsungCarnivalResult.Success, activity, ESamsungCarnivalResult.Success }, answers);
        Assert.True(system.IsLoggedIn);
        // Delivering the prize removes it from the driver, and completion clears the current
        // activity.
        Assert.Empty(driver.PendingPrizes);
        Assert.Null(driver.CurrentActivity);
    }

    [Fact]
    public void WithThePluginDisabled_EachCallAnswersErrorAtOnce()
    {
        // The private _buildConfigVariables dictionary of PlatformBridge is read by reflection so
        // the plugin flag can be switched off just for construction.
        Dictionary<string, string> buildConfig = (Dictionary<string, string>)typeof(PlatformBridge)
            .GetField("_buildConfigVariables", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(PlatformBridge.Instance);
        buildConfig["com.valbezo.samsungcarnival"] = "false";
        // The system reads the flag when constructed, so a fresh instance is made through its
        // non-public constructor while the flag is "false"; the flag is then set back to "true" so
        // the shared PlatformBridge is left as other tests expect it.
        SamsungCarnivalSystem system = (SamsungCarnivalSystem)Activator.CreateInstance(typeof(SamsungCarnivalSystem), true);
        buildConfig["com.valbezo.samsungcarnival"] = "true";
        List<object> answers = new List<object>();

        system.Initialize(() => answers.Add("initialized"));
        system.Connect((result, prizes) => answers.AddRange(new object[] { result, prizes }));
        system.MarkPrizesDelivered(new List<SamsungCarnivalPrize>(), result => answers.Add(result));
        system.GetCurrentCarnivalActivity((result, activity) => answers.AddRange(new object[] { result, activity }));
        system.RequestCurrentCarnivalActivityCompletion(result => answers.Add(result));

        ESamsungCarnivalResult error = ESamsungCarnivalResult.Error;
        // Initialize still calls back normally, while every other call answers Error at once, with
        // null for the prize list and for the activity.
        Assert.Equal(new object[] { "initialized", error, null, error, error, null, error }, answers);
        Assert.False(system.IsEnabled || system.IsLoggedIn);
    }
}

public class TextureDownloaderTests : GameTest
{
    [Fact]
    public void AFileUrlGivesItsTexture_AndAMissingOneGivesNull()
    {
        // A unique temp file name keeps repeated runs apart; the three bytes are expected back
        // unchanged as the texture's bytes.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
        File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
        List<Texture2D> textures = new List<Texture2D>();

        foreach (string url in new[] { path, path + ".missing" })
        {
            int answers = textures.Count;
            TextureDownloader.Instance.LoadTextureFromUrl(new Uri(url).AbsoluteUri, textures.Add);
            // Polls up to 500 times, sleeping 10 ms and running a frame each time, so each URL
            // gets about five seconds of wall time; polling stops as soon as the callback adds an
            // entry, even a null one.
            for (int i = 0; i < 500 && textures.Count == answers; i++)
            {
                Thread.Sleep(10);
                Frames(1);
            }
        }

        Assert.Equal(new byte[] { 1, 2, 3 }, textures[0].bytes);
        Assert.Null(textures[1]);
    }
}

public class ValbezoWebServiceTests : GameTest
{
    /// <summary>
    /// Counts how often the service executes it and keeps the failure callback, so the test can
    /// report a failure by hand.
    /// </summary>
    private class Request : IWebRequest
    {
        public int Executions;
        public Action<IWebRequest> OnFailed;

        public void Execute(Action<IWebRequest> onFailed)
        {
            Executions++;
            OnFailed = onFailed;
        }
    }

    [Fact]
    public void AFailedRequestRunsAgainAfterTheConfiguredDelay_UnlessItsTypeIsRemoved()
    {
        Request request = new Request();
        ValbezoWebService.Instance.ExecuteRequest(request);

        request.OnFailed(request);
        // With one-second frames, ten frames leave the request unexecuted and the eleventh runs it
        // again, so the configured retry delay is over ten seconds and no more than eleven.
        Frames(10, 1f);
        Assert.Equal(1, request.Executions);
        Frames(1, 1f);
        Assert.Equal(2, request.Executions);

        request.OnFailed(request);
        // Removing pending requests of this type after a failure cancels the scheduled retry:
        // twelve seconds pass with no new execution.
        ValbezoWebService.Instance.RemovePendingRequestOfType<Request>();
        Frames(12, 1f);
        Assert.Equal(2, request.Executions);
    }
}
