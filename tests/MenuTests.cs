/*
 * Drives the game's menus through the test harness in `Game`, which sets stored prefs, feeds
 * scripted input such as "press", "drag", "wait" and "key", and returns the screen or the events
 * as text. The tests cover the splash, mute, saved progress, the daily gift, the era carousel,
 * locked eras and levels, tips, escape, lives and credits. They also check the static helpers on
 * `MainMenu` and `LocaleManager` directly. Most tests start from a fresh game with prefs passed as
 * key/value pairs, so each one sets up its own state and does not depend on the others.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashLeadsToTheMainMenu()
    {
        Game.start(Game.today, 1);
        Assert.Contains("button Textures/sentill", Game.screen());
        // The splash must have cleared within 5.5 seconds, because the main-menu buttons are
        // expected and the splash texture must be gone.
        Game.run("wait 5.5");
        string menu = Game.screen();
        Assert.Contains("button Buttons/playbg", menu);
        Assert.Contains("button Buttons/ranks", menu);
        Assert.DoesNotContain("Textures/sentill", menu);
    }

    [Fact]
    public void MuteSilencesTheGameAndIsKept()
    {
        Game.mainMenu();
        // Pressing the unmute button still plays its click, and only then is the sound cut. The
        // next press, on help, is expected to make no sound at all.
        Assert.Contains("sound Audio/click", Game.run("press Buttons/unmute"));
        Assert.Equal(0, AudioListener.volume);
        Assert.True(AudioListener.pause);
        Assert.Contains("button Buttons/mute", Game.screen());
        Assert.DoesNotContain("sound", Game.run("press Buttons/help"));
        // After a restart and the splash wait, the button still shows the muted state, so the
        // setting has to be stored rather than held only in memory.
        Game.restart();
        Game.run("wait 5.5");
        Assert.Contains("button Buttons/mute", Game.screen());
    }

    [Fact]
    public void ProgressIsKeptFromOneStartToTheNext()
    {
        // Lives are stored as 5 with a timestamp of now, so no time-based recovery can change them
        // before the final check.
        Game.level(0, 12, "intents_left", 5, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        // Plays level 12 of era 0 to an arrival and quits mid-session. Coins and the level's
        // completion must survive the restart that follows.
        Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 ok", "wait 2", "quit");
        int coins = Game.coins();
        Game.restart();
        Assert.Equal(coins, Game.coins());
        Assert.True(PlayerPrefs.GetInt("LevelComplete_0_12") > 0);
        Assert.Equal(5, MainMenu.intents_left);
    }

    [Fact]
    public void TheDailyGiftGivesCoinsOnceADay()
    {
        Game.start();
        Game.run("wait 5.5");
        Assert.Contains("button Buttons/logingift_getbtn", Game.screen());
        Game.run("press Buttons/logingift_getbtn");
        // A single claim gives 1000 coins, and the claim count is stored so that the restart below
        // no longer shows the gift.
        Assert.Equal(1000, Game.coins());
        Assert.Equal(1, PlayerPrefs.GetInt("GetGiftTimes"));
        Assert.Contains("button Buttons/playbg", Game.screen());
        Game.restart();
        Assert.DoesNotContain("logingift", Game.run("wait 5.5", "show"));
    }

    [Fact]
    public void ErasAreDraggedAndEntered()
    {
        Game.mainMenu();
        // Dragging 700 pixels to the left moves the carousel by one era, and era 2's button is
        // then expected to sit left of x = 400.
        Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2");
        Assert.True(Engine.buttons.First(b => b.Key == "Worlds/era_2").Value.x < 400);
        Game.run("drag 200 300 900 300", "wait 2", "press Worlds/era_1", "wait 1.5");
        string levels = Game.screen();
        Assert.Contains("label Far West", levels);
        // Era 1 is expected to list exactly 24 level buttons.
        Assert.Equal(24, levels.Split('\n').Count(l => l.StartsWith("button Buttons/level")));
    }

    [Fact]
    public void ALockedEraAsksForItsPackOrForCoins()
    {
        Game.mainMenu();
        Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2");
        // Without the era's pack installed, entering era 2 first offers the download.
        Assert.Contains("label This era needs its pack. Download it now?", Game.screen());
        Game.run("press Buttons/no");
        Game.withPack0(() =>
        {
            // With the pack marked loaded and 6000 coins, the era still needs the previous one
            // finished or 5000 coins. After paying, 6000 - 5000 leaves the 1000 coins checked
            // below.
            Game.mainMenu("LoadComplete0", 1, "secret_key", 6000);
            Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2");
            Assert.Contains("label Finish the previous era, or open this one for 5,000 coins.", Game.screen());
            Game.run("press Buttons/1_era", "wait 1", "press Worlds/era_2", "wait 1.5");
            Assert.Equal(1000, Game.coins());
            Assert.Contains("label Steam Age", Game.screen());
        });
    }

    [Fact]
    public void ALevelShowsTheTipsThenTheEraIntroOrTheLevel()
    {
        Game.eraOne();
        Game.run(Game.levelButton(1), "wait 1");
        Assert.Contains("label Tip:", Game.screen());
        // The first level of an era shows a tip, then the era intro scene, and only then the level
        // itself.
        Assert.Contains("scene farwest_intro", Game.run("wait 1.5"));
        Assert.Contains("scene farwest_01", Game.run("wait 2.5"));
        // Once level 1 has a stored completion, level 2 loads its scene straight after the tip,
        // with no intro.
        Game.eraOne("LevelComplete_0_1", 2);
        Assert.Contains("scene farwest_02", Game.run(Game.levelButton(2), "wait 2.5"));
    }

    [Fact]
    public void ALevelShortOfStarsIsBoughtForCoins()
    {
        // Levels 1 to 12 are each stored as 1, which marks them open but, by the star sums tested
        // below, earns no stars. The 5000 coins are exactly the price of level 13.
        object[] prefs = Enumerable.Range(1, 12).SelectMany(n => new object[] { "LevelComplete_0_" + n, 1 }).Concat(new object[] { "secret_key", 5000 }).ToArray();
        Game.eraOne(prefs);
        Game.run(Game.levelButton(13));
        Assert.Contains("label You need more stars. Open this level for 5,000 coins?", Game.screen());
        Game.run("press Buttons/1_era");
        // Paying stores level 13 as 1 and spends all 5000 coins, so the level then loads normally.
        Assert.Equal(1, PlayerPrefs.GetInt("LevelComplete_0_13"));
        Assert.Equal(0, Game.coins());
        Assert.Contains("scene farwest_13", Game.run(Game.levelButton(13), "wait 2.5"));
    }

    [Fact]
    public void ALevelAfterAnUnfinishedOneOffersToOpenAll()
    {
        Game.eraOne();
        Game.run(Game.levelButton(2));
        Assert.Contains("label Finish the previous level first, or open all the levels of this era?", Game.screen());
        // No paid order is queued on the phone stub, so the open-all purchase is expected to fail
        // and level 2 must stay locked at 0.
        Assert.Contains("billing order7: STATE_COMPLETE_FAIL", Game.run("press Buttons/play", "wait 1"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelComplete_0_2"));
    }

    [Fact]
    public void AnErasLevelsPastTheTwentiethOpenLikeTheOthers()
    {
        Game.withPack0(() =>
        {
            // Era index 1 has levels 1 to 20 done. Level 21 is expected to open like the earlier
            // ones, even though it is not finished yet.
            Game.mainMenu(Enumerable.Range(1, 20).SelectMany(n => new object[] { "LevelComplete_1_" + n, 3 })
                .Concat(new object[] { "LoadComplete0", 1, "LevelComplete_0_24", 1 }).ToArray());
            // "Worlds/era_2" is the button for era index 1, since that era's scenes are the steam_
            // ones.
            Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2", "wait 1.5", Game.levelButton(21));
            Assert.Contains("scene steam_21", Game.run("wait 5"));
        });
    }

    [Fact]
    public void TheEraShownWhenTheMenuIsLoadedAgainIsEnteredByOneTap()
    {
        Game.withPack0(() =>
        {
            Game.mainMenu("LoadComplete0", 1, "LevelComplete_0_24", 1, "LevelComplete_1_24", 1);
            // Two drags move the carousel to era 3, the Industrial Age.
            Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "drag 900 300 200 300", "wait 2");
            // The menu loaded again, its carousel still on era 3: a tap enters it and the carousel keeps its place.
            Application.LoadLevel("intro_level");
            // After entering era 3 and backing out, a click at the carousel's centre must enter
            // era 3 again, not the previous era.
            Game.run("wait 1", "press Worlds/era_3", "wait 1.5", "press Buttons/back", "wait 2", "click 640 300", "wait 1.5");
            string levels = Game.screen();
            Assert.Contains("label Industrial Age", levels);
            Assert.DoesNotContain("label Steam Age", levels);
        });
    }

    [Fact]
    public void HelpAndAboutOpenAndGoBack()
    {
        Game.mainMenu();
        Game.run("press Buttons/help");
        Assert.Contains("art Textures/help", Game.screen());
        Game.run("press Buttons/back", "wait 1", "press Buttons/about");
        Assert.Contains("art Textures/about", Game.screen());
        Game.run("press Buttons/back", "wait 1");
        Assert.Contains("button Buttons/playbg", Game.screen());
    }

    [Fact]
    public void EscapeAsksToLeaveAndOkQuits()
    {
        Game.mainMenu();
        Game.run("wait 1", "key escape");
        Assert.Contains("label Do you want to leave the game?", Game.screen());
        // Confirming the leave dialog reports "quit" and sets the engine's quit flag.
        Assert.Contains("quit", Game.run("press Buttons/play"));
        Assert.True(Engine.quit);
        Game.mainMenu();
        // Inside era 2's pack prompt, the first escape closes the prompt and the second asks to
        // leave. Play must then quit instead of starting the pack download scene.
        Game.run("press Buttons/playbg", "wait 1", "drag 900 300 200 300", "wait 2", "press Worlds/era_2", "wait 1.1", "key escape", "wait 1.1", "key escape");
        Assert.DoesNotContain("scene OBB_DOWNLOAD0", Game.run("press Buttons/play"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LivesAreShownAndComeBackOverTime()
    {
        // The saved time is two recovery intervals plus 30 seconds ago, so 3 lives grow by 2 to 5,
        // and a countdown to the next life is still shown.
        string lastTime = DateTime.Now.AddSeconds(-(2 * MainMenu.RecoveryOneIntentLeftTime + 30)).ToString("yyyy-MM-dd H:mm:ss");
        Game.eraOne("intents_left", 3, "intentsLeftLastTime", lastTime);
        Assert.Equal(5, MainMenu.intents_left);
        string menu = Game.screen();
        Assert.Contains("label x 5", menu);
        Assert.Contains("label +1 in ", menu);
        MainMenu.currentLevel = 13;
        // Loading level 13 in era 0 is expected to leave the count at 5.
        MainMenu.loadLevel();
        Game.run("wait 0.1");
        Assert.Equal(5, MainMenu.intents_left);
        // With a day elapsed since the saved time, 3 lives are expected to become 10.
        Game.mainMenu("intents_left", 3, "intentsLeftLastTime", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd H:mm:ss"));
        Assert.Equal(10, MainMenu.intents_left);
    }

    [Fact]
    public void CreditsFollowTheLastLevelOfTheLastEra()
    {
        // Level 24 of era 6 is treated as the last level of the game, so the next level is the
        // credits.
        Game.level(6, 24);
        MainMenu.world_unlocked = true;
        MainMenu.loadNextLevel();
        Game.run("wait 1");
        Assert.Contains("label A Melrotia production", Game.screen());
        Game.run("wait 5");
        Assert.Contains("label Game design", Game.screen());
    }

    [Fact]
    public void NumbersAreGroupedByThrees()
    {
        Game.start();
        Assert.Equal("1,234,567", MainMenu.formatNumber("1234567"));
        Assert.Equal("123,456", MainMenu.formatNumber("123456"));
        Assert.Equal("12", MainMenu.formatNumber("12"));
        // The minus sign is kept outside the digit grouping, so "-600" gets no comma and "-1600"
        // becomes "-1,600".
        Assert.Equal("-600", MainMenu.formatNumber("-600"));
        Assert.Equal("-1,600", MainMenu.formatNumber("-1600"));
    }

    [Fact]
    public void LiteralsFillTheirPlaceholdersAndAMissingKeyIsItself()
    {
        Game.start();
        // Placeholder names and their values are passed as alternating pairs after the key.
        Assert.Equal("You have 6000 coins. Unlock the next levels for 5000 coins?", LocaleManager.getLiteral("UNLOCK_ERA_COINS", "coins", "6000", "price", "5000"));
        Assert.Equal("Level 7", LocaleManager.getLiteral("NIVEL_NUMBER", "nivel", "7"));
        // An unknown key comes back unchanged.
        Assert.Equal("Gus Hill", LocaleManager.getLiteral("Gus Hill"));
    }

    [Fact]
    public void StarsAreCountedForTheEraAndForAll()
    {
        // The expected sums match each stored value less one. Era 0 gives 3 + 0 + 1 = 4, and era
        // 2's level adds 2 for a total of 6.
        Game.start("LevelComplete_0_1", 4, "LevelComplete_0_2", 1, "LevelComplete_0_24", 2, "LevelComplete_2_5", 3);
        MainMenu.currentWorld = 0;
        Assert.Equal(4, MainMenu.countEarnedStars());
        Assert.Equal(6, MainMenu.countTotalEarnedStars());
    }

    [Fact]
    public void TheNextLevelIsLoadedOrTheMenuWhenStarsOrTheEraRunOut()
    {
        Game.start();
        MainMenu.world_unlocked = true;
        MainMenu.currentWorld = 0; MainMenu.currentLevel = 3;
        MainMenu.loadNextLevel();
        // The level number is zero-padded to two digits in the scene name, so level 4 becomes
        // farwest_04.
        Assert.Contains("scene farwest_04", Game.run("wait 0.1"));
        MainMenu.currentLevel = 12;
        MainMenu.loadNextLevel();
        // Level 13 is not open yet, so finishing level 12 returns to the menu.
        Assert.Contains("scene intro_level", Game.run("wait 0.1"));
        PlayerPrefs.SetInt("LevelComplete_0_13", 1);
        MainMenu.currentLevel = 12;
        MainMenu.loadNextLevel();
        Assert.Contains("scene farwest_13", Game.run("wait 0.1"));
        MainMenu.currentLevel = 24;
        MainMenu.loadNextLevel();
        // After the era's 24th level, the menu loads and the current world moves on to era 1.
        Assert.Contains("scene intro_level", Game.run("wait 0.1"));
        Assert.Equal(1, MainMenu.currentWorld);
    }
}
