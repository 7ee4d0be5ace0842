using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DownloadTests
{
    [Fact]
    public void AnEraPackIsDownloadedAndItsEraOpens()
    {
        GameServer.Server server = GameServer.Server.start(GlobalData.ServerURL);
        try
        {
            Game.mainMenu("LevelComplete_0_24", 1);
            Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2");
            string download = Game.run("press Buttons/play", "wait 0.5");
            Assert.Contains("scene OBB_DOWNLOAD0", download);
            Assert.Contains("scene intro_level", download);
            // The server answers era pack plus the last path segment, so the file holds the pack's
            // file name.
            Assert.Equal("era pack main.57.com.melrotia.traincrisis_b0.obb", File.ReadAllText(Game.pack0));
            Assert.Equal(1, PlayerPrefs.GetInt("LoadComplete0"));
            Game.run("wait 1", "press Worlds/era_2", "wait 1.5");
            Assert.Contains("label Steam Age", Game.screen());
            Assert.Contains("asset bundle file://" + Game.pack0, Game.restart());
        }
        finally
        {
            server.stop();
            // Removes the written pack so later tests, such as the failed download, start without
            // it.
            File.Delete(Game.pack0);
        }
    }

    [Fact]
    public void AFailedDownloadToastsAndLeavesTheEraLocked()
    {
        // No server is started here, so the request to the loopback address fails.
        Game.mainMenu("LevelComplete_0_24", 1);
        Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2");
        string download = Game.run("press Buttons/play", "wait 0.5");
        Assert.Contains("toast The download failed. Try again later.", download);
        Assert.Contains("scene intro_level", download);
        Assert.False(File.Exists(Game.pack0));
        Assert.Equal(0, PlayerPrefs.GetInt("LoadComplete0"));
        Game.run("wait 1", "press Worlds/era_2");
        Assert.Contains("label This era needs its pack. Download it now?", Game.screen());
    }
}
