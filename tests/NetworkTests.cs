/*
 * Runs the staging scene against a local HTTP server from StandInServer and checks two network
 * paths, sending a logs report and downloading asset bundles. Each path is tried first with the
 * server up and then after server.Stop(), where the UI must show a refused connection. startServer
 * sets the WWW_SERVER environment variable to the random port before starting the server, and both
 * tests call it before opening the scene. All waits go through until, which steps Host frames
 * instead of waiting on callbacks.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
    /// <summary>
    /// The reports folder lies inside the shared folder, so GameTest deletes earlier reports and
    /// Directory.GetFiles(reports)[0] can only be this test's report.
    /// </summary>
    private readonly string reports = Path.Combine(folder, "reports");
    private readonly int port = new Random().Next(20000, 40000);

    private HttpListener startServer()
    {
        Environment.SetEnvironmentVariable("WWW_SERVER", "http://127.0.0.1:" + port);
        return StandInServer.Start(port, reports);
    }

    /// <summary>
    /// Polls at most 300 times, each poll being a 0.05 s Host frame plus a 10 ms sleep. It returns
    /// silently on timeout, leaving the failure to the assertion that follows.
    /// </summary>
    private static void until(Func<bool> done)
    {
        for (int i = 0; i < 300 && !done(); i++)
        {
            Host.Frame(0.05f);
            Thread.Sleep(10);
        }
    }

    private static void openStaging(string language)
    {
        PlayerPrefs.SetString("Language", language);
        Scenes.PlayerStaging();
        Host.RunFor(0.5f);
    }

    [Fact]
    public void LogsReportReachesTheServerOrShowsTheError()
    {
        HttpListener server = startServer();
        GameStateSingleton.getInstance().selectActionKey(0, GameState.ActionKeyType.FirstMove, true);
        openStaging("English");
        GameObject.Find("LogDesciptionTxt").GetComponent<UILabel>().text = "broken";
        GameObject.Find("SendLogsBtn").GetComponent<EmailLogs>().sendData();
        until(() => !GameObject.Find("BackgroundImg").GetComponent<SaveGam>().logsCanvas.activeSelf);
        Host.RunFor(0.7f);
        Assert.Equal(1f, GameObject.Find("FeedbackThanks").GetComponent<UIPanel>().alpha, 2);
        string report = File.ReadAllText(Directory.GetFiles(reports)[0]);
        Assert.Contains("desc: broken turn-1 phase-SelectActionKey player-1", report);
        Assert.Contains("log: Android device\n<?xml", report);

        server.Stop();
        openStaging("English");
        GameObject.Find("SendLogsBtn").GetComponent<EmailLogs>().sendData();
        until(() => GameObject.Find("LogsErrorCanvas/Sprite/Label").GetComponent<UILabel>().text != "");
        Host.RunFor(0.5f);
        Assert.Contains("refused", GameObject.Find("LogsErrorCanvas/Sprite/Label").GetComponent<UILabel>().text);
        Assert.Equal(1f, GameObject.Find("LogsErrorCanvas").GetComponent<UIPanel>().alpha, 2);
        // Reachability is off only for the duration of the call, and the label is read with no
        // frame in between, so sendData must set the message before it returns.
        Application.internetReachability = NetworkReachability.NotReachable;
        GameObject.Find("SendLogsBtn").GetComponent<EmailLogs>().sendData();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Assert.Equal("No internet connection", GameObject.Find("LogsErrorCanvas/Sprite/Label").GetComponent<UILabel>().text);
    }

    [Fact]
    public void BundlesDownloadOnceAfterTheLanguageIsChosen()
    {
        HttpListener server = startServer();
        openStaging("");
        Assert.True(GameObject.Find("ChooseLanguage").activeSelf);
        Host.RunFor(1f);
        // One second after the language chooser shows, nothing is cached yet; the bundles only
        // arrive after hideLanguage.
        Assert.False(Caching.IsVersionCached(DownloadMap.pathMaps, 1));
        DownloadMap download = GameObject.Find("BackgroundImg").GetComponent<DownloadMap>();
        download.hideLanguage();
        until(() => Caching.IsVersionCached(DownloadMap.pathSounds, 1) && !download.downloadCanvas.activeSelf);
        Assert.True(Caching.IsVersionCached(DownloadMap.pathMaps, 1));
        Assert.False(download.downloadCanvas.activeSelf);

        // downloadMapIfNeeded returns false for MAP000USA and false while the map's iapID is not
        // owned. It returns true once StoreInventory holds the item.
        Assert.False(download.downloadMapIfNeeded("MAP000USA"));
        AddMapListItem.getMapItem("MAP003CARCASSONNE").iapID = "map3";
        Assert.False(download.downloadMapIfNeeded("MAP003CARCASSONNE"));
        Soomla.Store.StoreInventory.GiveItem("map3", 1);
        Assert.True(download.downloadMapIfNeeded("MAP003CARCASSONNE"));
        AddMapListItem.getMapItem("MAP003CARCASSONNE").iapID = null;
        until(() => Caching.IsVersionCached(DownloadMap.pathCarcassonneMap, 1));

        server.Stop();
        openStaging("English");
        Host.RunFor(3f);
        Assert.Null(GameObject.Find("NoInternet"));
        // With the cache filled, the stopped server shows no NoInternet object. Removing the Cache
        // folder under the persistent folder is what brings the refused text into InternetTxt.
        Directory.Delete(Path.Combine(folder, "Cache"), true);
        openStaging("English");
        until(() => GameObject.Find("InternetTxt") != null);
        Assert.Contains("refused", GameObject.Find("InternetTxt").GetComponent<UILabel>().text);
    }
}
