/*
 * Plays the game through Host by typed commands and checks both the screen text Host returns and
 * the state behind it. The constructor points Application.persistentDataPath at a new temporary
 * folder, captures console output and calls Host.Load; Dispose deletes the folder. Restart edits
 * Gm.saveData, saves it and loads again, so a test can start from any save. Assertions read the
 * returned text, the captured log and fields of the GameManager and Player singletons. Parallel
 * runs are off because the console writer, the save path and the engine's lists are shared by the
 * whole process.
 */
using GameD;
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job played through the scene that the start builds, by the commands a player types.</summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own empty save folder.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Set before Host.Load, so the game's save is read from and written to this test's folder.
        Application.persistentDataPath = dir;
        // Everything the game writes to the console collects here, which is where the checks look
        // for lines such as "[ad] rewarded".
        Console.SetOut(output);
        Host.Load();
    }

    public void Dispose() => Directory.Delete(dir, true);

    static GameManager Gm => SingleMono<GameManager>.Instance;
    static Player Player => SingleMono<Player>.Instance;
    /// <summary>
    /// Checks the window's own active flag only, so a window counts as shown even if a parent is
    /// hidden.
    /// </summary>
    static bool Shown<T>() where T : GameWindowBase<T> => SingleMono<T>.Instance.gameObject.activeSelf;
    /// <summary>
    /// Runs each command in order and keeps only the text the last one returns; with no commands
    /// the result is empty.
    /// </summary>
    static string Do(params string[] commands) => commands.Aggregate("", (_, c) => Host.Do(c));

    /// <summary>Changes the save and starts the program again on it.</summary>
    static void Restart(Action<SaveData> change)
    {
        // The change lands on the current save, so values set by an earlier Restart in the same
        // test stay unless overwritten, as the second DieOnLevel2 call relies on.
        change(Gm.saveData);
        Gm.saveData.Save();
        Host.Load();
    }

    /// <summary>A returning player (tutorial done) on level 2, whose first map has a stone at 180°.</summary>
    static void DieOnLevel2(int money = 0)
    {
        Restart(sd => { sd.newPlayerHelpFin = true; sd.curLevel = 2; sd.Money = money; });
        // The tests that call this expect the relive countdown to be up after these 1.6 seconds of
        // play.
        Do("PlayGame", "wait 1.6");
    }

    [Fact]
    public void Start_shows_the_menu_with_the_saved_money_best_score_level_and_skins()
    {
        Restart(sd => { sd.Money = 120; sd.maxScore = 33; sd.curLevel = 4; sd.curSkin = "saw1a"; sd.curLineSkin = "line2"; });
        var screen = Host.Screen();
        Assert.True(Shown<GameMenuWindow>());
        Assert.False(Shown<GameSkinWindow>() || Shown<GamePlayingWindow>() || Shown<GamePassWindow>() || Shown<GameSettingWindow>());
        // LevelB is expected one above the saved level (4 gives 5), and B as the saved skin's name
        // with its final a changed to b.
        foreach (var s in new[] { "Money: \"120\"", "MaxScore: \"33\"", "LevelA: \"4\"", "LevelB: \"5\"", "A: saw1a@", "B: saw1b@", "Line: line2@" })
        {
            Assert.Contains(s, screen);
        }
    }

    [Fact]
    public void Play_turns_the_blade_and_cutting_grass_gives_score_and_coins()
    {
        Restart(sd => sd.newPlayerHelpFin = true);
        var screen = Do("PlayGame");
        Assert.True(Shown<GamePlayingWindow>() && !Shown<GameMenuWindow>());
        Assert.Contains("[event] start", output.ToString());
        Assert.Contains("Item1: <Select>", screen);
        Assert.Contains("Item2: <Empty>", screen);
        // The fresh save starts with no coins, so money equal to the score shows that cutting pays
        // into both alike.
        Do("wait 0.9");
        Assert.Equal(2, Gm.score);
        Assert.Equal(2, Gm.saveData.Money);
        Assert.True(Player.B.position.x < 0);
    }

    [Fact]
    public void Tutorial_stops_the_turn_at_the_arrow_twice_then_never_again()
    {
        Do("PlayGame", "wait 1");
        Do("Touch");
        Assert.True(Player.aCenter);
        // Touch sets aCenter; 2.4 seconds later the arrow is up, and the unchanged B position over
        // the next second shows the turn is held.
        Do("wait 2.4");
        Assert.True(SingleMono<GamePlayingWindow>.Instance.Tap.activeSelf);
        var b = Player.B.position;
        Do("wait 1");
        Assert.Equal(b, Player.B.position);
        // A second Touch releases the hold and hides the arrow; the second stop comes within the
        // next 1.6 seconds, and after touching through it no locks remain.
        Do("Touch");
        Assert.False(Player.aCenter || SingleMono<GamePlayingWindow>.Instance.Tap.activeSelf);
        Assert.Contains("Tap: ", Do("wait 1.6"));
        Do("Touch", "wait 1.6");
        Assert.True(Player.aCenter && Player.roLock.Count == 0 && Player.touchLock.Count == 0);
        // A new play from the menu runs past the arrow with no lock, and the finished flag is
        // saved.
        Do("ToMenu", "PlayGame", "wait 2.5");
        Assert.Empty(Player.touchLock);
        Assert.True(Gm.saveData.newPlayerHelpFin);
        // With the flag cleared again, a Touch right after a fresh play no longer sets aCenter.
        Restart(sd => sd.newPlayerHelpFin = false);
        Do("PlayGame", "wait 2.5", "ToMenu", "PlayGame", "Touch");
        Assert.False(Player.aCenter);
    }

    [Fact]
    public void Each_tool_spends_one_and_works_and_none_left_says_so()
    {
        Restart(sd => sd.newPlayerHelpFin = true);
        // Each tool starts with one in the save; clearing the first map gives a score of 7.
        Do("PlayGame", "ToolClear");
        Assert.Equal(7, Gm.score);
        Do("ToolDestroy");
        Assert.DoesNotContain("Stone", Host.Screen());
        Do("ToolDouble", "ToolMoney", "wait 0.8");
        Assert.Equal(9, Gm.score);
        Assert.Equal(9, Gm.saveData.Money);
        var screen = Do("ToolFever");
        Assert.True(Player.fever);
        Assert.Equal(new[] { 0, 0, 0, 0, 0 }, Gm.saveData.ToolItemPackage);
        Assert.Contains("ToolFever/Text: \"X0\"", screen);
        // With none left, ToolClear shows the shortage text and the count stays at 0.
        Assert.Contains("\"道具不足\"", Do("ToolClear"));
        Assert.Equal(0, Gm.saveData.ToolItemPackage[1]);
    }

    [Fact]
    public void Fever_meter_lights_a_point_each_fifth_grass_and_fever_ends_after_its_time()
    {
        Restart(sd => { sd.newPlayerHelpFin = true; sd.ToolItemPackage[1] = 2; });
        // Two clears are stocked; points light as the cut count passes each multiple of five.
        var screen = Do("PlayGame", "ToolClear");
        Assert.Contains("Point1/Lit", screen);
        Assert.DoesNotContain("Point2/Lit", screen);
        Assert.Contains("Point2/Lit", Do("ToolClear", "wait 0.5"));
        Assert.DoesNotContain("Point3/Lit", Do("wait 1.2"));
        // The third point lights between 1.2 and 1.5 seconds after, and fever is on from then;
        // eight seconds later it has ended and its meter is hidden.
        Assert.Contains("Point3/Lit", Do("wait 0.3"));
        Assert.True(Player.fever);
        Do("wait 8");
        Assert.False(Player.fever || SingleMono<GamePlayingWindow>.Instance.feverPowerRoot.activeSelf);
    }

    [Fact]
    public void Maps_clear_into_a_passed_level_that_continues_with_its_score_and_is_saved()
    {
        Restart(sd => { sd.newPlayerHelpFin = true; sd.ToolItemPackage[1] = 3; });
        // After the first map, the progress shows it filled and the second selected.
        var screen = Do("PlayGame", "ToolClear");
        Assert.Contains("ClearInfo: <Process>", screen);
        Assert.Contains("Item1: <Fill>", screen);
        Assert.Contains("Item2: <Select>", screen);
        Do("ToolClear", "ToolClear");
        // Three clears finish the level; the saved level is already 2 while the pass and rating
        // windows are up.
        Assert.True(Shown<GamePassWindow>() && Shown<GameMarkWindow>());
        Assert.Equal(2, Gm.saveData.curLevel);
        Assert.Contains("RainbowEnd", Do("wait 2"));
        // No closes the rating; ContiueGame starts the next level at map 0 keeping the score of
        // 16, while a play from the menu starts at 0.
        Do("No", "ContiueGame");
        Assert.True(Shown<GamePlayingWindow>());
        Assert.Equal((0, 16), (Gm.mapIndexInLevel, Gm.score));
        Do("ToMenu", "PlayGame");
        Assert.Equal(0, Gm.score);
        Host.Load();
        screen = Host.Screen();
        Assert.Contains("LevelA: \"2\"", screen);
        Assert.Contains("Money: \"16\"", screen);
        Assert.Contains("MaxScore: \"16\"", screen);
        Assert.Equal(0, Gm.saveData.ToolItemPackage[1]);
    }

    [Fact]
    public void Rating_no_closes_and_yes_gives_two_skins_once()
    {
        Restart(sd => { sd.newPlayerHelpFin = true; sd.ToolItemPackage[1] = 6; });
        // No on the first rating leaves it unmarked, so it is offered again at the next pass.
        Do("PlayGame", "ToolClear", "ToolClear", "ToolClear", "No");
        Assert.False(Shown<GameMarkWindow>() || Gm.saveData.marked);
        Do("ContiueGame", "ToolClear", "ToolClear", "ToolClear");
        // Yes gives the saw at once and the line half a second later; after reloading both are
        // owned and the rating is saved as done.
        Assert.Contains("取得了新的锯子!", Do("Yes"));
        Assert.Contains("取得了新的链条!", Do("wait 0.5"));
        Assert.Contains("[rate] local", output.ToString());
        Host.Load();
        Assert.True(Gm.saveData.marked);
        Assert.Contains("saw3a", Gm.saveData.ownSkins);
        Assert.Contains("line3", Gm.saveData.ownSkins);
    }

    [Fact]
    public void Relive_by_coins_needs_enough_by_ad_is_free_and_is_offered_once_a_level()
    {
        DieOnLevel2(60);
        Assert.Contains("CountDown: \"5\"", Host.Screen());
        // Paying with coins takes 60 down to 11 and resumes play.
        Do("ReliveByMoney");
        Assert.True(Shown<GamePlayingWindow>());
        Assert.Equal(11, Gm.saveData.Money);
        Assert.Contains("[event] revive_coin", output.ToString());
        // Dying again at map 2 of the same level goes straight to game over, with no second relive
        // offer.
        Do("wait 6");
        Assert.Equal(2, Gm.mapIndexInLevel);
        Assert.True(Shown<GameOverWindow>());

        DieOnLevel2(10);
        // Ten coins are not enough: the relive window stays, and the ad route resumes for free.
        Do("ReliveByMoney");
        Assert.True(Shown<GameReliveWindow>());
        Do("ReliveByAds");
        Assert.True(Shown<GamePlayingWindow>());
        Assert.Contains("[ad] rewarded", output.ToString());
        Assert.Contains("[event] revive_free", output.ToString());
    }

    [Fact]
    public void Relive_countdown_running_out_ends_the_run()
    {
        DieOnLevel2();
        Do("wait 5.5");
        Assert.True(Shown<GameReliveWindow>());
        Do("wait 0.6");
        Assert.True(Shown<GameOverWindow>());
    }

    [Fact]
    public void Game_over_retries_plain_or_in_fever_and_returns_to_the_menu()
    {
        DieOnLevel2();
        Do("ReliveFail", "ToMenu");
        Assert.True(Shown<GameMenuWindow>());
        Assert.Contains("[event] return from=return_fail", output.ToString());
        Do("PlayGame", "wait 1.6", "ReliveFail", "Retry");
        Assert.True(Shown<GamePlayingWindow>() && !Player.fever);
        Do("wait 1.6", "ReliveFail", "ForceRetry");
        Assert.True(Shown<GamePlayingWindow>() && Player.fever);
        Assert.Contains("[event] fever_start", output.ToString());
        // In Development mode ForceRetry still gives fever, and the count of pieces split at
        // "[ad]" stays the same, so no new ad line is written.
        Gm.runMode = GameManagerBase<GameManager>.RunMode.Development;
        Do("ToMenu", "PlayGame", "wait 1.6", "ReliveFail");
        var ads = output.ToString().Split("[ad]").Length;
        Do("ForceRetry");
        Assert.True(Player.fever);
        Assert.Equal(ads, output.ToString().Split("[ad]").Length);
    }

    [Fact]
    public void Skin_shop_buys_in_two_clicks_refuses_when_short_and_wears_a_skin()
    {
        Restart(sd => sd.Money = 150);
        // Two of eight items are owned from the start; the first click on item 2 only asks to
        // confirm, and the second buys it, 150 less 100 leaving 50.
        Assert.Contains("Process: \"2/8\"", Do("ToSkin"));
        Assert.Contains("SkinItem/Sure", Do("SkinItem 2"));
        Assert.Equal(150, Gm.saveData.Money);
        var screen = Do("SkinItem 2");
        Assert.Equal(50, Gm.saveData.Money);
        Assert.Contains("Process: \"3/8\"", screen);
        Assert.Contains("saw1a@(0, 0) <Unlocked>", screen);
        Assert.Contains("[event] skin skinbuy=saw1a", output.ToString());
        // A click on an owned item wears it, and the skin worn before goes back to unlocked.
        screen = Do("SkinItem 2");
        Assert.Contains("saw1a@(0, 0) <Selected>", screen);
        Assert.Contains("saw0a@(0, 0) <Unlocked>", screen);
        Assert.Contains("A: saw1a@", screen);
        // Item 3 costs more than the 50 left: the shortage text shows, the money display gets
        // <Process>, and nothing is bought.
        screen = Do("SkinItem 3");
        Assert.Contains("\"金币不足\"", screen);
        Assert.Contains("Money: \"50\" <Process>", screen);
        Assert.DoesNotContain("saw2a", Gm.saveData.ownSkins);
        Host.Load();
        Assert.Equal("saw1a", Gm.saveData.curSkin);
    }

    [Fact]
    public void Help_settings_and_code_windows_open_and_return()
    {
        Do("ToHelp");
        Assert.True(Shown<GameHelpWindow>() && !Shown<GameMenuWindow>());
        Do("ToMenu", "OpenSetting");
        Assert.True(Shown<GameSettingWindow>() && Shown<GameMenuWindow>());
        Do("TapCloseSetting");
        Assert.False(Shown<GameSettingWindow>());
        Do("OpenSetting", "OpenHelp");
        Assert.True(Shown<GameHelpWindow>() && !Shown<GameSettingWindow>() && !Shown<GameMenuWindow>());
        Assert.Contains("[event] help", output.ToString());
        Assert.Contains("[event] return from=return_help", output.ToString());

        // An unknown code gives a message and no coins; GOLD100 adds 100 to the empty purse.
        Do("ToMenu", "ToCode", "type NOPE");
        Assert.Contains("\"兑换码无效\"", Do("Use"));
        Assert.Contains("\"兑换成功\"", Do("type GOLD100", "Use"));
        Assert.Equal(100, Gm.saveData.Money);
        Do("ToMenu");
        Assert.True(Shown<GameMenuWindow>() && !Shown<GameCodeWindow>());
    }

    [Fact]
    public void Coin_display_shakes_on_a_spend_and_a_flying_coin_lands_with_the_total()
    {
        Restart(sd => { sd.newPlayerHelpFin = true; sd.Money = 100; });
        // At 0.3 seconds a coin is in flight and the display still reads 100; by 0.7 it reads the
        // new total with <Process>.
        var screen = Do("PlayGame", "wait 0.3");
        Assert.Contains("Money/Coin", screen);
        Assert.Contains("Money: \"100\"", screen);
        screen = Do("wait 0.4");
        Assert.Contains($"Money: \"{Gm.saveData.Money}\" <Process>", screen);
        Do("ToMenu", "ToSkin");
        screen = Do("SkinItem 6", "SkinItem 6");
        Assert.Contains($"Money: \"{Gm.saveData.Money}\" <Process>", screen);
        Assert.Contains("line1", Gm.saveData.ownSkins);
    }

    [Fact]
    public void Toast_hides_on_a_tap_or_after_two_seconds()
    {
        Do("ToCode", "Use");
        Assert.Contains("WindowIns", Host.Screen());
        Assert.DoesNotContain("WindowIns", Do("CloseNow"));
        // The toast is still up 1.8 seconds after Use and gone 0.1 seconds later.
        Do("Use", "wait 1.8");
        Assert.Contains("WindowIns", Host.Screen());
        Assert.DoesNotContain("WindowIns", Do("wait 0.1"));
    }

    [Fact]
    public void Double_and_Money_end_with_their_bars()
    {
        // The tutorial's stop at the arrow on the third map holds the play while the bars run out.
        Restart(sd => sd.ToolItemPackage[1] = 2);
        Do("PlayGame", "ToolDouble", "ToolMoney", "ToolClear", "ToolDestroy", "wait 3.5");
        Assert.Equal((2, 22, 22), (Gm.mapIndexInLevel, Gm.score, Gm.saveData.Money));
        // Fifteen more seconds empty both bars; a clear after that adds 5 to score and money, 22
        // to 27.
        Do("wait 15");
        var play = SingleMono<GamePlayingWindow>.Instance;
        Assert.Equal((0f, 0f), (play.ToolDoubleTimeBar.fillAmount, play.ToolMoneyTimeBar.fillAmount));
        Do("ToolClear");
        Assert.Equal((27, 27), (Gm.score, Gm.saveData.Money));
    }
}
