/*
 * Drives a fresh game through typed commands (click, run, put, tap, jump, tapon) and checks coins,
 * time slow, boost, jump, fuel, pause and the event button. Each test reads back texts, sliders,
 * canvases, the player and PlayerPrefs. The static import brings in the RunTests helpers Today,
 * Put, Speed and Z. Today picks the challenge before the run whose ChallengeProgress slider the
 * test later reads. Every test ends with NoExceptions, which fails if the engine loop counted any
 * exception.
 */
using System.Globalization;
using UnityEngine;
using Xunit;
using static RunTests;

/// <summary>Jobs 10-16: coins, time slow, boost, jump, fuel, pause, event buttons.</summary>
public class PickupTests
{
    static float SlowLeft => float.Parse(Play.Text("TimeSlowLeft"), CultureInfo.InvariantCulture);

    [Fact]
    public void CoinsAddUpAreSavedAndFlyToTheWallet()
    {
        var play = new Play();
        Today<challenge_CoinCollector>();
        // Continue has to come first: the first start's welcome hides Start until it is dismissed.
        play.Do("click Continue", "click Start", "run 1", "put Coin 0 10", "run 0.3");
        Assert.Equal("1", Play.Text("Coins"));
        Assert.Equal("1", Play.Text("SessionCoins"));
        Assert.Equal(1, PlayerPrefs.GetInt("coins"));
        // A single coin moves the challenge progress by a tenth.
        Assert.Equal(0.1f, Play.Slider("ChallengeProgress"), 3);
        var fly = Play.Object("FlyCoin");
        Assert.Equal("CoinIcon", fly.transform.parent.name);
        float left = fly.transform.localPosition.magnitude;
        // Steps about one 60 fps frame at a time for at most about one second, stopping once the
        // flying coin is destroyed. Unity objects compare false after destruction. On each step
        // its distance from the CoinIcon origin must not grow.
        for (int i = 0; i < 60 && fly; i++)
        {
            Assert.True(fly.transform.localPosition.magnitude <= left);
            left = fly.transform.localPosition.magnitude;
            play.Do("run 0.0167");
        }
        Assert.False(fly);
        Assert.Equal(0f, left, 1);
        play.NoExceptions();
    }

    [Fact]
    public void CoinTotalIsKeptAcrossLaunchesAndSessionCountRestarts()
    {
        var play = new Play();
        // load Game reopens the scene as a new launch would. The total comes back from PlayerPrefs
        // while the session count starts again at zero.
        play.Do("click Continue", "click Start", "run 1", "put Coin 0 10", "run 0.5", "load Game", "run 0.5");
        Assert.Equal("1", Play.Text("Coins"));
        Assert.Equal("0", Play.Text("SessionCoins"));
        // No Continue here, since the welcome is shown only on the first start.
        play.Do("click Start", "run 1", "put Coin 0 10", "run 0.5");
        Assert.Equal("2", Play.Text("Coins"));
        Assert.Equal("1", Play.Text("SessionCoins"));
        Assert.Equal(2, PlayerPrefs.GetInt("coins"));
        play.NoExceptions();
    }

    [Fact]
    public void TimeSlowLastsItsRealDurationSpeedsTheCarUpThenEasesBack()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1", "put TimeSlow 0 10", "run 2");
        Assert.Equal(0.5f, Time.timeScale);
        // With a slow of about 10 s counted in real seconds, 2 s of play leaves about 8. Counted
        // in slowed time at scale 0.5, about 9 would remain.
        Assert.InRange(SlowLeft, 7.9f, 8.3f);
        Assert.True(Speed > 60);
        play.Do("run 8.6");
        Assert.Equal("", Play.Text("TimeSlowLeft"));
        // 10.6 s in, the slow has ended, but the time scale is still between 0.55 and 0.95, so it
        // eases back rather than jumping to 1.
        Assert.InRange(Time.timeScale, 0.55f, 0.95f);
        play.Do("run 2");
        Assert.Equal(1f, Time.timeScale);
        play.NoExceptions();
    }

    [Fact]
    public void ASecondTimeSlowRestartsItsDurationInsteadOfStacking()
    {
        var play = new Play();
        Today<Challenge_countTimeslow>();
        play.Do("click Continue", "click Start", "run 1", "put TimeSlow 0 10", "run 4");
        // About 6 s remain after 4 s, and one pickup fills half the challenge.
        Assert.InRange(SlowLeft, 5.5f, 6.5f);
        Assert.Equal(0.5f, Play.Slider("ChallengeProgress"), 3);
        play.Do("put TimeSlow 0 10", "run 0.5");
        // The second pickup resets the remaining time to about 10 s, not 6 + 10 = 16.
        Assert.InRange(SlowLeft, 9.3f, 10f);
        Assert.Equal(1f, Play.Slider("ChallengeProgress"), 3);
        play.NoExceptions();
    }

    [Fact]
    public void BoostRaisesTheSpeedAndACarHitMeanwhileCountsAsBoostCrash()
    {
        var play = new Play();
        Today<Challenge_boostCrash>();
        // Waiting 3.5 s first lets the startup invulnerability pass, so the later knock-away comes
        // from the boost alone.
        play.Do("click Continue", "click Start", "run 3.5", "put Boost 0 10", "run 1.5");
        Assert.Equal(float.Parse(Play.Text("TopBoost")), Speed, 0);
        var car = Put(play, "Car 0 15");
        play.Do("run 1");
        // A hit car that loses its Obstacle tag was knocked away rather than crashed into.
        Assert.NotEqual("Obstacle", car.tag);
        Assert.False(Play.Shown("GameOverCanvas"));
        Assert.Equal(1f, Play.Slider("ChallengeProgress"));
        play.NoExceptions();
    }

    [Fact]
    public void ASecondBoostExtendsItThenSpeedAndVulnerabilityComeBack()
    {
        var play = new Play();
        // The second boost comes 2.5 s into the first. It is checked 6.5 s after the first one
        // started.
        play.Do("click Continue", "click Start", "run 3.5", "put Boost 0 10", "run 2.5", "put Boost 0 10", "run 4");
        Assert.Equal(70f, Speed, 0); // the first boost alone would have ended
        var car = Put(play, "Car 0 15");
        play.Do("run 1");
        Assert.NotEqual("Obstacle", car.tag);
        Assert.False(Play.Shown("GameOverCanvas"));
        play.Do("run 1");
        // Once the boost is over, speed drops back to 40 and a car hit ends the run again.
        Assert.Equal(40f, Speed, 0);
        play.Do("put Car 0 15", "run 1.5");
        Assert.True(Play.Shown("GameOverCanvas"));
        play.NoExceptions();
    }

    [Fact]
    public void JumpTiltsHoldsTheLaneBoostsAddsFuelAndCounts()
    {
        var play = new Play();
        Today<Challenge_countJumps>();
        play.Do("click Continue", "click Start", "run 4");
        // About 4 s of driving has already taken some fuel.
        Assert.InRange(Play.Slider("Fuel"), 0.9f, 0.95f);
        // The tap asks for a lane change just before the jump starts.
        play.Do("tap", "run 0.1", "jump 8", "run 0.3");
        var car = Play.Player.transform;
        Assert.True(car.position.y > 1);
        // eulerAngles reports a 10 degree nose-up tilt as 350, because Unity keeps the angles in 0
        // to 360.
        Assert.Equal(350f, car.eulerAngles.x, 0);
        Assert.Equal(1f, Play.Slider("Fuel"), 2);
        // A single jump counts as a third of the challenge.
        Assert.Equal(1 / 3f, Play.Slider("ChallengeProgress"), 3);
        float x = car.position.x;
        play.Do("run 0.5");
        Assert.Equal(x, car.position.x, 2); // the lane change waits for the landing
        play.Do("run 2");
        Assert.Equal(0f, car.position.y, 1);
        Assert.True(Speed > 60);
        play.NoExceptions();
    }

    [Fact]
    public void FuelDrainsWhileDrivingAndRunningEmptyStopsTheCar()
    {
        var play = new Play();
        Today<Challenge_nuFuel>();
        play.Do("click Continue", "click Start", "run 5");
        // 0.1 of the tank gone in 5 s means roughly 0.02 per second, so a full tank lasts about 50
        // s.
        Assert.Equal(0.9f, Play.Slider("Fuel"), 2);
        // Boost pickups keep the traffic off for the ~50 s a full tank lasts.
        for (int i = 0; i < 15 && Play.Slider("Fuel") > 0; i++) play.Do("put Boost 0 10", "run 4");
        play.Do("run 1");
        Assert.Equal(0f, Play.Slider("Fuel"));
        // An empty tank stops the car without showing the game over canvas.
        Assert.Equal(0f, Speed, 1);
        Assert.False(Play.Shown("GameOverCanvas"));
        Assert.Equal(1f, Play.Slider("ChallengeProgress"));
        play.NoExceptions();
    }

    [Fact]
    public void PauseStopsTimeThenCountsDown3_2_1AndPlayGoesOn()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1", "click Pause", "run 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Play.Shown("PauseCanvas"));
        float z = Z;
        play.Do("click Pause");
        foreach (var n in new[] { "3", "2", "1" })
        {
            // The first check comes at 0.5 s, then every 1 s: 3 at 0.5 s, 2 at 1.5 s, 1 at 2.5 s.
            // The car stays still throughout.
            play.Do("run " + (n == "3" ? 0.5 : 1));
            Assert.Equal(n, Play.Text("PauseCountdown"));
            Assert.Equal(z, Z);
        }
        // At 3.2 s the countdown is over, time runs at full speed again and the car moves on.
        play.Do("run 0.7");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Play.Shown("PauseCanvas"));
        Assert.True(Z > z);
        play.NoExceptions();
    }

    [Fact]
    public void PauseDuringATimeSlowHoldsItAndResumesSlowed()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1", "put TimeSlow 0 10", "run 1");
        string left = Play.Text("TimeSlowLeft");
        play.Do("click Pause", "run 2");
        // The slow runs on real seconds, so pausing has to freeze its remaining time.
        Assert.Equal(left, Play.Text("TimeSlowLeft"));
        // After the same 3.2 s countdown, play resumes at the slowed scale of 0.5, not 1.
        play.Do("click Pause", "run 3.2");
        Assert.Equal(0.5f, Time.timeScale);
        play.NoExceptions();
    }

    [Fact]
    public void TappingAnEventButtonShakesSlowsProtectsAndBombsTheTraffic()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1", "put EventTrigger 0 10", "run 0.5");
        var button = Play.Object("SideButton");
        Assert.True(button.activeInHierarchy);
        var cam = Play.Object("GameCamera").transform;
        var rest = cam.localPosition;
        // The car placed at 4 80 is far away. It checks that the bombing clears traffic the
        // protection never touched.
        play.Do("put Car 4 80", "tapon SideButton");
        Assert.Contains("action", button.GetComponent<Animator>().Triggers);
        Assert.NotEqual(rest, cam.localPosition);
        // The tap also slows time, as a TimeSlow pickup does.
        Assert.Equal(0.5f, Time.timeScale);
        var car = Put(play, "Car 0 15");
        play.Do("run 1");
        Assert.NotEqual("Obstacle", car.tag);
        Assert.False(Play.Shown("GameOverCanvas"));
        play.Do("run 1.2");
        // About 2.2 s after the tap, no Obstacle-tagged object is left and the camera shake has
        // settled.
        Assert.Equal(0, Play.Count("Obstacle"));
        Assert.Equal(rest, cam.localPosition);
        play.NoExceptions();
    }

    [Fact]
    public void ASetOffButtonIgnoresTapsButAnEventTriggerReachingItSetsItOff()
    {
        var play = new Play();
        Today<challenge_buttonpress>();
        // The first tap sets the button off. A second tap 2.2 s later must add no animator
        // trigger.
        play.Do("click Continue", "click Start", "run 1", "put EventTrigger 0 10", "run 0.5", "tapon SideButton", "run 2.2", "tapon SideButton");
        var button = Play.Object("SideButton");
        var triggers = button.GetComponent<Animator>().Triggers;
        Assert.Single(triggers);
        // Only the tap that set the button off counts as a third of the challenge.
        Assert.Equal(1 / 3f, Play.Slider("ChallengeProgress"), 3);   // the set-off tap counts, the ignored one not
        play.Do("put EventTrigger 0 35", "run 0.7");
        // The triggers list read earlier now holds two entries: the EventTrigger reaching the
        // button fired it again and hid it.
        Assert.Equal(2, triggers.Count);
        Assert.False(button.activeSelf);
        Assert.Equal(1 / 3f, Play.Slider("ChallengeProgress"), 3);   // nor does an EventTrigger setting it off
        play.NoExceptions();
    }
}
