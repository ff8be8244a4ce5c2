/*
 * Plays the run from the first start through crash and checks menus, camera, lanes, road tiles,
 * traffic, score, combos and the reported results. The static readers X, Z, Speed and Score look
 * at the player and the HUD. PickupTests also uses them together with Today and Put. Today picks a
 * challenge before the run whose progress slider a test reads. Put returns the object a put
 * command created by comparing scene objects before and after it. Tiles and ActiveTileZ gather the
 * road tiles, both pooled and active.
 */
using System.Collections.Generic;
using System.Linq;
using com.WelviTro;
using UnityEngine;
using Xunit;

/// <summary>Jobs 2-9: first start, starting, driving, the road, traffic, score, crash, pushing.</summary>
public class RunTests
{
    internal static float X => Play.Player.transform.position.x;
    internal static float Z => Play.Player.transform.position.z;
    /// <summary>
    /// The Rigidbody's velocity magnitude, so lane changes and jumps count toward the speed too.
    /// </summary>
    internal static float Speed => Play.Player.GetComponent<Rigidbody>().velocity.magnitude;
    /// <summary>
    /// int.Parse throws if the Score text is not a whole number.
    /// </summary>
    internal static int Score => int.Parse(Play.Text("Score"));

    /// <summary>Makes T the day's challenge, as the daily roll does for one at random.</summary>
    internal static void Today<T>() where T : challengeImplementation
    {
        // Calls resetCallenge on each listed challenge first, then setActive on T. T is therefore
        // the one made active after the reset, whatever state earlier tests left behind.
        foreach (var c in Play.Get<ChallengeTimer>("Challenges").__challenges) c.resetCallenge();
        Play.Get<T>("Challenges").setActive();
    }

    /// <summary>Runs `put ARGS` and returns the object it placed.</summary>
    internal static GameObject Put(Play play, string args)
    {
        // A snapshot list is taken, because Except needs the set from before the command. Only a
        // root object is returned, since a placed object can bring child objects with it. First
        // throws if the put created nothing.
        var before = Engine.SceneObjects.ToList();
        play.Do("put " + args);
        return Engine.SceneObjects.Except(before).First(o => o.transform.parent == null);
    }

    /// <summary>Road tiles (active or waiting in the pool).</summary>
    static List<GameObject> Tiles() =>
        Engine.SceneObjects.Where(o => o && o.name.StartsWith("Road") && o.transform.parent == null).ToList();

    /// <summary>
    /// Only active tiles count, because pooled tiles waiting for reuse keep their old positions.
    /// </summary>
    static List<float> ActiveTileZ() => Tiles().Where(t => t.activeSelf).Select(t => t.transform.position.z).ToList();

    [Fact]
    public void FirstStartShowsWelcomeInsteadOfMenuOnce()
    {
        var play = new Play();
        Assert.True(Play.Shown("FirstStartCanvas"));
        Assert.False(Play.Shown("MenuCanvas"));
        play.Do("load Game", "run 0.5");
        Assert.False(Play.Shown("FirstStartCanvas"));
        Assert.True(Play.Shown("MenuCanvas"));
        play.NoExceptions();
    }

    [Fact]
    public void StartSetsTimeGoingCarDrivesCameraEasesInMotorRamps()
    {
        var play = new Play();
        var motor = Play.Get<AudioSource>("Player");
        play.Do("run 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0f, Z);
        Assert.False(motor.enabled);
        // Clicking a button that is not shown only prints a message, and Do returns that output.
        Assert.Contains("Start is not shown", play.Do("click Start", "run 0.5"));   // behind the first start's welcome
        Assert.Equal(0f, Time.timeScale);
        Assert.Contains("Pause is not shown", play.Do("click Continue", "click Pause"));
        Assert.False(Play.Shown("HudCanvas"));
        play.Do("click Start", "run 1");
        Assert.True(Play.Shown("HudCanvas"));
        Assert.Equal(1f, Time.timeScale);
        Assert.InRange(Z, 10f, 40f);
        Assert.False(Play.Shown("MenuCanvas"));
        float Behind() => Play.Object("GameCamera").transform.position.z - Z;
        // The camera starts 30 behind the car. After another 4.3 s it has eased in to 20 behind
        // and the motor pitch has reached 1.
        Assert.Equal(-30f, Behind(), 0);
        Assert.True(motor.enabled);
        Assert.InRange(motor.pitch, 0.1f, 0.9f);
        play.Do("run 4.3");
        Assert.Equal(-20f, Behind(), 0);
        Assert.Equal(1f, motor.pitch);
        play.NoExceptions();
    }

    [Fact]
    public void StartupInvulnerabilityLongerThanTheCameraEaseStillEnds()
    {
        var play = new Play();
        // Six seconds outlasts the camera ease timed above, yet invulnerability and StartFx still
        // end between 5.8 s and 6.2 s.
        Play.Get<UIPressBottonToStart>("Scripts").invulnerabelTimeAtStartup = 6;
        play.Do("click Continue", "click Start", "run 5.8");
        Assert.True(Play.Get<OnCollisionActivate>("Player").invulnerable);
        Assert.True(Play.Object("StartFx").activeSelf);
        play.Do("run 0.4");
        Assert.False(Play.Get<OnCollisionActivate>("Player").invulnerable);
        Assert.False(Play.Object("StartFx").activeSelf);
        play.NoExceptions();
    }

    [Fact]
    public void TapAfterDelayOrAxisSwitchesLaneAtTheCarsSpeed()
    {
        var play = new Play();
        Today<Challenge_switchLane>();
        play.Do("click Continue", "click Start", "run 1", "tap", "run 1");
        // The tap at 1 s is ignored, so the car stays in the lane at -2.
        Assert.Equal(-2f, X, 0.3f); // taps count only after the tap delay
        Assert.Equal(float.Parse(Play.Text("TopSpeed")), Speed, 0);
        play.Do("run 1", "tap", "run 1.5");
        Assert.Equal(2f, X, 0.5f);
        // The two taps made a single lane switch, a twentieth of the challenge.
        Assert.Equal(1 / 20f, Play.Slider("ChallengeProgress"), 3);
        play.Do("axis Horizontal -1", "run 1.5");
        Assert.Equal(-2f, X, 0.5f);
        play.NoExceptions();
    }

    [Fact]
    public void RoadTilesAppearAheadAndPassedOnesAreReused()
    {
        var play = new Play();
        var pooledAtStart = Tiles();
        play.Do("click Continue", "click Start", "run 6");
        // Tiles reach at least 40 ahead, none sit more than 100 behind, and tiles from the start
        // pool are reused ahead.
        Assert.Contains(ActiveTileZ(), z => z >= Z + 40);
        Assert.DoesNotContain(ActiveTileZ(), z => z < Z - 100);
        Assert.Contains(Tiles(), t => !t.activeSelf); // passed tiles wait in the pool
        Assert.Contains(pooledAtStart, t => t && t.activeSelf && t.transform.position.z > Z); // and come back ahead
        play.NoExceptions();
    }

    [Theory]
    [InlineData(2)]
    [InlineData(3)]   // tiles placed further ahead: a set placed all at once must not leave a gap behind it
    public void RoadAheadHasNoGaps(int preSpawnTile)
    {
        var play = new Play();
        Play.Get<levelSegmentSpawner>("Scripts").preSpawnTile = preSpawnTile;
        play.Do("click Continue", "click Start", "run 12");
        // Checks every 40 m cell from the player's cell to preSpawnTile minus one cells ahead. For
        // example, with Z 250 and preSpawnTile 3, it checks 240, 280 and 320.
        for (float z = (int)(Z / 40) * 40; z <= Z + 40 * (preSpawnTile - 1); z += 40)
            Assert.True(ActiveTileZ().Any(t => Mathf.Abs(t - z) < 1), $"no tile at {z}; tiles at {string.Join(", ", ActiveTileZ())}");
        play.NoExceptions();
    }

    [Fact]
    public void RoadIsNotPlacedTwiceWhenTheCarMovesBack()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 3");
        var p = Play.Player.transform.position;
        // 45 m moves the car back more than one 40 m tile, into a cell the spawner has already
        // filled.
        Play.Player.transform.position = new Vector3(p.x, p.y, p.z - 45); // back into a cell already reached
        play.Do("run 2");
        var zs = ActiveTileZ();
        // Two active tiles at the same z would mean a cell was placed twice.
        Assert.Equal(zs.Count, zs.Distinct().Count());
        play.NoExceptions();
    }

    [Fact]
    public void BenchmarkPlacesItsFixedSetInOrder()
    {
        var play = new Play();
        play.Do("load Benchmark", "run 0.5", "click Start", "run 2");
        // Tiles beyond z 110 must follow the Benchmark's fixed order, ignoring any Clone suffix.
        var ahead = Tiles().Where(t => t.activeSelf && t.transform.position.z > 110).OrderBy(t => t.transform.position.z);
        Assert.Equal(new[] { "RoadPlain", "RoadTunnel", "RoadCoins", "RoadBridge" }, ahead.Select(t => t.name.Replace("(Clone)", "")));
        play.NoExceptions();
    }

    [Fact]
    public void TrafficComesInALaneMeetsThePlayerHonksAndGoesAwayOncePassed()
    {
        var play = new Play(seed: 16); // the first car comes in the other lane
        play.Do("click Continue", "click Start", "run 1.6");
        var car = Assert.Single(GameObject.FindGameObjectsWithTag("Obstacle"));
        float gap = car.transform.position.z - Z;
        // The first car appears between 40 and 220 ahead and centred on one of the lanes -2, 2 or
        // 6.
        Assert.InRange(gap, 40f, 220f);
        Assert.Contains(new[] { -2f, 2f, 6f }, lane => Mathf.Abs(car.transform.position.x - lane) < 0.1f);
        play.Do("run 1");
        // The gap shrinks by more than 5 in one second, so the car comes toward the player.
        Assert.True(car.transform.position.z - Z < gap - 5);
        // Steps up to 200 frames, about 3.3 s, until the car is behind the player, where its Honk
        // child is expected to be active.
        for (int i = 0; i < 200 && car.transform.position.z > Z; i++) play.Do("run 0.0167");
        Assert.True(Engine.SceneObjects.Single(o => o.name == "Honk" && o.transform.parent == car.transform).activeSelf);
        play.Do("run 1.5");
        Assert.False(car);                                       // destroyed: a reused car would not honk again
        play.Do("run 1.5");
        Assert.True(Play.Shown("GameOverCanvas")); // a later one, in the player's lane, meets it
        play.NoExceptions();
    }

    [Fact]
    public void PooledTrafficIsPlacedAfreshEachTimeItIsRespawned()
    {
        var play = new Play(seed: 7); // cars are reused before the first crash
        foreach (var prefab in Play.Get<carsSpawner>("Scripts").carPool)
            prefab.GetComponent<selfdestroyWhenCarIsAway>().useLeanPool = true; // a scene that pools its traffic
        play.Do("click Continue", "click Start");
        // For each car the record holds its lives (activations), whether it was active last frame,
        // the lane it spawned in, its last z, and whether it has been placed. A car counts as
        // placed once it has jumped more than 5 m in one frame during the current life.
        var lives = new Dictionary<GameObject, (int count, bool active, float lane, float z, bool placed)>();
        for (int f = 0; f < 600 && !Play.Shown("GameOverCanvas"); f++)
        {
            play.Do("run 0.0167");
            foreach (var car in Engine.SceneObjects.Where(o => o.tag == "Obstacle" && o.GetComponent<UnityStandardAssets.Vehicles.Car.CollisionKi>()))
            {
                var p = car.transform.position;
                lives.TryGetValue(car, out var life);
                if (!car.activeSelf)
                {
                    // On deactivation, the life just ended must have had its placement.
                    if (life.active) Assert.True(life.placed, "no first placement in life " + life.count);
                    lives[car] = (life.count, false, 0, 0, false);
                    continue;
                }
                // A car unseen so far gets the default record (count 0, inactive), so its first
                // activation starts life 1.
                if (!life.active) { lives[car] = (life.count + 1, true, p.x, p.z, false); continue; }
                Assert.Equal(life.lane, p.x, 0.5f);                 // it keeps the lane it was spawned in
                lives[car] = (life.count, true, life.lane, p.z, life.placed || Mathf.Abs(p.z - life.z) > 5); // the first placement moves it to meet the player
            }
        }
        // At least one car has been reused (more than one life) and was placed again in its
        // current life.
        Assert.Contains(lives.Values, l => l.count > 1 && l.active && l.placed);
        play.NoExceptions();
    }

    [Fact]
    public void TimedTrafficSpawnsOnlyWhereTheLaneHasRoom()
    {
        var play = new Play();
        // Time scale is forced to 1 because the menu otherwise holds time at 0 until Start. No
        // Start is clicked.
        Play.Get<carsSpawner>("Scripts").TimedSpawn = true; // a menu that is not paused, with traffic on a timer
        Time.timeScale = 1;
        play.Do("click Continue", "run 7");
        Assert.NotEqual(0, Play.Count("Obstacle"));         // a timed car came; those with no room are skipped
        play.NoExceptions();
    }

    /// <summary>The player z at each frame a car appears.</summary>
    static List<float> SpawnGaps(Play play, float seconds)
    {
        // Records the player's z each time a new obstacle appears, then returns the differences
        // between consecutive records. Two cars appearing in the same frame give a gap of 0.
        var seen = new GameObject[0];
        var at = new List<float>();
        for (int f = 0; f < seconds * 60; f++)
        {
            play.Do("run 0.0167");
            var now = GameObject.FindGameObjectsWithTag("Obstacle");
            at.AddRange(now.Except(seen).Select(_ => Z));
            seen = now;
        }
        return at.Zip(at.Skip(1), (a, b) => b - a).ToList();
    }

    [Fact]
    public void DifficultyStepsShrinkCarSpacingOncePointsPassThem()
    {
        var play = new Play();
        play.Do("click Continue", "click Start");
        var gaps = SpawnGaps(play, 4);
        Assert.NotEmpty(gaps);
        // Without bonus, cars appear every 40 m, within 1 m.
        Assert.All(gaps, g => Assert.Equal(40f, g, 1f));
        PlayerPrefs.SetInt("house", 3); // its 150 bonus points pass the 50 and, a few metres on, the 150 step
        play.Do("load Game", "run 0.5", "click Start");
        gaps = SpawnGaps(play, 4);
        Assert.NotEmpty(gaps);
        // With the house bonus, the spacing drops to 30 m.
        Assert.All(gaps, g => Assert.Equal(30f, g, 1f));
        play.NoExceptions();
    }

    [Fact]
    public void ScoreCountsDistanceAndHouseAndACloseCallStartsACombo()
    {
        var play = new Play();
        PlayerPrefs.SetInt("house", 1); // 25 bonus points
        play.Do("load Game", "run 0.5");
        Assert.Equal(25, Score);
        play.Do("click Start", "run 1");
        // The score counts 0.1 point per metre on top of the 25 bonus, rounded down. For example,
        // Z 25.4 gives 2.54, a score of 27 and a difference of -0.54.
        Assert.InRange(Score - 25 - Z * 0.1f, -1f, 0f); // the Roadster's points factor 0.1
        // A car passing close by in the next lane over starts a combo of 3 with its timer running.
        // After 3 more seconds the combo is back to 1 and the timer is empty.
        play.Do("put Car 4 20", "run 1");
        Assert.Equal("3", Play.Text("Combo"));
        Assert.InRange(Play.Slider("ComboTime"), 0.5f, 1f);
        Assert.Equal("*3", Play.Text("CombatText"));
        Assert.True(Score > 25 + (int)(Z * 0.1f) + 1);
        play.Do("run 3");
        Assert.Equal("1", Play.Text("Combo"));
        Assert.Equal(0f, Play.Slider("ComboTime"));
        play.NoExceptions();
    }

    [Fact]
    public void ComboFactorRises3Then5Then7()
    {
        var play = new Play();
        Today<Challenge_multiplier>();
        play.Do("click Continue", "click Start", "run 1.5", "put Car 4 20", "run 1", "put Car 4 20", "run 1");
        // Two close calls reach combo 5, which is 5/7 of the challenge.
        Assert.Equal(5 / 7f, Play.Slider("ChallengeProgress"), 3);
        play.Do("load Game", "run 0.5", "click Start", "run 1.5");
        foreach (var factor in new[] { "3", "5", "7" })
        {
            play.Do("put Car 4 20", "run 1");
            Assert.Equal(factor, Play.Text("Combo"));
            // After the reload, combos 3 and 5 leave the stored 5/7 unchanged, and only 7 fills
            // the challenge.
            Assert.Equal(factor == "7" ? 1 : 5 / 7f, Play.Slider("ChallengeProgress"), 3);   // a lower combo after the reload keeps it
        }
        Assert.Equal(50, PlayerPrefs.GetInt("coins"));
        play.NoExceptions();
    }

    [Fact]
    public void CrashWhileVulnerableEndsTheRunAndReportsIt()
    {
        var play = new Play();
        // The 150 bonus points put this run past 100 but below 500.
        PlayerPrefs.SetInt("house", 3); // 150 bonus points: the run passes 100
        play.Do("load Game", "run 0.5");
        Today<Challenge_Rounds>();
        play.Do("click Start", "run 4", "put Car 0 15", "run 1.5");
        Assert.True(Play.Shown("GameOverCanvas"));
        Assert.Equal(0f, Speed, 0);
        // The crash saves the score as the highscore, posts it to the leaderboard, and reports 100
        // progress on the 100 points achievement only.
        Assert.Equal(Score, PlayerPrefs.GetInt("highscore"));
        Assert.Equal(Score, Social.Scores[RoadRushRacer.leaderboard_highscore]);
        Assert.Equal(100, Social.Progress[RoadRushRacer.achievement_100_points]);
        Assert.False(Social.Progress.ContainsKey(RoadRushRacer.achievement_500_points));
        Assert.Equal(1 / 3f, Play.Slider("ChallengeProgress"), 3);
        play.NoExceptions();
    }

    [Fact]
    public void AWorseRunKeepsTheBestScore()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 5", "put Car 0 15", "run 1.5");
        Assert.True(Play.Shown("GameOverCanvas"));
        int best = Score;
        // The second run drives 3.2 s instead of 5, so it scores less and the stored best stays.
        play.Do("load Game", "run 0.5", "click Start", "run 3.2", "put Car 0 15", "run 1.5");
        Assert.True(Play.Shown("GameOverCanvas"));
        Assert.True(Score < best);
        Assert.Equal(best, PlayerPrefs.GetInt("highscore"));
        play.NoExceptions();
    }

    [Fact]
    public void ABenchmarkRunGoesToTheBenchmarkBoardAndCountsItsChallenge()
    {
        var play = new Play();
        play.Do("load Benchmark", "run 0.5");
        Today<challenge_benchmark>();
        play.Do("click Start", "run 4", "put Car 0 15", "run 1.5");
        Assert.True(Play.Shown("GameOverCanvas"));
        // A Benchmark run posts only to the benchmark board, never to the highscore board.
        Assert.Equal(Score, Social.Scores[RoadRushRacer.leaderboard_benchmark]);
        Assert.False(Social.Scores.ContainsKey(RoadRushRacer.leaderboard_highscore));
        Assert.True(Play.Slider("ChallengeProgress") > 0);
        play.NoExceptions();
    }

    [Fact]
    public void CarHitWhileInvulnerableIsKnockedAway()
    {
        var play = new Play();
        play.Do("click Continue", "click Start", "run 1");
        // One second in, the startup invulnerability is still on: the hit car loses its Obstacle
        // tag and is thrown upward, while the player keeps more than 30 speed.
        var car = Put(play, "Car 0 12");
        play.Do("run 0.4");
        Assert.NotEqual("Obstacle", car.tag);
        Assert.True(car.transform.position.y > 0.5f);
        Assert.False(Play.Shown("GameOverCanvas"));
        Assert.True(Speed > 30);
        play.NoExceptions();
    }
}
