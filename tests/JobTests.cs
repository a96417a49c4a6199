/*
 * Plays the game's scenes through the example host and checks what a player would see. Each test
 * starts from a fresh menu with PlayerPrefs emptied, issues the same command lines a player would
 * type, and asserts on the scene's objects, on PlayerPrefs and on the captured console output. The
 * engine's objects, PlayerPrefs, Time.timeScale and Console.Out are static and shared by all
 * tests, so the tests must run one at a time, as the assembly attribute below sets.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The jobs of ../shared/JOBS.md, played in the example's scenes as a player's presses.</summary>
public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each fact, so this runs before every test.
    /// </summary>
    public JobTests()
    {
        // Prefs are emptied before the menu loads, so no value from an earlier test reaches this
        // one.
        PlayerPrefs.DeleteAll();
        Host.Start();
    }

    /// <summary>
    /// Unlike GameObject.Find, this also returns hidden objects and throws when no object has the
    /// name.
    /// </summary>
    static GameObject Obj(string name) => Engine.Objects.First(o => o.name == name);
    static T Get<T>(string name) => Obj(name).GetComponent<T>();
    /// <summary>
    /// This is activeInHierarchy, so an object that is switched on but sits under a hidden parent
    /// reads false.
    /// </summary>
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    /// <summary>
    /// Label is the Text under SelectButton, the only object named "Text".
    /// </summary>
    static string Label => Get<Text>("Text").text;

    /// <summary>Runs the commands and returns what the stand-ins printed.</summary>
    static string Run(params string[] lines)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        // The finally restores the real console even when a command throws.
        try { foreach (var line in lines) Host.Run(line); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Hold "no" leads past the hold prompt. The Loading test sees CarsSelection appear between 5.1
    /// and 6.2 s, so 6.2 s, 373 frames, is past that point.
    /// </summary>
    static void CarSelection()
    {
        PlayerPrefs.SetString("Hold", "no");
        Host.Start();
        Run("wait 6.2");
    }

    /// <summary>
    /// Level is set before the load so gameplay reads it. "wait 0" is the one frame that loads the
    /// scene and runs Awake, OnEnable and Start.
    /// </summary>
    static void Play(string level = "1")
    {
        PlayerPrefs.SetString("Level", level);
        SceneManager.LoadScene(1);
        Run("wait 0");
    }

    [Fact]
    public void Hold_fades_the_prompt_and_ring_then_shows_the_loading_screen()
    {
        // Down is one press plus one frame, after which the ring's fill and the prompt's alpha
        // hold the same value between 0.9 and 0.99.
        Run("Down");
        Assert.InRange(Get<Image>("Ring").fillAmount, 0.9f, 0.99f);
        Assert.Equal(Get<Image>("Ring").fillAmount, Get<CanvasGroup>("Prompt").alpha);
        // Each 0.5 s wait is 31 frames, so the loading screen appears between about 0.5 and 1 s
        // after the press.
        Run("wait 0.5");
        Assert.False(Shown("LoadingScreen"));
        Run("wait 0.5");
        Assert.Equal(0, Get<Image>("Ring").fillAmount);
        Assert.Equal(0, Get<CanvasGroup>("Prompt").alpha);
        Assert.True(Shown("LoadingScreen"));
        Assert.False(Shown("HoldToStart"));
    }

    [Fact]
    public void Loading_shows_two_interstitials_then_the_car_selection()
    {
        PlayerPrefs.SetString("Hold", "no");
        Host.Start();
        // Trim equality also proves that no diff line was printed, so nothing visible changed in
        // those 67 frames.
        Assert.Equal("[ad] interstitial", Run("wait 1.1").Trim());
        Assert.Equal("[ad] interstitial", Run("wait 4").Trim());
        Assert.False(Shown("CarsSelection"));
        Run("wait 1");
        Assert.True(Shown("CarsSelection"));
        Assert.False(Shown("LoadingScreen"));
        Assert.True(Get<Animator>("LoadingScreen").enabled);
    }

    [Fact]
    public void Next_shows_one_car_and_its_lock_state()
    {
        CarSelection();
        Run("Next");
        // The length-4 filter keeps Car0 to Car4 and drops CarsSelection, CarCamera and CarPoint.
        // activeSelf ignores the parent's state.
        Assert.Equal(new[] { "Car1" }, Engine.Objects.Where(o => o.name.StartsWith("Car") && o.name.Length == 4 && o.activeSelf).Select(o => o.name));
        Assert.Equal("Watch Ad To Unlock", Label);
        Assert.Equal("watch ad", Get<Image>("SelectButton").sprite.name);
        Assert.True(Shown("LockIcon"));
    }

    [Fact]
    public void Car0_is_always_selectable_and_the_arrows_hide_at_the_ends()
    {
        PlayerPrefs.SetString("Vehicle3", "Unlocked");
        CarSelection();
        Assert.Equal("Select", Label);
        Assert.False(Shown("Previous"));
        // Car3 is unlocked by pref before the menu loads, so three Nexts reach a selectable car.
        Run("Next", "Next", "Next");
        Assert.Equal("Select", Label);
        Assert.False(Shown("LockIcon"));
        Run("Next", "Next");
        Assert.True(Shown("Car4"));
        Assert.False(Shown("Next"));
        Run("Previous", "Previous", "Previous", "Previous", "Previous");
        Assert.True(Shown("Car0"));
        Assert.Equal("Select", Label);
        Assert.False(Shown("LockIcon"));
    }

    [Fact]
    public void Watching_the_ad_unlocks_a_car_that_then_is_selected_and_shown_first()
    {
        CarSelection();
        Run("online", "Next");
        Assert.Contains("[ad] gameplay ad", Run("SaveSelectedVehicleAndAds"));
        Assert.Equal("Unlocked", PlayerPrefs.GetString("Vehicle1"));
        Assert.True(Shown("AdUnlocked"));
        Assert.Equal("Select", Label);
        Run("SaveSelectedVehicleAndAds");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedVehicle"));
        Assert.True(Shown("LevelSelection"));
        // Restarting keeps PlayerPrefs, so the saved SelectedVehicle decides which car shows
        // first.
        Host.Start();
        Assert.True(Shown("Car1"));
        Assert.False(Shown("Car0"));
    }

    [Fact]
    public void A_locked_car_offline_shows_no_internet_and_stays_locked()
    {
        CarSelection();
        Run("offline", "Next", "SaveSelectedVehicleAndAds");
        Assert.True(Shown("NoInternet"));
        // A missing key reads "" in this PlayerPrefs, so the car was never marked.
        Assert.Equal("", PlayerPrefs.GetString("Vehicle1"));
        Assert.Equal("Watch Ad To Unlock", Label);
    }

    [Fact]
    public void A_level_button_saves_the_level_and_loads_gameplay_six_seconds_later()
    {
        CarSelection();
        Run("SaveSelectedVehicleAndAds");
        // SaveSelectedLevel 1 also names button "1", which is showing because LevelSelection
        // opened after the car was saved.
        Assert.Contains("[ad] interstitial", Run("SaveSelectedLevel 1"));
        Assert.Equal("1", PlayerPrefs.GetString("Level"));
        Assert.True(Shown("LevelLoading"));
        // 5.9 s is 355 frames, and GamePlay is still absent; the next 0.2 s brings the load
        // request and the new scene.
        Run("wait 5.9");
        Assert.Null(GameObject.Find("GamePlay"));
        Assert.Contains("[scene] loading 1", Run("wait 0.2"));
        Assert.NotNull(GameObject.Find("GamePlay"));
    }

    [Fact]
    public void Level_lock_rule_is_the_same_in_menu_and_gameplay()
    {
        PlayerPrefs.SetString("Level3", "unlocked");
        // The same prefs are checked in both scenes. Obj finds the loaded scene's buttons because
        // each load clears the old objects.
        foreach (var scene in new Action[] { Host.Start, () => Play() })
        {
            scene();
            // Level3 is unlocked but Level2 is not, so each button follows its own key, not the
            // order of the levels.
            Assert.False(Obj("2").activeSelf);
            Assert.True(Obj("Locked2").activeSelf);
            Assert.True(Obj("3").activeSelf);
            Assert.False(Obj("Locked3").activeSelf);
        }
    }

    [Fact]
    public void First_run_turns_audio_on_and_any_other_value_mutes()
    {
        Assert.Equal("On", PlayerPrefs.GetString("Audio"));
        Assert.False(Get<AudioSource>("UI_Manager").mute);
        PlayerPrefs.SetString("Audio", "Off");
        Host.Start();
        Assert.True(Get<AudioSource>("UI_Manager").mute);
        Play();
        Assert.True(Get<AudioSource>("GamePlay").mute);
    }

    [Fact]
    public void Links_open_their_addresses_back_shows_an_ad_and_exit_quits()
    {
        foreach (var link in new[] { "RateUs", "More", "More1", "More2", "More3" })
            Assert.StartsWith("[open] https://play.google.com/store/apps/", Run(link));
        Assert.Contains("[ad] CB interstitial", Run("Backad"));
        Assert.Contains("[ad] CB interstitial", Run("no"));
        Assert.Contains("[ad] gameplay ad", Run("Quitad"));
        Assert.Contains("[quit]", Run("Exit"));
    }

    [Fact]
    public void Car_camera_glides_to_the_next_point_and_takes_its_rotation()
    {
        // Names match case-sensitively, so lowercase "next" reaches a different method than the
        // car panel's "Next".
        Run("next", "wait 0.7");
        Assert.InRange(Obj("CarCamera").transform.position.x, 1, 3);
        Run("wait 1");
        // CarPoint1 is at x 4, and after 1.7 s the camera is within 0.1 of it.
        Assert.Equal(4, Obj("CarCamera").transform.position.x, 0.1);
        Assert.Equal(Obj("CarPoint1").transform.rotation, Obj("CarCamera").transform.rotation);
    }

    [Fact]
    public void Car_camera_goes_no_further_than_index_4_or_below_0()
    {
        // Six presses against five points run past both ends. Engine.Send would log any exception
        // by type name, which shows in the output.
        for (int i = 0; i < 6; i++) Assert.DoesNotContain("Exception", Run("next", "wait 1.6"));
        // 16 is CarPoint4's x, 4 times 4.
        Assert.Equal(16, Obj("CarCamera").transform.position.x, 0.1);
        for (int i = 0; i < 6; i++) Assert.DoesNotContain("Exception", Run("previous", "wait 1.6"));
        Assert.Equal(0, Obj("CarCamera").transform.position.x, 0.1);
    }

    [Fact]
    public void Pause_freezes_the_game_and_resume_undoes_it()
    {
        Play();
        var ads = Run("Pause");
        Assert.Contains("[ad] banner shown", ads);
        Assert.Contains("[ad] gameplay ad", ads);
        // Pause sets timeScale to 0, so deltaTime is 0 and coroutines waiting on WaitForSeconds
        // stop counting down.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Pause"));
        Assert.False(Shown("Controls"));
        Assert.False(Get<RCC_Camera>("MainCamera").enabled);
        Assert.Contains("[ad] banner removed", Run("Resume"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause"));
        Assert.True(Shown("Controls"));
        Assert.True(Get<RCC_Camera>("MainCamera").enabled);
    }

    [Fact]
    public void Restart_reloads_gameplay_from_pause_and_main_menu_skips_the_hold()
    {
        Play();
        var first = Obj("GamePlay");
        Run("Pause", "Restart");
        // The reload does not happen in the frame after Restart; it comes within the next 0.1 s.
        Assert.Same(first, Obj("GamePlay"));
        Run("wait 0.1");
        Assert.NotSame(first, Obj("GamePlay"));
        Assert.Contains("[scene] loading 0", Run("MainMenu"));
        Assert.False(Shown("HoldToStart"));
        Assert.True(Shown("LoadingScreen"));
        // After MainMenu the Hold pref reads "Yes" and the menu opens on the loading screen.
        Assert.Equal("Yes", PlayerPrefs.GetString("Hold"));
    }

    [Fact]
    public void Loader_no_seeds_the_defaults_before_the_hold_is_checked()
    {
        // With Loader "no" at start, Hold and SelectedVehicle are overwritten, so the hold prompt
        // shows despite Hold "no".
        PlayerPrefs.SetString("Loader", "no");
        PlayerPrefs.SetString("Hold", "no");
        PlayerPrefs.SetInt("SelectedVehicle", 2);
        Host.Start();
        Assert.Equal("Yes", PlayerPrefs.GetString("Loader"));
        Assert.Equal("Yes", PlayerPrefs.GetString("Hold"));
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedVehicle"));
        Assert.True(Shown("HoldToStart"));
        Assert.False(Shown("LoadingScreen"));
    }

    [Fact]
    public void Skip_opens_the_next_level_and_a_level_button_reloads_gameplay()
    {
        Play("2");
        Run("Skip");
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level3"));
        Assert.True(Obj("3").activeSelf);
        PlayerPrefs.SetString("Level4", "unlocked");
        // Level4 is set behind the scene's back; pressing next shows button 4, so the buttons are
        // re-read on that press.
        Run("next");
        Assert.True(Obj("4").activeSelf);
        var first = Obj("GamePlay");
        // Button "4" sits under Pause, which is active only while paused, so Pause must come first
        // or Press reports no such button.
        Run("Pause", "SaveSelectedLevel 4");
        Assert.Equal("4", PlayerPrefs.GetString("Level"));
        Assert.NotSame(first, Obj("GamePlay"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void Help_shows_the_level_hint_for_three_seconds_frozen_while_paused()
    {
        Play("2");
        Run("Help", "wait 2.9");
        Assert.True(Shown("Hint2"));
        // With timeScale 0, the five seconds of frames do not count toward the hint's three
        // seconds.
        Run("Pause", "wait 5");
        Assert.True(Obj("Hint2").activeSelf);
        // After Resume, 0.2 s more passes the three seconds, 2.9 before the pause plus the rest
        // here.
        Run("Resume", "wait 0.2");
        Assert.False(Shown("Hint2"));
    }

    [Fact]
    public void Engine_button_toggles_and_swaps_its_sprite()
    {
        Play();
        Run("runstop");
        Assert.True(Get<GamePlay>("GamePlay").checkengine);
        Assert.Equal("run", Get<Image>("runBotton").sprite.name);
        Assert.False(Shown("message"));
        Run("runstop");
        Assert.False(Get<GamePlay>("GamePlay").checkengine);
        Assert.Equal("stop", Get<Image>("runBotton").sprite.name);
    }

    [Fact]
    public void Four_wheels_in_the_bay_complete_the_level()
    {
        Play();
        // Each wheel inside adds a quarter to the fill, so one wheel gives 0.25.
        Run("enter FL");
        Assert.Equal(0.25f, Get<Image>("Progress").fillAmount);
        Assert.True(Shown("FullImage"));
        var ads = Run("enter FR", "enter RR", "enter RL");
        Assert.Contains("[ad] gameplay ad", ads);
        Assert.Equal("unlocked", PlayerPrefs.GetString("Level2"));
        Assert.True(Get<Rigidbody>("Bus").isKinematic);
        Assert.True(Shown("LevelComplete"));
        Assert.False(Shown("Player"));
    }

    [Fact]
    public void A_wheel_that_leaves_takes_its_quarter_off_and_the_level_completes_once()
    {
        Play();
        // FR enters and leaves, so only FL's quarter remains.
        Run("enter FL", "enter FR", "exit FR");
        Assert.Equal(0.25f, Get<Image>("Progress").fillAmount);
        Run("exit FL");
        Assert.False(Shown("FullImage"));
        Run("enter FL", "enter FR", "enter RR", "enter RL");
        // A second full set of four wheels prints no ad within a second and leaves the fill at 0.
        Assert.DoesNotContain("[ad]", Run("wait 1"));
        Assert.Equal(0, Get<Image>("Progress").fillAmount);
        Assert.Equal("", PlayerPrefs.GetString("Level3"));
    }

    [Fact]
    public void Parking_tracks_each_wheel_and_the_front_right_records_the_bay()
    {
        Play();
        Assert.False(Obj("refuler").activeSelf);
        Assert.False(Obj("ParkMessage").activeSelf);
        var parking = Get<Parking>("Bay1");
        // The 0.1 s wait gives six frames of OnTriggerStay for the two wheels inside.
        Run("enter FR", "enter RL", "wait 0.1");
        Assert.True(parking.FrontRight && parking.RearLeft && !parking.FrontLeft);
        Assert.Equal("Bay1", parking.currentparking);
        Run("exit FR");
        Assert.False(parking.FrontRight);
        Assert.True(parking.RearLeft);
    }
}
