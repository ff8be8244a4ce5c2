/*
 * Drives the game through Play's text commands (clicks, timed runs, scene loads, placed objects,
 * axis input) and checks what the menus change in PlayerPrefs, on-screen texts, sliders, lights,
 * cameras and the Screen. Each test starts from a new Play and ends with NoExceptions. Shared
 * helpers store savings and reload, lay rows of coins, read the garage texts, and work out the
 * lane side of traffic and the weather shown. Most settings tests change something, reopen the
 * Game scene with "load Game" and then check that the change was kept.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 17-29: the challenge, the garage, the houses, the settings, restart and mail.</summary>
public class MenuTests
{
    static int Coins => PlayerPrefs.GetInt("coins");

    /// <summary>Coins put in the car's lane, 5 apart, then a second of driving through them.</summary>
    static string[] CoinRow(int n) =>
        Enumerable.Range(1, n).Select(i => "put Coin 0 " + 5 * i).Append("run 1").ToArray();

    /// <summary>A returning player with savings: the stored coins, then the scene opened again.</summary>
    static void Savings(Play play, int coins)
    {
        // The coins are stored before the reload so the reopened scene starts with them; for
        // example, Savings(play, 150) followed by buying the 100-coin Muscle leaves 50.
        PlayerPrefs.SetInt("coins", coins);
        play.Do("load Game", "run 0.5");
    }

    /// <summary>
    /// The order matters: tests compare the result with arrays listed as name, top speed, top
    /// boost, points multiplier and unlock score.
    /// </summary>
    static string[] Garage() =>
        new[] { "CarName", "TopSpeed", "TopBoost", "PointsMultiplier", "UnlockScore" }.Select(Play.Text).ToArray();

    // ---------- 17. daily challenges ----------

    [Fact]
    public void ChallengeFillsPaysItsRewardOnceAndComesBack()
    {
        var play = new Play();                                   // seed 1 rolls "Collect 10 coins"
        // The challenge text is already enabled before any click, so the pick happens as the scene
        // opens.
        Assert.True(Play.Get<Text>("Challenge_coins").enabled);
        play.Do("click Continue", "click Start", "run 1");
        // Five coins of a ten-coin goal give 5 / 10 = 0.5, compared to three decimals.
        play.Do(CoinRow(5));
        Assert.Equal(0.5f, Play.Slider("ChallengeProgress"), 3);
        play.Do(CoinRow(5));
        play.Do("run 0.5");
        Assert.Equal(1f, Play.Slider("ChallengeProgress"), 3);
        // Ten pick-ups plus the 50-coin reward for finishing give 10 + 50 = 60.
        Assert.Equal(10 + 50, Coins);
        // A reload on the same day keeps the finished challenge at full progress.
        play.Do("load Game", "run 0.5", "click Start", "run 0.5");
        Assert.Equal(1f, Play.Slider("ChallengeProgress"), 3);
        // Five more pick-ups raise the 60 to 65.
        play.Do(CoinRow(5));
        Assert.Equal(65, Coins);                                 // the finished challenge pays no more
        play.NoExceptions();
    }

    [Fact]
    public void SameDayKeepsTheChallengeNewDayPicksAnew()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1");
        play.Do(CoinRow(5));
        // A reload on the same day keeps both the challenge and its half-done progress.
        play.Do("load Game", "run 0.5");
        Assert.True(Play.Get<Text>("Challenge_coins").enabled);
        Assert.Equal(0.5f, Play.Slider("ChallengeProgress"), 3);
        PlayerPrefs.SetString("last_ch", "01/01/2000");           // the last pick was on another day
        // With the stored day moved back, the reload rolls anew: progress restarts at 0, exactly
        // one Challenge_ text is enabled, and the stored day is rewritten.
        play.Do("load Game", "run 0.5");
        Assert.Equal(0f, Play.Slider("ChallengeProgress"));
        Assert.Single(Engine.SceneObjects, o => o.name.StartsWith("Challenge_") && o.GetComponent<Text>().enabled);
        Assert.NotEqual("01/01/2000", PlayerPrefs.GetString("last_ch"));
        play.NoExceptions();
    }

    // ---------- 18. garage ----------

    [Fact]
    public void GarageBuysTheShownCarAndDrivesIt()
    {
        var play = new Play();
        Savings(play, 150);
        // One step right from the first car shows the Muscle, whose garage texts are checked
        // before it is bought.
        play.Do("click OpenGarage", "click GarageRight");
        Assert.Equal(new[] { "MUSCLE", "45", "80", "1.2", "0" }, Garage());
        play.Do("click BuyCoins");
        // The 150 stored coins minus the Muscle's 100 leave 50, both in PlayerPrefs and in the
        // garage's coin text.
        Assert.Equal(50, Coins);
        Assert.Equal("50", Play.Text("GarageCoins"));
        play.Do("click CloseGarage", "click Start", "run 2.5");
        // After 2.5 s of driving, the speed matches the Muscle's top speed of 45, compared rounded
        // to whole units.
        Assert.Equal(45f, Play.Player.GetComponent<Rigidbody>().velocity.magnitude, 0);
        play.Do("load Game", "run 0.5");
        // The bought car is still the loaded car after a reload.
        Assert.Equal("MUSCLE", Play.Text("CarName"));
        Assert.Equal(0, CryptoPlayerPrefs.GetInt("payed"));
        play.NoExceptions();
    }

    [Fact]
    public void GarageWrapsAcrossGroups()
    {
        var play = new Play();
        play.Do("click Continue", "click OpenGarage", "click GarageLeft");                             // before the first car: the last of the last group
        Assert.Equal(new[] { "ROCKET", "60", "110", "2", "100" }, Garage());
        // One step right from the last car wraps to the first; three more steps reach the Racer,
        // whose unlock score is 100.
        play.Do("click GarageRight");
        Assert.Equal("ROADSTER", Play.Text("CarName"));
        play.Do("click GarageRight", "click GarageRight", "click GarageRight");
        Assert.Equal(new[] { "RACER", "100" }, new[] { Play.Text("CarName"), Play.Text("UnlockScore") });
        play.NoExceptions();
    }

    [Fact]
    public void GarageRefusesTooFewCoinsLockedGroupAndOwnedCar()
    {
        var play = new Play();
        Savings(play, 99);
        play.Do("click OpenGarage", "click GarageRight", "click BuyCoins");          // Muscle costs 100
        play.Do("click GarageLeft", "click GarageLeft", "click BuyCoins", "click BuyVideo");  // Rocket: group locked
        // Neither refusal takes coins or marks a car as owned, so 99 coins remain and both owned
        // flags stay 0.
        Assert.Equal(99, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Muscle") + PlayerPrefs.GetInt("Rocket"));
        Savings(play, 1000);
        play.Do("click OpenGarage", "click BuyCoins", "click BuyVideo");             // the Roadster is owned
        // The Rocket is refused again even with 1000 coins, because the high score is still below
        // its unlock score.
        play.Do("click GarageLeft", "click BuyCoins", "click BuyVideo");
        Assert.Equal(1000, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Rocket"));
        play.NoExceptions();
    }

    [Fact]
    public void HighScoreUnlocksTheGroup()
    {
        var play = new Play();
        // A high score of 100 meets the Rocket's unlock score of 100, so the coin purchase goes
        // through: 100 − 100 = 0 coins left.
        PlayerPrefs.SetInt("highscore", 100);
        Savings(play, 100);
        play.Do("click OpenGarage", "click GarageLeft", "click BuyCoins");
        Assert.Equal(1, PlayerPrefs.GetInt("Rocket"));
        Assert.Equal(0, Coins);
        play.NoExceptions();
    }

    [Fact]
    public void VideoGrantsTheShownCarForNoCoins()
    {
        var play = new Play();
        // Buying by video needs no savings: the player holds 0 coins before and after, and the
        // Muscle is the loaded car after the reload.
        play.Do("click Continue", "click OpenGarage", "click GarageRight", "click BuyVideo", "load Game", "run 0.5");
        Assert.Equal("MUSCLE", Play.Text("CarName"));
        Assert.False(Play.Get<Button>("BuyVideo").interactable);   // owned now
        Assert.Equal(0, Coins);
        play.NoExceptions();
    }

    [Fact]
    public void AnUnownedCarIsNotKeptAsTheLoadedCar()
    {
        var play = new Play();
        // Only browsing to the Muscle, without buying it, leaves the Roadster (top speed 40) as
        // the loaded car after a reload.
        play.Do("click Continue", "click OpenGarage", "click GarageRight", "load Game", "run 0.5");
        Assert.Equal(new[] { "ROADSTER", "40" }, new[] { Play.Text("CarName"), Play.Text("TopSpeed") });
        // Closing the garage while an unowned car is shown still drives at the Roadster's 40.
        play.Do("click OpenGarage", "click GarageRight", "click CloseGarage", "click Start", "run 2.5");
        Assert.Equal(40f, Play.Player.GetComponent<Rigidbody>().velocity.magnitude, 0);
        play.NoExceptions();
    }

    // ---------- 19. houses ----------

    [Fact]
    public void BuyingAHouseShowsItAndAddsItsBonus()
    {
        var play = new Play();
        // The first house is priced at 30 before any savings are stored.
        Assert.Equal("30", Play.Text("HouseCost"));
        Savings(play, 100);
        play.Do("click OpenHouses", "click BuyHouse", "run 0.1");
        // 100 − 30 leaves 70 coins; the next house is priced 80, and the score text shows the
        // bought house's 25.
        Assert.Equal(70, Coins);
        Assert.Equal("80", Play.Text("HouseCost"));
        Assert.Equal("25", Play.Text("Score"));
        // A reload keeps House1 shown, House0 hidden and the 25 on the score text.
        play.Do("load Game", "run 0.5");
        Assert.True(Play.Object("House1").activeSelf);
        Assert.False(Play.Object("House0").activeSelf);
        Assert.Equal("25", Play.Text("Score"));
        play.NoExceptions();
    }

    [Fact]
    public void HouseRefusesTooFewCoinsAndTheLastHidesTheButton()
    {
        var play = new Play();
        Savings(play, 50);
        play.Do("click OpenHouses", "click BuyHouse", "click BuyHouse");             // 30 paid, then 20 left for an 80 house
        Assert.Equal(20, Coins);
        Assert.Equal("80", Play.Text("HouseCost"));
        // With 20 coins against an 80 house, the buy button is no longer interactable.
        Assert.False(Play.Get<Button>("BuyHouse").interactable);
        Assert.True(Play.Object("House1").activeSelf);
        Savings(play, 1000);
        play.Do("click OpenHouses", "click BuyHouse", "click BuyHouse", "run 0.1");
        // Two more houses, at 80 and then 200, give 1000 − 80 − 200 = 720 coins, with House3 the
        // last one shown.
        Assert.Equal(720, Coins);
        Assert.True(Play.Object("House3").activeSelf);
        // After the last house the buy button's object is hidden and the cost text is empty, while
        // the score text reads 150.
        Assert.False(Play.Object("BuyHouse").activeSelf);
        Assert.Equal("", Play.Text("HouseCost"));
        Assert.Equal("150", Play.Text("Score"));
        play.NoExceptions();
    }

    // ---------- 20-23. language, fullscreen, shadows ----------

    static string Language => Play.Get<Lean.Localization.LeanLocalization>("SettingsCanvas").CurrentLanguage;

    [Fact]
    public void LanguageGoesToTheNextAndIsKept()
    {
        var play = new Play();
        Assert.Equal("English", Language);
        // One click moves the language from English to German, and the choice survives a reload.
        play.Do("click Continue", "click OpenSettings", "click Language");
        Assert.Equal("German", Language);
        play.Do("load Game", "run 0.5");
        Assert.Equal("German", Language);
        play.NoExceptions();
    }

    [Fact]
    public void LanguageWrapsAfterTheLast()
    {
        var play = new Play();
        // Three clicks from English reach Spanish and a fourth returns to English, so the cycle
        // holds four languages.
        play.Do("click Continue", "click OpenSettings", "click Language", "click Language", "click Language");
        Assert.Equal("Spanish", Language);
        play.Do("click Language");
        Assert.Equal("English", Language);
        play.NoExceptions();
    }

    [Fact]
    public void FullscreenToggleSetsTheScreenAndIsKept()
    {
        var play = new Play();
        Assert.True(Screen.fullScreen);
        // The screen starts fullscreen; the toggle turns it off, and after a reload both the
        // screen and the toggle are still off.
        play.Do("click Continue", "click OpenSettings", "click Fullscreen");
        Assert.False(Screen.fullScreen);
        play.Do("load Game", "run 0.5");
        Assert.False(Screen.fullScreen);
        Assert.False(Play.Get<Toggle>("Fullscreen").isOn);
        play.Do("click OpenSettings", "click Fullscreen");
        Assert.True(Screen.fullScreen);
        play.NoExceptions();
    }

    [Fact]
    public void ShadowsToggleSwitchesHardShadowsAndIsKept()
    {
        var play = new Play();
        Assert.Equal(LightShadows.None, Play.Get<Light>("Sun").shadows);
        // The sun starts without shadows; the toggle gives it hard shadows, which a reload keeps
        // along with the toggle's state.
        play.Do("click Continue", "click OpenSettings", "click Shadows");
        Assert.Equal(LightShadows.Hard, Play.Get<Light>("Sun").shadows);
        play.Do("load Game", "run 0.5");
        Assert.Equal(LightShadows.Hard, Play.Get<Light>("Sun").shadows);
        Assert.True(Play.Get<Toggle>("Shadows").isOn);
        play.Do("click OpenSettings", "click Shadows");
        Assert.Equal(LightShadows.None, Play.Get<Light>("Sun").shadows);
        play.NoExceptions();
    }

    /// <summary>
    /// Whether the two shadow lights, low then high, are enabled; the tests expect exactly one of
    /// them to be on.
    /// </summary>
    static bool[] ShadowLights => new[] { "ShadowLightLow", "ShadowLightHigh" }.Select(n => Play.Get<Light>(n).enabled).ToArray();

    [Fact]
    public void ShadowQualityCyclesAndIsKept()
    {
        var play = new Play();
        // Low quality is the starting setting: the low light is on, the high light is off, and the
        // button reads LOW.
        Assert.Equal(new[] { true, false }, ShadowLights);
        Assert.Equal("SHADOWS    LOW", Play.Text("ShadowButton"));
        play.Do("click Continue", "click OpenSettings", "click ShadowQuality");
        Assert.Equal(new[] { false, true }, ShadowLights);
        Assert.Equal("SHADOWS    HIGH", Play.Text("ShadowButton"));
        play.Do("load Game", "run 0.5");
        Assert.Equal(new[] { false, true }, ShadowLights);
        play.Do("click OpenSettings", "click ShadowQuality");   // past the last setting: back to the first
        Assert.Equal(new[] { true, false }, ShadowLights);
        Assert.Equal("SHADOWS    LOW", Play.Text("ShadowButton"));
        play.NoExceptions();
    }

    // ---------- 24. traffic side ----------

    /// <summary>x × z-speed of each car in the two lanes (x = ±2): positive while oncoming cars keep to the left lane, negative once they keep to the right.</summary>
    static float[] LaneSides() => Engine.SceneObjects
        .Where(o => o.activeInHierarchy && o.tag == "Obstacle" && Mathf.Abs(o.transform.position.x) < 4)
        .Select(o => o.transform.position.x * o.GetComponent<Rigidbody>().velocity.z).ToArray();

    [Fact]
    public void TrafficSideClearsTheTrafficAndSwapsTheLanes()
    {
        // With seed 3 and the player steered right, every oncoming car in the two lanes is
        // expected to have a positive side.
        var play = new Play(seed: 3);
        play.Do("click Continue", "click Start", "axis Horizontal 1", "run 2");   // in the right lane
        Assert.NotEmpty(LaneSides());
        Assert.All(LaneSides(), s => Assert.True(s > 0));
        play.Do("load Game", "run 0.5", "put Car 0 60", "click OpenSettings", "click TrafficLeft", "run 0.02"); // a car the road put ahead
        // Switching the traffic side removes every obstacle within 0.02 s, the placed car
        // included.
        Assert.Equal(0, Play.Count("Obstacle"));
        play.Do("click CloseSettings", "click Start", "run 2");
        Assert.NotEmpty(LaneSides());
        // After the switch every car in the lanes has a negative side, and the toggle stays on
        // through a reload.
        Assert.All(LaneSides(), s => Assert.True(s < 0));
        play.Do("load Game", "run 0.5");
        Assert.True(Play.Get<Toggle>("TrafficLeft").isOn);
        play.NoExceptions();
    }

    // ---------- 25. weather ----------

    static readonly Dictionary<(bool night, bool rain), Color[]> Colours = new Dictionary<(bool, bool), Color[]>
    {
        // A dry day may show either of two sun colours, while each other weather has only one.
        [(false, false)] = new[] { new Color(1, 0.96f, 0.84f), new Color(1, 0.85f, 0.7f) },
        [(false, true)] = new[] { new Color(0.6f, 0.65f, 0.7f) },
        [(true, false)] = new[] { new Color(0.2f, 0.25f, 0.45f) },
        [(true, true)] = new[] { new Color(0.15f, 0.15f, 0.3f) },
    };

    /// <summary>The weather shown: night by the road's lights (all on or all off), rain, and the sun's colour matching both.</summary>
    static (bool night, bool rain) Weather()
    {
        // Only lamps within 20 units of x = 0 count; Distinct leaves a single value when they all
        // agree, which Assert.Single requires.
        var lamps = Engine.SceneObjects.Where(o => o.activeInHierarchy && o.tag == "Light" && Mathf.Abs(o.transform.position.x) < 20)
            .Select(o => o.GetComponent<Light>().enabled).Distinct().ToArray();
        // The state is the pair (lamps on, rain object active), and the sun's colour must be one
        // listed for that pair.
        var state = (Assert.Single(lamps), Play.Object("Rain").activeSelf);
        Assert.Contains(Play.Get<Light>("Sun").color, Colours[state]);
        return state;
    }

    [Fact]
    public void WeatherOnRollsDayNightAndRainAndIsKept()
    {
        var play = new Play();
        play.Do("click Continue", "click OpenSettings", "click Weather");
        var seen = new HashSet<(bool, bool)> { Weather() };
        // The first roll plus six reloads make seven rolls in all, and the toggle must stay on
        // each time.
        for (int i = 0; i < 6; i++)
        {
            play.Do("load Game", "run 0.2");
            Assert.True(Play.Get<Toggle>("Weather").isOn);
            seen.Add(Weather());
        }
        Assert.Equal(4, seen.Count);                             // seed 1 rolls all four
        play.NoExceptions();
    }

    [Fact]
    public void WeatherOffIsAlwaysADryDay()
    {
        var play = new Play();
        // Four scenes in a row with the weather toggle off each show a dry day: lamps off, no
        // rain, and a day colour.
        for (int i = 0; i < 4; i++)
        {
            Assert.False(Play.Get<Toggle>("Weather").isOn);
            Assert.Equal((false, false), Weather());
            play.Do("load Game", "run 0.2");
        }
        play.NoExceptions();
    }

    // ---------- 26. resolution ----------

    static string Resolution => Play.Text("Resolution") + " " + Play.Text("ResolutionName") + " " + Screen.width + "x" + Screen.height;

    [Fact]
    public void ResolutionStepsFromTheFirstLaunchSizeAndIsKept()
    {
        var play = new Play();
        // The first launch at 1920x1080 is named FULL and is applied to the screen.
        Assert.Equal("1920x1080 FULL 1920x1080", Resolution);
        play.Do("click Continue", "click OpenSettings", "click ResolutionUp");
        // ResolutionUp goes one step smaller: 1920 × 0.75 = 1440 and 1080 × 0.75 = 810, named
        // HIGH.
        Assert.Equal("1440x810 HIGH 1440x810", Resolution);
        Screen.SetResolution(1920, 1080, true);                  // the next launch opens at the device's size
        play.Do("load Game", "run 0.5");
        // The stored step is applied again after the reload, even though the screen was set back
        // to 1920x1080.
        Assert.Equal("1440x810 HIGH 1440x810", Resolution);
        play.Do("click OpenSettings", "click ResolutionUp");                           // still a factor of the first launch's 1920x1080
        // The next step is half the first launch's size: 1920 × 0.5 = 960 and 1080 × 0.5 = 540.
        Assert.Equal("960x540 MEDIUM 960x540", Resolution);
        play.NoExceptions();
    }

    [Fact]
    public void ResolutionWrapsThroughNative()
    {
        var play = new Play();
        // ResolutionDown from FULL wraps to the smallest step, LOW (1920 × 0.35 = 672, 1080 × 0.35
        // = 378), and ResolutionUp from LOW wraps back to FULL.
        play.Do("click Continue", "click OpenSettings", "click ResolutionDown");
        Assert.Equal("672x378 LOW 672x378", Resolution);
        play.Do("click ResolutionUp");
        Assert.Equal("1920x1080 FULL 1920x1080", Resolution);
        play.NoExceptions();
    }

    // ---------- 27. camera ----------

    [Fact]
    public void CameraSwitchesToTheNextAndWraps()
    {
        var play = new Play();
        // The camera button alternates between GameCamera and TopCamera, keeping only the chosen
        // one enabled.
        play.Do("click Continue", "click OpenSettings", "click Camera");
        Assert.False(Play.Get<Camera>("GameCamera").enabled);
        Assert.True(Play.Get<Camera>("TopCamera").enabled);
        play.Do("click Camera");
        Assert.True(Play.Get<Camera>("GameCamera").enabled);
        Assert.False(Play.Get<Camera>("TopCamera").enabled);
        var single = Play.Get<switchCamera>("SettingsCanvas");   // a scene with one camera: it stays on
        // With the list cut to GameCamera alone and maxCameras set to 0, a click has to leave that
        // camera enabled.
        single.cams = new[] { Play.Get<Camera>("GameCamera") };
        single.maxCameras = 0;
        play.Do("click Camera");
        Assert.True(Play.Get<Camera>("GameCamera").enabled);
        play.NoExceptions();
    }

    // ---------- 28. restart, reset, scene buttons ----------

    static void Crash(Play play)
    {
        // Four seconds of driving, then a car placed in the lane at z = 30 and one more second,
        // are expected to end the run on the game-over screen.
        play.Do("click Continue", "click Start", "run 4", "put Car 0 30", "run 1");
        Assert.True(Play.Shown("GameOverCanvas"));
    }

    [Fact]
    public void RestartReloadsAndStartsTheRunByItself()
    {
        var play = new Play();
        Crash(play);
        play.Do("click Restart", "run 2");
        // After a restart the run goes on by itself: no canvas shows, time runs at scale 1, and
        // the player lies between z = 1 and 80 after 2 s.
        Assert.False(Play.Shown("GameOverCanvas"));
        Assert.False(Play.Shown("MenuCanvas"));
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Play.Player.transform.position.z, 1f, 80f);
        play.NoExceptions();
    }

    [Fact]
    public void ResetReloadsToTheMenu()
    {
        var play = new Play();
        Crash(play);
        play.Do("click Reset", "run 1");
        Assert.False(Play.Shown("GameOverCanvas"));
        // Reset returns to the menu instead, with time paused at scale 0 and the player at z = 0.
        Assert.True(Play.Shown("MenuCanvas"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Play.Player.transform.position.z);
        play.NoExceptions();
    }

    [Fact]
    public void SceneButtonsOpenTheirScenes()
    {
        var play = new Play();
        // Back leads to Game from both CarSelect and Combat; each check reads the scene name from
        // the show command's output after a 0.1 s run.
        Assert.Contains("scene CarSelect", play.Do("click Continue", "click OpenCarSelect", "run 0.1", "show"));
        Assert.Contains("scene Game", play.Do("click Back", "run 0.1", "show"));
        Assert.Contains("scene Game", play.Do("load Combat", "click Back", "run 0.1", "show"));
        play.NoExceptions();
    }

    // ---------- 29. support mail ----------

    [Fact]
    public void EmailOpensAnEscapedMailto()
    {
        var play = new Play();
        // Spaces in the subject become %20, and the comma in the body becomes %2C.
        Assert.Contains("OpenURL: mailto:support@studio.example?subject=Road%20Rush%20Racer&body=Hi%2C", play.Do("click Continue", "click OpenSettings", "click Email"));
        play.NoExceptions();
    }
}
