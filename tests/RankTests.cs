/*
 * Checks the online ranking against a local game server that the tests start and stop themselves.
 * A player's score is their stored level values less one each, which is why one level stored as 4
 * shows a score of 3. Rows are then read back through `AndroidManager`, where column 2 holds the
 * name and column 3 the score.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;
using Xunit;

public class RankTests
{
    static void withServer(Action test)
    {
        // The server is stopped in the finally block, so a failing assertion does not leave it
        // running for later tests.
        GameServer.Server server = GameServer.Server.start(GlobalData.ServerURL);
        try { test(); }
        finally { server.stop(); }
    }

    static void post(string imie, string name, int score)
    {
        // Posts a score straight to the rank endpoint as another player. `EnsureSuccessStatusCode`
        // throws on a non-success reply, so a rejected post fails the test at once.
        new HttpClient().PostAsync(GlobalData.RankURL, new FormUrlEncodedContent(new Dictionary<string, string> {
            { "imie", imie }, { "name", name }, { "score", score.ToString() } })).Result.EnsureSuccessStatusCode();
    }

    [Fact]
    public void TheRankAsksANameThenListsThePlayerMarked()
    {
        withServer(() =>
        {
            Game.mainMenu("LevelComplete_0_1", 4);
            Assert.Contains("dialog player name", Game.run("press Buttons/ranks"));
            // Typing a name closes the dialog and stores the name before the list is shown.
            Assert.Contains("wait view closed", Game.run("type Ann"));
            Assert.Equal("Ann", PlayerPrefs.GetString("MYNAME", string.Empty));
            string rank = Game.screen();
            Assert.Contains("label Ann", rank);
            Assert.Contains("label 3", rank);
            Assert.Equal("1", AndroidManager.GetInstance().getPlayerInfo("toplist", 0, 0));
            Assert.Equal("1", AndroidManager.GetInstance().getPlayerInfo("rangelist", 0, 1));
        });
    }

    [Fact]
    public void ABetterScoreMovesAPlayerUp()
    {
        withServer(() =>
        {
            post("1", "Bob", 5);
            Game.mainMenu("MYNAME", "Ann", "LevelComplete_0_1", 4);
            Game.run("press Buttons/ranks");
            AndroidManager phone = AndroidManager.GetInstance();
            Assert.Equal(2, phone.getPlayersCount("toplist"));
            Assert.Equal("Bob", phone.getPlayerInfo("toplist", 0, 2));
            // Bob's posted 5 beats Ann's 3, so Ann is on row 1 of the range list.
            Assert.Equal("2", phone.getPlayerInfo("rangelist", 1, 1));
            Assert.Equal("1", phone.getPlayerInfo("rangelist", 1, 0));
            // A second level stored as 4 adds 3, taking Ann to 3 + 3 = 6, above Bob's 5.
            PlayerPrefs.SetInt("LevelComplete_0_2", 4);
            Game.run("press Buttons/back", "press Buttons/ranks");
            Assert.Equal("Ann", phone.getPlayerInfo("toplist", 0, 2));
            Assert.Equal("6", phone.getPlayerInfo("toplist", 0, 3));
        });
    }

    [Fact]
    public void TheRankIsReachedFromALevelsFinish()
    {
        withServer(() =>
        {
            Game.level(0, 13);
            Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 ok", "wait 2");
            Assert.Contains("dialog player name", Game.run("press Buttons/ranks"));
            Game.run("type Cleo", "wait 0.1");
            Assert.True(MainMenu.isShowPlayerRank);
            Assert.Contains("label Cleo", Game.screen());
            Game.run("press Buttons/back");
            // Going back from the ranking returns to the level's finish screen, not to the menu.
            Assert.Contains("label Level complete!", Game.screen());
        });
    }

    [Fact]
    public void ADownServerGivesAToastAndNoList()
    {
        // No server is started here, so the rank request has nothing to reach.
        Game.mainMenu("MYNAME", "Ann");
        Assert.Contains("toast Could not get the ranking. Try again later.", Game.run("press Buttons/ranks"));
        Assert.False(MainMenu.isShowPlayerRank);
        Assert.Equal("-1", AndroidManager.GetInstance().getRankInfoResultCode());
        Assert.Equal(0, AndroidManager.GetInstance().getPlayersCount("toplist"));
    }
}
