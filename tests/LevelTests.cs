/*
 * Enters single levels through Game.level, which starts a new run with the given prefs and loads
 * the level straight from the menu, then drives them with host commands. Billing answers unpaid
 * unless Android.Phone.payNextOrder is called first, so most orders here are expected to fail.
 */
using System;
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void TheTutorialOfLevelsSevenAndEightTeachesAProp()
    {
        Game.level(0, 7);
        string screen = Game.screen();
        Assert.Contains("Textures/arrow", screen);
        Assert.Contains("label Tap here to slow the trains down.", screen);
        // Buying the taught prop and entering records Teacher_0_7; speed down 2 then shows as a
        // time scale of 0.7 once the tap starts the level.
        Game.run("press Buttons/speeddown2_0_jx", "press Buttons/play_entergame");
        Assert.Equal(1, PlayerPrefs.GetInt("Teacher_0_7"));
        Game.run("click 640 400");
        Assert.Equal(0.7f, Time.timeScale);
        Game.level(0, 8);
        Assert.Contains("label Tap the hint to see the solution.", Game.screen());
        Game.run("press Buttons/solution_0_jx", "wait 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Teacher_0_8"));
        Assert.Contains("button Buttons/close", Game.screen());
        // With Teacher_0_8 already saved the tutorial is skipped and the plain play button shows.
        Game.level(0, 8, "Teacher_0_8", 1);
        Assert.Contains("button Buttons/play_entergame", Game.screen());
    }

    [Fact]
    public void PropsAreBoughtWithCoinsAndAppliedOnEnteringTheGame()
    {
        // 1300 coins are exactly PropCost's speed down 2, remove black train and remove cars, 300
        // + 500 + 500, so the balance ends at 0 and the 1000-coin hint cannot be bought.
        Game.level(0, 13, "secret_key", 1300);
        Game.run("press Buttons/speeddown2_0", "press Buttons/removeblacktrain_0", "press Buttons/removecar_0");
        Assert.Equal(0, Game.coins());
        Assert.Equal(1, PlayerPrefs.GetInt("Prop_SpeedDown2"));
        Game.run("press Buttons/solution_0");
        Assert.Contains("label Not enough coins! Get the gift pack?", Game.screen());
        Game.run("press Buttons/no", "press Buttons/back", "press Buttons/play_entergame", "click 640 400");
        Assert.Equal(0.7f, Time.timeScale);
        Assert.Null(GameObject.Find("Train2"));
        Assert.Null(GameObject.Find("Car"));
        Assert.NotNull(GameObject.Find("Train1"));
        // Zero lives with a last-life time of now recovers none, so entering offers more trains;
        // that offer orders product 8.
        Game.level(0, 13, "intents_left", 0, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        Game.run("press Buttons/play_entergame");
        Assert.Contains("label You have no trains left. Get 20 more?", Game.screen());
        Assert.Contains("billing order8: STATE_COMPLETE_FAIL", Game.run("press Buttons/addcoins", "wait 1"));
    }

    [Fact]
    public void StartingALevelSpendsALife()
    {
        Game.level(0, 13);
        Game.run("press Buttons/play_entergame");
        Assert.Contains("label Tap to start!", Game.screen());
        Assert.Contains("sound Audio/Rails/Start", Game.run("click 640 400"));
        // A run starts with 10 lives, and the tap that starts the level spends one, in the static
        // and in the prefs.
        Assert.Equal(9, MainMenu.intents_left);
        Assert.Equal(9, PlayerPrefs.GetInt("intents_left"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseResumesRestartsAndGoesBackToTheLevels()
    {
        Game.level(0, 13);
        Game.run("press Buttons/play_entergame", "click 640 400", "wait 1", "press Buttons/pause");
        Assert.Contains("label Paused", Game.screen());
        // Pausing stops time with a time scale of 0; the escape key toggles the pause screen.
        Assert.Equal(0, Time.timeScale);
        Game.run("press Buttons/goon_button");
        Assert.Equal(1, Time.timeScale);
        Game.run("key escape");
        Assert.Contains("label Paused", Game.screen());
        Game.run("key escape");
        Assert.DoesNotContain("label Paused", Game.screen());
        // Reload loads the same level's scene, LevelPath[0] plus 13; backlevels returns to the
        // level selection scene.
        Assert.Contains("scene farwest_13", Game.run("press Buttons/pause", "press Buttons/reload"));
        Game.run("press Buttons/play_entergame", "click 640 400", "wait 1");
        Assert.Contains("scene intro_level", Game.run("press Buttons/pause", "press Buttons/backlevels"));
    }

    [Fact]
    public void AWinGivesStarsCoinsAndAFirstClearsLife()
    {
        Game.level(0, 12);
        Game.run("press Buttons/play_entergame", "click 640 400", "wait 1");
        // Clicks are set after the start so the win counts exactly 3, which keeps 3 stars.
        WorldUpdater.num_clicks = 3;
        Assert.Contains("sound Audio/WinLoose/Level complete con yahoo", Game.run("arrive 1 ok", "wait 2"));
        Assert.Contains("label Level complete!", Game.screen());
        Assert.Equal(3, PlayerPrefs.GetInt("LevelComplete_0_12"));
        Assert.Equal(200, Game.coins());
        // Starting spent one of the 10 lives and the first clear gives it back: 10 - 1 + 1 = 10.
        Assert.Equal(10, MainMenu.intents_left);
        Assert.Contains("scene farwest_13", Game.run("press Buttons/next"));
        Game.level(0, 24);
        Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 ok", "wait 2");
        // Level 24 is the last of era 0's 24 levels in LevelCount, so next only toasts.
        Assert.Contains("toast This is the last level of the era.", Game.run("press Buttons/next"));
    }

    [Fact]
    public void APaidSkipOfAnErasLastLevelPlaysTheFinalCutscene()
    {
        Game.level(0, 24);
        // The next order answers paid, so buying the skip completes level 24, plays the era's
        // final cutscene and then opens the level selection on the next era.
        Android.Phone.payNextOrder();
        InAppPayments.requestPurchase(InAppPayments.buy_coins_6);
        Assert.Contains("scene farwest_final", Game.run("wait 1.5"));
        Assert.Equal(1, PlayerPrefs.GetInt("LevelComplete_0_24"));
        Assert.Contains("scene intro_level", Game.run("wait 2.5"));
        Assert.Equal(1, MainMenu.currentWorld);
    }

    [Fact]
    public void ADerailmentFailsAndTheHintReplaysTheLevelWithItsSolution()
    {
        Game.level(0, 13, "secret_key", 1000);
        // A derailment fails only once tiempo_descarrilado reaches 3, so a second after it no
        // failure screen shows yet.
        Game.run("press Buttons/play_entergame", "click 640 400", "derail 1", "wait 1");
        Assert.DoesNotContain("Try again!", Game.screen());
        Game.run("wait 2");
        Assert.Contains("label Gift pack: 60,000 coins!", Game.screen());
        Game.run("press Buttons/no", "press Buttons/back");
        Assert.Contains("label Try again!", Game.screen());
        // The 1000 coins pay the hint, PropCost's last entry, which saves LevelUseHint_0_13 and
        // reloads the level with the solution's close button; only the failed try's life is spent.
        Assert.Contains("scene farwest_13", Game.run("press Buttons/solution_use"));
        Assert.Equal(0, Game.coins());
        Assert.Equal(1, PlayerPrefs.GetInt("LevelUseHint_0_13"));
        Game.run("wait 0.1");
        Assert.Contains("button Buttons/close", Game.screen());
        Assert.Equal(9, MainMenu.intents_left);
    }

    [Fact]
    public void AWrongStationFailsAndTheSkipIsOrdered()
    {
        Game.level(0, 13, "secret_key", 5000);
        Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 wrong", "wait 0.5");
        Assert.Contains("label Try again!", Game.screen());
        // Skipping orders product 6; unpaid, the level stays uncompleted.
        Assert.Contains("billing order6: STATE_COMPLETE_FAIL", Game.run("press Buttons/skip", "wait 1"));
        Assert.Equal(0, PlayerPrefs.GetInt("LevelComplete_0_13"));
        Game.level(1, 24, "secret_key", 5000);
        Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 wrong", "wait 0.5");
        // Era 1's level 24 is its last, so the skip only toasts.
        Assert.Contains("toast This is the last level of the era.", Game.run("press Buttons/skip"));
        Game.level(0, 13, "secret_key", 5000, "LevelComplete_0_13", 4);
        Game.run("press Buttons/play_entergame", "click 640 400", "arrive 1 wrong", "wait 0.5");
        // A level already completed with 4 is skipped straight back to the level selection and
        // keeps its 4.
        Assert.Contains("scene intro_level", Game.run("press Buttons/skip"));
        Assert.Equal(4, PlayerPrefs.GetInt("LevelComplete_0_13"));
    }

    /// <summary>
    /// Counts the OnMouseDown messages that SolutionRecorder sends to its recorded objects.
    /// </summary>
    public class Switch : MonoBehaviour
    {
        public int clicks;
        public virtual void OnMouseDown() { clicks++; }
    }

    [Fact]
    public void TheHintPlaysTheRecordedSolution()
    {
        Game.start();
        // With isWillTutorial set, the test expects the level to play its recorded solution
        // without spending a life.
        LevelSelection.isWillTutorial = true;
        MainMenu.currentLevel = 13;
        MainMenu.loadLevel();
        Game.run("wait 0.1");
        Switch junction = new GameObject("Junction").AddComponent<Switch>();
        SolutionRecorder solution = GameObject.Find("Main Camera").GetComponent<SolutionRecorder>();
        // Times count from when PlaySolution ran: by the first wait only the 0.5 entry is due, by
        // the second the 1.5 one too, so the junction gets one click, then two.
        solution.times = new[] { 0.5f, 1.5f };
        solution.objects = new[] { junction.gameObject, junction.gameObject };
        Game.run("wait 1");
        Assert.Equal(1, junction.clicks);
        Game.run("wait 1");
        Assert.Equal(2, junction.clicks);
        Assert.Equal(10, MainMenu.intents_left);
    }

    [Fact]
    public void EraOnesFirstLevelsExplainLivesAndTheLastLifeOffersMore()
    {
        Game.level(0, 3);
        Assert.Contains("label Each try spends one train. A train comes back every 6 minutes.", Game.screen());
        Game.run("click 636 457");
        Assert.Contains("label Tap to start!", Game.screen());
        // One life left and no time passed offers more trains before the level; the unpaid order
        // still lets it start.
        Game.level(0, 13, "intents_left", 1, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        Game.run("press Buttons/play_entergame");
        Assert.Contains("label Only one train left! Get 20 more?", Game.screen());
        Assert.Contains("billing order8: STATE_COMPLETE_FAIL", Game.run("press Buttons/addcoins", "wait 1"));
        Assert.Contains("label Tap to start!", Game.screen());
    }

    [Fact]
    public void LevelsNineToElevenPromoteTheDiscountPack()
    {
        Game.level(0, 9);
        Assert.Contains("Textures/zbyz", Game.screen());
        // Levels 9 to 11 show the discount pack; pressing it orders product 5 and hides it, and
        // level 12 shows none.
        Assert.Contains("billing order5: STATE_COMPLETE_FAIL", Game.run("press Buttons/zbyz_0", "wait 1"));
        Assert.DoesNotContain("Textures/zbyz", Game.screen());
        Game.level(0, 12);
        Assert.DoesNotContain("Textures/zbyz", Game.screen());
    }

    [Fact]
    public void AnImminentCollisionWhistles()
    {
        Game.level(0, 13);
        Assert.Contains("sound Audio/pito", Game.run("collide"));
    }

    [Fact]
    public void CheckFinalTellsPlayingFailedAndWon()
    {
        Game.level(0, 13);
        WorldUpdater world = Game.world();
        TrainMovement train = Game.train("Train1");
        // checkFinal gives 0 while playing, 1 on failure and 2 on a win.
        Assert.Equal(0, world.checkFinal());
        train.descarrilado = 1; train.tiempo_descarrilado = 2.9f;
        Assert.Equal(0, world.checkFinal());
        train.tiempo_descarrilado = 3;
        // 2.9 still counts as playing, 3 fails; arriving without finalizado_ok fails too.
        Assert.Equal(1, world.checkFinal());
        train.descarrilado = 0; train.finalizado = true;
        Assert.Equal(1, world.checkFinal());
        train.finalizado_ok = true;
        Assert.Equal(2, world.checkFinal());
        world.targetMoney = 50;
        // A win also needs each target met: targetMoney 50 against 0 gold fails, 50 gold still
        // fails while passengers of kind 2 are 2 of 3, and 3 of 3 wins.
        Assert.Equal(1, world.checkFinal());
        WorldUpdater.gold_earned = 50;
        world.targetPassengers[2] = 3;
        WorldUpdater.passengers_earned[2] = 2;
        Assert.Equal(1, world.checkFinal());
        WorldUpdater.passengers_earned[2] = 3;
        Assert.Equal(2, world.checkFinal());
    }

    [Fact]
    public void StarsStayBetweenNoneAndThree()
    {
        Game.level(0, 13);
        Game.run("press Buttons/play_entergame", "click 640 400");
        WorldUpdater.num_clicks = 0;
        Game.run("arrive 1 ok", "wait 2");
        Assert.Equal(4, PlayerPrefs.GetInt("LevelComplete_0_13"));
        Game.level(0, 14);
        Game.run("press Buttons/play_entergame", "click 640 400");
        WorldUpdater.num_clicks = 9;
        Game.run("arrive 1 ok", "wait 2");
        Assert.Equal(1, PlayerPrefs.GetInt("LevelComplete_0_14"));
    }

    [Fact]
    public void TheNormalSpeedRisesEverySixLevels()
    {
        Game.level(0, 6);
        // By these numbers levels 1 to 6 take TrainNormalSpeed's first entry, 7 to 12 the second
        // and 19 to 24 the last.
        Assert.Equal(1.2f, Game.world().getTrainNormalSpeed());
        MainMenu.currentLevel = 7;
        Assert.Equal(1.4f, Game.world().getTrainNormalSpeed());
        MainMenu.currentLevel = 24;
        Assert.Equal(1.8f, Game.world().getTrainNormalSpeed());
    }

    [Fact]
    public void ALevelGivesBackTheLivesRecoveredSinceTheLastOne()
    {
        Game.start("intents_left", 4, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        // A last-life time two recovery periods and 30 s back returns two whole lives: 4 + 2 = 6,
        // saved to the prefs as well.
        MainMenu.intents_left_last_time = DateTime.Now.AddSeconds(-(2 * MainMenu.RecoveryOneIntentLeftTime + 30)).ToString("yyyy-MM-dd H:mm:ss");
        MainMenu.currentWorld = 0; MainMenu.currentLevel = 13;
        MainMenu.loadLevel();
        Game.run("wait 0.1");
        Assert.Equal(6, MainMenu.intents_left);
        Assert.Equal(6, PlayerPrefs.GetInt("intents_left"));
        Game.start("intents_left", 0, "intentsLeftLastTime", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"));
        // A day back recovers more than the maximum, so the lives stop at 10 and play starts
        // without an offer.
        MainMenu.intents_left_last_time = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd H:mm:ss");
        MainMenu.currentWorld = 0; MainMenu.currentLevel = 13;
        MainMenu.loadLevel();
        Game.run("wait 0.1", "press Buttons/play_entergame");
        Assert.Equal(10, MainMenu.intents_left);
        Assert.Contains("label Tap to start!", Game.screen());
    }
}
