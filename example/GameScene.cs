/*
 * Builds the Game scene in one pass, as the scene file and Inspector would. Build creates the
 * shared scripts object, the player car, the camera rig, the scenery and the prefabs of pickups,
 * traffic and road tiles, then fills the scripts' fields and wires every canvas button to its
 * methods. The private helpers make the repeated shapes. EventButtonObject and Road read the
 * static actionBomb, challengeTimer and roadMaterial fields, so Build sets those before its first
 * call to either helper.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;
using UnityStandardAssets.Vehicles.Car;
using Lean.Localization;

/// <summary>
/// Game: the run and its menus, wired as the scene file and the Inspector would. The player starts
/// at the origin driving +z; its lanes are x = -2 and x = 2. Road-side buttons stand at x = -7.
/// "Benchmark" is the same scene with the benchmark flags set.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Shared by the player box and the Car traffic prefab, so both are 1.6 wide, 1.2 high and 3.5
    /// long.
    /// </summary>
    static readonly Vector3 CarSize = new Vector3(1.6f, 1.2f, 3.5f);

    /// <summary>
    /// The benchmark flag goes to levelSegmentSpawner.__BenchmarkMode and
    /// WeatherManager.__Benchmarking and nowhere else; each call creates a fresh set of objects.
    /// </summary>
    public static void Build(bool benchmark)
    {
        // ---------- the scripts and challenges objects (first: their ActionBomb and ChallengeTimer are wired into the event buttons) ----------
        var scripts = B.Obj("Scripts", tag: "scripts");
        // Most managers are added here with empty fields; their references are filled further
        // down, once the objects they point at exist.
        var txt = scripts.AddComponent<TransformXtoText>();
        var spawner = scripts.AddComponent<carsSpawner>();
        var segments = scripts.AddComponent<levelSegmentSpawner>();
        var difficulty = scripts.AddComponent<DifficultyManager>();
        var press = scripts.AddComponent<UIPressBottonToStart>();
        var restart = scripts.AddComponent<restartScript>();
        scripts.AddComponent<ExitScript>();
        // BackRestartScript is added disabled, and nothing in this method enables it.
        scripts.AddComponent<BackRestartScript>().enabled = false;
        var weather = scripts.AddComponent<WeatherManager>();
        var shake = scripts.AddComponent<screenShake>();
        var bomb = scripts.AddComponent<ActionBomb>();
        var prewarm = scripts.AddComponent<leanSpawner>();
        var firstStart = scripts.AddComponent<firstStartCanvasSetter>();

        // These statics keep whatever the last Build call stored, so buttons made later in that
        // call point at this scene's bomb and timer.
        actionBomb = bomb;
        var challenges = B.Obj("Challenges");
        var timer = challengeTimer = challenges.AddComponent<ChallengeTimer>();
        // Road assigns this single material to every tile's renderer, including the three scene
        // tiles, so it has to exist before the first Road call.
        roadMaterial = new Material { name = "road" };

        // ---------- the player ----------
        var player = B.Box("Player", Vector3.zero, CarSize, tag: "Player");
        // Gravity on and not kinematic: the player is a regular physics body.
        B.Body(player, true, false);
        var car = player.AddComponent<CarController>();
        var cgc = player.AddComponent<carGameController>();
        // The car drives along +z; the lane points Spur1 and Spur2 sit at x = -2 and x = 2, five
        // units ahead.
        cgc.driveDirection = new Vector3(0, 0, 1);
        cgc.Spur1 = new Vector3(-2, 0, 5);
        cgc.Spur2 = new Vector3(2, 0, 5);
        cgc.targetSpeed = 40;
        var puts = player.AddComponent<PowerUpTimeSlow>();
        var pub = player.AddComponent<PowerUpBoost>();
        var oca = player.AddComponent<OnCollisionActivate>();
        var air = player.AddComponent<holdInAirLane>();
        // holdInAirLane gets a pitch of -10 degrees, a boost time of 5, and both car controllers.
        air.inAirRotation = new Vector3(-10, 0, 0);
        air.boostTimeInAir = 5;
        air.cGC = cgc;
        air.cC = car;
        var fuel = player.AddComponent<fuelManager>();
        var coins = player.AddComponent<CoinCounter>();
        var zones = player.AddComponent<TriggerAnimation>();
        var showButton = player.AddComponent<enableEventButton>();
        player.AddComponent<AudioSource>().enabled = false;
        var motor = player.AddComponent<SoundOnDriveEnabled>();
        // pushTraffic comes last: it retags the car it hits, after the crash and boost checks saw it.
        var push = player.AddComponent<pushTraffic>();
        // Explosion values range from (-6, 4, 15) to (6, 8, 30); the explosion prefab itself is
        // set among the player's remaining references.
        push.minimalExplosionValues = new Vector3(-6, 4, 15);
        push.maximalExplosionValues = new Vector3(6, 8, 30);
        // This WheelEffects is later given to carBodyManager as the only element of _WheelEffects.
        var wheels = B.Obj("Wheels", player).AddComponent<WheelEffects>();
        var startFx = B.Obj("StartFx", player);
        // StartFx and Exhaust start inactive; the start script gets StartFx, and
        // SoundOnDriveEnabled gets Exhaust as drivingFx.
        startFx.SetActive(false);
        var exhaust = B.Obj("Exhaust", player);
        exhaust.SetActive(false);
        motor.drivingFx = exhaust;
        // The road-side button that travels with the car: an EventTrigger shows it, the next one sets it off.
        var sideButton = EventButtonObject("SideButton", player, new Vector3(-7, 0, 25));
        sideButton.SetActive(false);
        showButton.environmentButtonObject = sideButton;

        // ---------- camera rig ----------
        var rig = B.Obj("CameraRig");
        // The rig's AutoCamRoadRush targets the player's transform; the start script is handed it
        // as well.
        var acrr = rig.AddComponent<AutoCamRoadRush>();
        acrr.m_Target = player.transform;
        // GameCamera (pitch 45, size 25, enabled) and TopCamera (pitch 90, size 40, disabled)
        // share the rig; the settings' switchCamera gets them in that order.
        var gameCam = Cam("GameCamera", rig, new Vector3(0, 30, -20), 45, 25, true);
        var camAnim = gameCam.gameObject.AddComponent<Animator>();
        var topCam = Cam("TopCamera", rig, new Vector3(0, 60, 10), 90, 40, false);
        // Only the game camera's Animator goes to TriggerAnimation; its tags TunnelZone and
        // BridgeZone match the tags Zone puts on the tunnel and bridge boxes, paired with the
        // triggers tunnel and bridge.
        zones.CameraAnimator = camAnim;
        zones.triggerSets = new[]
        {
            new TriggerAnimation.triggers { TagText = "TunnelZone", TriggerText = "tunnel" },
            new TriggerAnimation.triggers { TagText = "BridgeZone", TriggerText = "bridge" },
        };

        // ---------- lights, rain, houses, scenery ----------
        var sun = B.Obj("Sun", null, new Vector3(0, 50, 0)).AddComponent<Light>();
        var shadowLow = B.Obj("ShadowLightLow").AddComponent<Light>();
        var shadowHigh = B.Obj("ShadowLightHigh").AddComponent<Light>();
        var rain = B.Obj("Rain");
        rain.SetActive(false);
        // All four houses stand at (-16, 0, 10) and differ only in height: 4, 6, 8 and 10.
        // HouseManager later lists them in this order.
        var houses = new GameObject[4];
        for (int i = 0; i < houses.Length; i++)
            houses[i] = B.Box("House" + i, new Vector3(-16, 0, 10), new Vector3(6, 4 + 2 * i, 6));
        var windmill = B.Obj("Windmill", null, new Vector3(-15, 0, 40));
        B.Mesh(windmill);
        var ambient = windmill.AddComponent<randomAnimatorTrigger>();
        ambient.anim = windmill.AddComponent<Animator>();
        // spin gets propability 3 and stop gets 1; the timing values are 3 to start, then between
        // 2 and 4.
        ambient.triggers = new[] { new PropabilityString { trigger = "spin", propability = 3 }, new PropabilityString { trigger = "stop", propability = 1 } };
        ambient.startTime = 3; ambient.minTime = 2; ambient.maxTime = 4;
        // Three unpooled scene tiles at z = 0, 40 and 80, end to end since each tile is 40 long.
        for (int i = 0; i < 3; i++) Road("Road" + i, new Vector3(0, 0, 40 * i), false);

        // ---------- prefabs ----------
        var explosion = B.Obj("Explosion");
        explosion.AddComponent<ParticleSystem>();
        AwayDestroy(explosion, false, 30);
        B.Prefab(explosion);
        var flyCoin = B.Obj("FlyCoin");
        B.Mesh(flyCoin);
        flyCoin.AddComponent<FlyToTarget>();
        B.Prefab(flyCoin);
        var combatText = B.CombatTextPrefab();

        // Coin and Boost are triggers and TimeSlow is solid; pickups made without a parent get a
        // self-destroy distance of 30.
        B.Prefab(Pickup("Coin", "Coin", true));
        B.Prefab(Pickup("TimeSlow", "TimeSlow", false));   // a solid pickup: the collision path also speeds the car up
        B.Prefab(Pickup("Boost", "Boost", true));
        // An 18-wide, 3-high, 1-deep trigger slab, wider than the 12-wide road, so it reaches both
        // lanes.
        var trigger = B.Box("EventTrigger", Vector3.zero, new Vector3(18, 3, 1), tag: "EventTrigger", trigger: true);
        AwayDestroy(trigger, false, 30);
        B.Prefab(trigger);
        // A separate parentless button prefab, so unlike the tile's TileButton it gets its own
        // self-destroy at 30.
        var eventButtonPrefab = EventButtonObject("EventButton", null, Vector3.zero);
        AwayDestroy(eventButtonPrefab, false, 30);
        B.Prefab(eventButtonPrefab);
        // The stand-alone zone prefabs self-destroy at 40; the zones built into RoadTunnel and
        // RoadBridge get none and go with their tile.
        B.Prefab(Zone("Tunnel", "TunnelZone", null, Vector3.zero, true));
        B.Prefab(Zone("Bridge", "BridgeZone", null, Vector3.zero, true));
        // Car moves at 20 and Truck at 15, both with direction -z; the spawner's pool holds them
        // in this order.
        var carA = B.Prefab(TrafficCar("Car", CarSize, 20));
        var carB = B.Prefab(TrafficCar("Truck", new Vector3(2, 2, 6), 15));

        // Tiles built with pooled true get useLeanPool set on their selfdestroyWhenCarIsAway.
        var roadPlain = B.Prefab(Road("RoadPlain", Vector3.zero, true));
        var roadCoins = Road("RoadCoins", Vector3.zero, true);
        // Three coins at x = 2, the right lane, at z = -10, 0 and 10; being parented, they get no
        // self-destroy of their own.
        for (int i = -1; i <= 1; i++) Pickup("RoadCoin", "Coin", true, roadCoins, new Vector3(2, 0, 10 * i));
        B.Prefab(roadCoins);
        var roadButton = Road("RoadButton", Vector3.zero, true);
        var random = roadButton.AddComponent<randomEnableEventTrigger>();
        // TileButton sits seven units left of the tile's centre and starts inactive;
        // randomEnableEventTrigger holds it with eventPropability 0.5.
        random.environmentButtonObject = EventButtonObject("TileButton", roadButton, new Vector3(-7, 0, 0));
        random.environmentButtonObject.SetActive(false);
        random.eventPropability = 0.5f;
        B.Prefab(roadButton);
        var roadTunnel = Road("RoadTunnel", Vector3.zero, true);
        Zone("Tunnel", "TunnelZone", roadTunnel, Vector3.zero, false);
        B.Prefab(roadTunnel);
        var roadBridge = Road("RoadBridge", Vector3.zero, true);
        Zone("Bridge", "BridgeZone", roadBridge, Vector3.zero, false);
        B.Prefab(roadBridge);

        txt.playerPosition = player.transform;
        // TransformXtoText gets the player's transform and a points scale factor of 0.1.
        txt.PointsScaleFaktor = 0.1f;

        spawner.playerPosition = player.transform;
        // Spawn points lie 150 ahead at x = -2, 2 and 6; the left and middle spawns get speed 10
        // on z and the right one 15.
        spawner.carPool = new[] { carA, carB };
        spawner.carSegmentSize = 40;
        spawner.preSpawnCarLeft = new Vector3(-2, 0, 150);
        spawner.preSpawnCarRight = new Vector3(2, 0, 150);
        spawner.preSpawnCarMiddle = new Vector3(6, 0, 150);
        spawner.spawnedCarSpeedLeft = new Vector3(0, 0, 10);
        spawner.spawnedCarSpeedRight = new Vector3(0, 0, 15);
        spawner.spawnedCarSpeedMiddle = new Vector3(0, 0, 10);

        segments.playerPosition = player.transform;
        // 40 matches both Road's tile length and the spawner's carSegmentSize.
        segments.segmentSize = 40;
        segments.preSpawnTile = 2;
        // The first set lists RoadPlain, RoadCoins, RoadPlain without loadAll; the second and the
        // benchmark set have loadAll true.
        segments.segmentPool = new[]
        {
            new levelSegmentSpawner.SegmentSet { segmentTiles = new[] { roadPlain, roadCoins, roadPlain } },
            new levelSegmentSpawner.SegmentSet { segmentTiles = new[] { roadButton, roadTunnel, roadBridge }, loadAll = true },
        };
        segments.BenchmarkSet = new levelSegmentSpawner.SegmentSet { segmentTiles = new[] { roadPlain, roadTunnel, roadCoins, roadBridge }, loadAll = true };
        segments.__BenchmarkMode = benchmark;

        difficulty.Points = txt;
        difficulty.carSpawn = spawner;
        // As the point thresholds rise from 50 to 600, carDistance falls from 35 to 20; the
        // manager gets the score script and the spawner.
        difficulty.difficulties = new[]
        {
            new DifficultyManager.difficulty { points = 50, carDistance = 35 },
            new DifficultyManager.difficulty { points = 150, carDistance = 30 },
            new DifficultyManager.difficulty { points = 300, carDistance = 25 },
            new DifficultyManager.difficulty { points = 600, carDistance = 20 },
        };

        // The start script begins with paused true; the Start button's first listener is its
        // startGame.
        press.paused = true;
        press.carSpawn = spawner;
        press.acrr = acrr;
        press.startFxGameobject = startFx;

        weather.RainObject = rain;
        weather.DirectionalLightObjects = new[] { sun };
        // Two day-without-rain entries, each with a light colour and a material offset of (0, 0)
        // or (0.5, 0); the other three light colours cover rain, night and both.
        weather.ColorSetting_DayNoRain = new[]
        {
            new WeatherManager.ColorSetting { LightColor_DayNoRain = B.Rgb(1, 0.96f, 0.84f), MaterialOffset = new Vector2(0, 0) },
            new WeatherManager.ColorSetting { LightColor_DayNoRain = B.Rgb(1, 0.85f, 0.7f), MaterialOffset = new Vector2(0.5f, 0) },
        };
        weather.LightColor_DayRain = B.Rgb(0.6f, 0.65f, 0.7f);
        weather.LightColor_NightNoRain = B.Rgb(0.2f, 0.25f, 0.45f);
        weather.LightColor_NightRain = B.Rgb(0.15f, 0.15f, 0.3f);
        weather.recomputeIfSettingsChanged = true;
        weather.lSS = segments;
        // This is the same instance Road gives every tile, so the weather manager and all road
        // tiles share one material object.
        weather.mat = roadMaterial; // the road tiles' shared material
        weather.__Benchmarking = benchmark;

        // screenShake gets only the game camera's transform, not the top camera's.
        shake.camTransform = gameCam.transform;
        bomb.explosionPrefab = explosion.transform;
        // leanSpawner gets two of the five tile prefabs, RoadPlain and RoadTunnel.
        prewarm.LeanSpawnObjects = new[] { roadPlain, roadTunnel };

        // ---------- challenges ----------
        timer.sliderColorNormal = B.Rgb(1, 1, 1);
        timer.sliderColorFinished = B.Rgb(0.2f, 0.9f, 0.2f);

        // ---------- canvases ----------
        var hud = B.Canvas("HudCanvas", false);
        var menu = B.Canvas("MenuCanvas", true);
        var menuAnim = menu.gameObject.AddComponent<Animator>();
        var first = B.Canvas("FirstStartCanvas", false);
        var pause = B.Canvas("PauseCanvas", false);
        var over = B.Canvas("GameOverCanvas", false);
        var settings = B.Canvas("SettingsCanvas", false);
        var garage = B.Canvas("GarageCanvas", false);
        var housesCanvas = B.Canvas("HousesCanvas", false);

        // HUD
        txt.textDisplay = B.Text("Score", hud, "0");
        txt.comboTextDisplay = B.Text("Combo", hud, "1");
        var comboPanel = B.Panel("ComboPanel", hud);
        // The combo panel's Animator and its child ComboTime slider both go to TransformXtoText.
        txt.comboTimeAnimator = comboPanel.AddComponent<Animator>();
        txt.comboTimeSlider = B.Slider("ComboTime", comboPanel.transform);
        var comboTexts = B.Panel("ComboTexts", hud).AddComponent<CrateCombatText>();
        comboTexts.CBTprefab = combatText;
        txt.cct = comboTexts;
        coins.coinAllDisplay = B.Text("Coins", hud, "0");
        coins.coinSessionDisplay = B.Text("SessionCoins", hud, "0");
        var coinIcon = B.Image("CoinIcon", hud);
        // coinEffects gets the FlyCoin transform, the coin icon's RectTransform as target and
        // timeToSelfMove 0.2; CoinCounter holds it as cE.
        var fly = hud.gameObject.AddComponent<coinEffects>();
        fly.coinPrefab = flyCoin.transform;
        fly.coinTarget = coinIcon.GetComponent<RectTransform>();
        fly.timeToSelfMove = 0.2f;
        coins.cE = fly;
        // The fuel slider starts full at 1.
        fuel.fuelSlider = B.Slider("Fuel", hud, 1);
        puts.timeLeftDisplay = B.Text("TimeSlowLeft", hud);
        timer.challengePercentage_Slider = B.Slider("ChallengeProgress", hud);
        // The fill image is a child of the challenge slider; ChallengeTimer holds both, together
        // with the two slider colours set above.
        timer.sliderImage = B.Image("ChallengeFill", timer.challengePercentage_Slider);
        var challengeAnim = timer.challengePercentage_Slider.gameObject.AddComponent<Animator>();
        // Pause calls PowerUpTimeSlow.doPauseToggle, which also holds the button's Image and the
        // pause and play sprites.
        var pauseButton = B.Button("Pause", hud, puts.doPauseToggle);
        puts.PauseButtonImage = pauseButton.GetComponent<Image>();
        puts.PauseSprite = new Sprite { name = "pause" };
        puts.PlaySprite = new Sprite { name = "play" };

        // Pause
        puts.PauseTextCanvas = pause;
        B.Text("PausedLabel", pause, "PAUSED");
        puts.PauseTimeLeft = B.Text("PauseCountdown", pause);

        // Game over
        var achievements = over.gameObject.AddComponent<test_for_achivement>();
        // Achievement, score transmitter and leaderboard scripts share the game-over canvas; the
        // transmitter reads from the score script, the segment spawner and the challenge timer.
        var transmit = over.gameObject.AddComponent<autoTransmitScoresAV>();
        achievements.GL = over.gameObject.AddComponent<GoogleLeaderboard>();
        achievements.aTSAV = transmit;
        transmit.TXT = txt;
        transmit.lSS = segments;
        transmit.cT = timer;
        oca.gameOverCanvas = over;
        B.Text("GameOverLabel", over, "GAME OVER");
        // Restart calls restartScript.setRestart; Reset has no listener and only carries a
        // LevelReset component.
        B.Button("Restart", over, restart.setRestart);
        B.Button("Reset", over).gameObject.AddComponent<LevelReset>();

        // First start
        B.Text("Welcome", first, "Welcome! Tap to switch lanes.");
        // Continue hides FirstStartCanvas and shows the menu; firstStartCanvasSetter holds the
        // opposite pair, menu off and first-start on.
        B.Button("Continue", first, () => first.enabled = false, () => menu.enabled = true);
        firstStart.canvasToDeactivate = new[] { menu };
        firstStart.canvasToActivate = first;

        // Menu
        var others = new[] { first, settings, garage, housesCanvas };
        // The five listeners run in order: startGame, hide the menu, show the HUD, hide the
        // first-start, settings, garage and houses canvases, then set the menu Animator's
        // startgame trigger.
        B.Button("Start", menu, press.startGame, () => menu.enabled = false, () => hud.enabled = true,
            () => { foreach (var c in others) c.enabled = false; }, () => menuAnim.SetTrigger("startgame"));
        coins.coinAllDisplay2 = B.Text("MenuCoins", menu, "0");
        // Each Open button shows its canvas and hides the menu; each Close button further down
        // does the reverse.
        B.Button("OpenGarage", menu, () => garage.enabled = true, () => menu.enabled = false);
        B.Button("OpenHouses", menu, () => housesCanvas.enabled = true, () => menu.enabled = false);
        B.Button("OpenSettings", menu, () => settings.enabled = true, () => menu.enabled = false);
        // OpenCarSelect loads the CarSelect scene through its own GUILoadScene.
        SceneButton("OpenCarSelect", menu, "CarSelect");

        // Settings
        var s = settings.gameObject;
        var language = s.AddComponent<LanguageManager>();
        // The Language button calls UI_next_language on this manager, which also holds the
        // LeanLocalization on the settings object.
        language.languages = new[] { "English", "German", "French", "Spanish" };
        language.leanLocalization = s.AddComponent<LeanLocalization>();
        B.Button("Language", settings, language.UI_next_language);
        // resolutionManager before ImmersiveOption: its Start applies a saved size as fullscreen, the fullscreen setting comes after.
        var resolution = s.AddComponent<resolutionManager>();
        // Three fixed sizes, plus three named factors of the initial resolution: 0.75, 0.5 and
        // 0.35.
        resolution.fixedResolutions = new[] { new Vector2(1920, 1080), new Vector2(1280, 720), new Vector2(960, 540) };
        resolution.uniResolutions = new[]
        {
            new resolutionManager.uniResolution { displayedText = "HIGH", factorFromInitialResolution = 0.75f },
            new resolutionManager.uniResolution { displayedText = "MEDIUM", factorFromInitialResolution = 0.5f },
            new resolutionManager.uniResolution { displayedText = "LOW", factorFromInitialResolution = 0.35f },
        };
        B.Button("ResolutionUp", settings, resolution.nextHigherResolution);
        B.Button("ResolutionDown", settings, resolution.nextLowerResolution);
        resolution.resolutionText = B.Text("Resolution", settings);
        resolution.uniResolutionText = B.Text("ResolutionName", settings);
        var immersive = s.AddComponent<ImmersiveOption>();
        // Each settings toggle drops its bool and calls its manager's change method; the manager
        // also holds the toggle itself.
        immersive.ImmersiveToggle = B.Toggle("Fullscreen", settings, _ => immersive.changeImmersive());
        var shadowToggle = s.AddComponent<ShadowManagerToggling>();
        shadowToggle.mylight = sun;
        shadowToggle.Shadow_toggle = B.Toggle("Shadows", settings, _ => shadowToggle.changeShadow());
        var shadowQuality = s.AddComponent<shadowsManager>();
        // Two quality entries, LOW and HIGH, each pairing a shadow light with its label; the
        // ShadowQuality button calls changeShadowSetting.
        shadowQuality.DirectionalLightObject = new[]
        {
            new shadowsManager.LightObject { light = shadowLow, QualityText = "LOW" },
            new shadowsManager.LightObject { light = shadowHigh, QualityText = "HIGH" },
        };
        var shadowButton = B.Button("ShadowQuality", settings, shadowQuality.changeShadowSetting);
        // The ShadowButton text is a child of the ShadowQuality button.
        shadowQuality.ShadowButtonText = B.Text("ShadowButton", shadowButton, "SHADOWS");
        weather.Weather_toggle = B.Toggle("Weather", settings, _ => weather.changeWeatherSetting());
        var traffic = s.AddComponent<TrafficDirectionOption>();
        traffic.cS = spawner;
        traffic.trafficDirectionToggle = B.Toggle("TrafficLeft", settings, _ => traffic.changeTrafficDirection());
        var cams = s.AddComponent<switchCamera>();
        // switchCamera gets the game camera first, then the top camera; the Camera button calls
        // nextCamera.
        cams.cams = new[] { gameCam, topCam };
        B.Button("Camera", settings, cams.nextCamera);
        var mail = s.AddComponent<Email>();
        B.Button("Email", settings, mail.SendEmail);
        B.Button("CloseSettings", settings, () => settings.enabled = false, () => menu.enabled = true);

        // Garage
        var stage = B.Obj("GarageStage", null, new Vector3(60, 0, 0));
        var shown = B.Obj("GarageCar", stage);
        B.Mesh(shown);
        var cbm = garage.gameObject.AddComponent<carBodyManager>();
        // A second CoinCounter on the garage canvas, with canCollect false; the garage and the
        // houses both use it next to the player's counter.
        var garageCoins = garage.gameObject.AddComponent<CoinCounter>();
        garageCoins.canCollect = false;
        garageCoins.coinAllDisplay = B.Text("GarageCoins", garage, "0");
        cbm.originalSkyCar = shown;
        cbm.skyCarPool = new[]
        {
            Group("Street", 0, GarageCar("Roadster", 40, 70, 0.1f, B.Rgb(0.9f, 0.2f, 0.2f)),
                               GarageCar("Muscle", 45, 80, 0.12f, B.Rgb(0.2f, 0.5f, 0.9f)),
                               GarageCar("Van", 42, 90, 0.14f, B.Rgb(0.9f, 0.9f, 0.2f))),
            Group("Sport", 100, GarageCar("Racer", 55, 95, 0.15f, B.Rgb(0.2f, 0.9f, 0.4f)),
                               GarageCar("Rocket", 60, 110, 0.2f, B.Rgb(0.8f, 0.3f, 0.9f))),
        };
        cbm.GroupAnimator = garage.gameObject.AddComponent<Animator>();
        cbm.cc = coins;
        cbm.cc_buyScreen = garageCoins;
        cbm.carGameControllerScript = cgc;
        cbm.carControllerScript = car;
        cbm.powerUpBoostScript = pub;
        cbm.TXT = txt;
        cbm._WheelEffects = new[] { wheels };
        cbm.alterTextureIfLocked = true;
        cbm.lockedMaterial = new Material { name = "locked" };
        B.Button("GarageLeft", garage, cbm.leftCar);
        B.Button("GarageRight", garage, cbm.rightCar);
        var buyInfo = B.Panel("BuyInfo", garage);
        cbm.buyButton = B.Button("BuyCoins", garage, cbm.buyCarWithCoin);
        cbm.videoBuyButton = B.Button("BuyVideo", garage, cbm.buyCarWithAdd);
        // The cost label gets cbm.carCost once, as text, when the scene is built.
        B.Text("CarCost", buyInfo.transform, cbm.carCost.ToString());
        cbm.deactivateIfGroupIsLocked = buyInfo;
        var lockedInfo = B.Panel("LockedInfo", garage);
        B.Text("LockedHint", lockedInfo.transform, "Reach the score to unlock this group");
        cbm.activateIfGroupIsLocked = lockedInfo;
        cbm.deactivateWhenCarIsAvailable = new[] { B.Image("LockIcon", garage).gameObject };
        cbm.CarNameTextfield = B.Text("CarName", garage);
        cbm.CarTopSpeedTextfield = B.Text("TopSpeed", garage);
        cbm.CarTopBoostTextfield = B.Text("TopBoost", garage);
        cbm.PointsMultiplierTextField = B.Text("PointsMultiplier", garage);
        cbm.UnlockScoreTextField = B.Text("UnlockScore", garage);
        var colors = garage.gameObject.AddComponent<canvasImageColorManager>();
        colors.images = new[] { B.Image("GarageHeader", garage), B.Image("GarageFrame", garage) };
        cbm.canvasImageColor = colors;
        // CloseGarage first calls revertToLastValidVehicle, then hides the garage and shows the
        // menu.
        B.Button("CloseGarage", garage, cbm.revertToLastValidVehicle, () => garage.enabled = false, () => menu.enabled = true);

        // Houses
        var hm = housesCanvas.gameObject.AddComponent<HouseManager>();
        // House 0 is free and gives no bonus; the others cost 30, 80 and 200 for bonuses of 25, 60
        // and 150.
        hm.houses = new[]
        {
            new HouseManager.house { houseObject = houses[0], price = 0, pointsBonus = 0 },
            new HouseManager.house { houseObject = houses[1], price = 30, pointsBonus = 25 },
            new HouseManager.house { houseObject = houses[2], price = 80, pointsBonus = 60 },
            new HouseManager.house { houseObject = houses[3], price = 200, pointsBonus = 150 },
        };
        hm.txtt = txt;
        hm.cc1 = coins;
        // HouseManager holds both coin counters, the player's and the garage's.
        hm.cc2 = garageCoins;
        hm.buy_Button = B.Button("BuyHouse", housesCanvas, hm.tryToNextHouse);
        hm.costText_Display = B.Text("HouseCost", housesCanvas);
        B.Button("CloseHouses", housesCanvas, () => housesCanvas.enabled = false, () => menu.enabled = true);

        // Restart: what the Start button does, set again after the reload.
        restart.uiPressButtonToStart = press;
        // This is the menu Animator that the Start button triggers with startgame.
        restart.StartAnimator = new[] { menuAnim };
        restart.cbm = cbm;
        restart.TimeToStart = 0; // the new scene starts paused (timeScale 0): a positive wait would never end
        // After a restart the menu, first-start, game-over and pause canvases go off and the HUD
        // goes on, the menu and HUD end state that Start's listeners reach.
        restart.canvasConfiguration = new[]
        {
            new restartScript.CanvasActivation { canvas = menu, enabled = false },
            new restartScript.CanvasActivation { canvas = first, enabled = false },
            new restartScript.CanvasActivation { canvas = over, enabled = false },
            new restartScript.CanvasActivation { canvas = pause, enabled = false },
            new restartScript.CanvasActivation { canvas = hud, enabled = true },
        };

        // ---------- the player's remaining references ----------
        puts.cT = timer;
        // The player's power-ups, fuel, in-air lane and the bomb all share the single
        // ChallengeTimer.
        puts.PUB = pub;
        pub.cT = timer;
        air.cT = timer;
        fuel.cT = timer;
        bomb.cT = timer;
        push.explosionPrefab = explosion.transform;

        // ---------- one of each challenge, each with its own key ----------
        var ch = challenges;
        // Each challenge gets the key ch_ plus its short key, a goal, a coin reward, a hidden HUD
        // label and the shared challenge Animator; every one also gets the player's CoinCounter.
        Challenge<Challenge_boostCrash>(ch, "boostcrash", 1, 50, "Crash into a car while boosting", hud, challengeAnim).cc = coins;
        Challenge<Challenge_countBomb>(ch, "bomb", 2, 50, "Set off 2 bombs", hud, challengeAnim).cc = coins;
        Challenge<Challenge_countBoost>(ch, "boost", 2, 50, "Collect 2 boosts", hud, challengeAnim).cc = coins;
        Challenge<Challenge_countJumps>(ch, "jumps", 3, 50, "Jump 3 times", hud, challengeAnim).cc = coins;
        Challenge<Challenge_countTimeslow>(ch, "timeslow", 2, 50, "Slow time twice", hud, challengeAnim).cc = coins;
        var multiplier = Challenge<Challenge_multiplier>(ch, "multiplier", 7, 50, "Reach a combo of 7", hud, challengeAnim);
        multiplier.cc = coins;
        Challenge<Challenge_nuFuel>(ch, "nofuel", 1, 30, "Run out of fuel", hud, challengeAnim).cc = coins;
        var rounds = Challenge<Challenge_Rounds>(ch, "rounds", 3, 40, "Play 3 rounds", hud, challengeAnim);
        rounds.cc = coins;
        var lanes = Challenge<Challenge_switchLane>(ch, "lanes", 20, 30, "Switch lanes 20 times", hud, challengeAnim);
        lanes.cc = coins;
        var coinChallenge = Challenge<challenge_CoinCollector>(ch, "coins", 10, 50, "Collect 10 coins", hud, challengeAnim);
        coinChallenge.cc = coins;
        var distance = Challenge<challenge_DriveDistance>(ch, "distance", 200, 40, "Score 200 points", hud, challengeAnim);
        distance.cc = coins;
        Challenge<challenge_Powerups>(ch, "powerups", 1, 100, "Get a bomb, a boost and a time slow", hud, challengeAnim).cc = coins;
        Challenge<challenge_benchmark>(ch, "benchmark", 1, 100, "Finish a benchmark run", hud, challengeAnim).cc = coins;
        Challenge<challenge_buttonpress>(ch, "buttons", 3, 50, "Press 3 buttons", hud, challengeAnim).cc = coins;
        // Four challenges are also handed to player-side scripts: lanes to carGameController,
        // coins to CoinCounter, distance and multiplier to TransformXtoText, and rounds to the
        // achievement script.
        cgc.c_sl = lanes;
        coins.c_cc = coinChallenge;
        txt.c_DD = distance;
        txt.c_m = multiplier;
        achievements.c_r = rounds;
    }

    // ---------- shapes ----------

    static Camera Cam(string name, GameObject rig, Vector3 local, float pitch, float size, bool enabled)
    {
        // Each camera is a rig child at the given local offset, pitched by the angle, with far
        // plane 400 and a clickRaycaster holding it.
        var go = B.Obj(name, rig, local);
        go.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        cam.farClipPlane = 400;
        cam.enabled = enabled;
        go.AddComponent<clickRaycaster>().my_camera = cam;
        return cam;
    }

    /// <summary>A button with GUILoadScene opening the scene.</summary>
    static void SceneButton(string name, Canvas parent, string scene)
    {
        // With no actions given, B.Button leaves onClick empty; the load listener is added after
        // LevelToLoad is set.
        var button = B.Button(name, parent);
        var load = button.gameObject.AddComponent<GUILoadScene>();
        load.LevelToLoad = scene;
        button.onClick.AddListener(load.compute_levelload);
    }

    static selfdestroyWhenCarIsAway AwayDestroy(GameObject go, bool pooled, float distance)
    {
        // Distances used in this file: 30 for pickups, traffic and loose prefabs, 40 for
        // stand-alone zones, 60 for road tiles.
        var sd = go.AddComponent<selfdestroyWhenCarIsAway>();
        sd.useLeanPool = pooled;
        sd.distanceToSelfdestroy = distance;
        return sd;
    }

    /// <summary>A 40-long road tile: a ground box just below y = 0 and two road lights (tag Light).</summary>
    static GameObject Road(string name, Vector3 pos, bool pooled)
    {
        // A 12 × 0.5 × 40 trigger; the center at y = -0.3 makes the box span from -0.55 to -0.05,
        // just under the surface.
        var road = B.Box(name, pos, new Vector3(12, 0.5f, 40), trigger: true);
        road.GetComponent<BoxCollider>().center = new Vector3(0, -0.3f, 0);
        road.GetComponent<MeshRenderer>().sharedMaterial = roadMaterial;
        AwayDestroy(road, pooled, 60);
        // side takes -1 and 1: lamps at (-8, 0, -10) and (8, 0, 10), tagged Light, with their
        // Light components disabled.
        for (int side = -1; side <= 1; side += 2)
            B.Obj("Lamp", road, new Vector3(8 * side, 0, 10 * side), "Light").AddComponent<Light>().enabled = false;
        return road;
    }

    static GameObject Pickup(string name, string tag, bool trigger, GameObject parent = null, Vector3 pos = default)
    {
        // A 1.2 cube; a parented pickup rides its tile and gets no self-destroy of its own.
        var p = B.Box(name, pos, new Vector3(1.2f, 1.2f, 1.2f), parent, tag, trigger);
        if (parent == null) AwayDestroy(p, false, 30);
        return p;
    }

    static GameObject Zone(string name, string tag, GameObject parent, Vector3 pos, bool selfDestroy)
    {
        // A 12 × 6 × 30 trigger: as wide as a road tile and 30 of its 40 long.
        var z = B.Box(name, pos, new Vector3(12, 6, 30), parent, tag, true);
        if (selfDestroy) AwayDestroy(z, false, 40);
        return z;
    }

    /// <summary>A road-side button (tag EventButton): tapped or reached by an EventTrigger it sets off its action.</summary>
    static GameObject EventButtonObject(string name, GameObject parent, Vector3 pos)
    {
        // A 1.5 × 2 × 1.5 trigger with its own Animator; it gets the statics actionBomb and
        // challengeTimer, which are still null if Build has not set them.
        var go = B.Box(name, pos, new Vector3(1.5f, 2, 1.5f), parent, "EventButton", true);
        var eb = go.AddComponent<eventButton>();
        eb.anim = go.AddComponent<Animator>();
        eb._actionBombScript = actionBomb;
        eb.cT = challengeTimer;
        return go;
    }

    /// <summary>
    /// Set by Build and read by EventButtonObject and Road; being static, they keep the last
    /// Build's objects.
    /// </summary>
    static ActionBomb actionBomb;
    static ChallengeTimer challengeTimer;
    static Material roadMaterial;

    static GameObject TrafficCar(string name, Vector3 size, float speed)
    {
        // Tagged Obstacle, with a body that has gravity on.
        var c = B.Box(name, Vector3.zero, size, tag: "Obstacle");
        B.Body(c, true, false);
        var move = c.AddComponent<moveScriptXYZ>();
        // A positive speed on z with direction -1 on z.
        move.speed = new Vector3(0, 0, speed);
        move.direction = new Vector3(0, 0, -1);
        c.AddComponent<CollisionKi>();
        var honk = c.AddComponent<honkToPlayer>();
        honk.honkObject = B.Obj("Honk", c, new Vector3(0, 2, 0));
        honk.honkObject.SetActive(false);
        c.AddComponent<DistancePointsMultiplier>();
        AwayDestroy(c, false, 30); // destroyed once passed: its honk and close-pass multiplier fire once per object, so a reused copy would not
        // The Wreck child is half the car's height, with its collider disabled; dismount_traffic
        // gets the car's collider for deactivation and the wreck's for activation.
        var wreck = B.Box("Wreck", Vector3.zero, new Vector3(size.x, size.y / 2, size.z), c);
        wreck.GetComponent<BoxCollider>().enabled = false;
        var dismount = c.AddComponent<dismount_traffic>();
        dismount.deactivationBoxCollider = new[] { c.GetComponent<BoxCollider>() };
        dismount.activationBoxCollider = new[] { wreck.GetComponent<BoxCollider>() };
        return c;
    }

    static GameObject GarageCar(string name, float speed, float boost, float points, Color color)
    {
        // A collider-less display model: a renderer, a pose facing (-1, 0, -1), an upper-case name
        // and menu colour, and CarConfig's max speed, boost speed and points divider.
        var go = B.Obj(name);
        B.Mesh(go);
        var t = go.AddComponent<TransformPreDefine>();
        t.Position = Vector3.zero;
        t.LookRotation = new Vector3(-1, 0, -1);
        t.Scale = Vector3.one;
        var pdn = go.AddComponent<PrefabDisplayedName>();
        pdn.displayedName = name.ToUpperInvariant();
        pdn.carColorForMenue = color;
        var cfg = go.AddComponent<CarConfig>();
        cfg.maxSpeed = speed;
        cfg.maxBoostSpeed = boost;
        cfg.pointsDivider = points;
        return B.Prefab(go);
    }

    static carBodyManager.CarPools Group(string name, int unlockScore, params GameObject[] cars)
    {
        // Each car is wrapped in a CarGameObject, keeping the argument order.
        var pool = Array.ConvertAll(cars, c => new carBodyManager.CarGameObject { car = c });
        // Every group reads its unlock from the highscore key with the given minimum.
        return new carBodyManager.CarPools { poolName = name, key = "highscore", minKeyValue = unlockScore, pool = pool };
    }

    static T Challenge<T>(GameObject holder, string key, float number, int reward, string text, Canvas hud, Animator anim)
        where T : challengeImplementation, new()
    {
        var c = holder.AddComponent<T>();
        // The label starts disabled on the HUD; with key lanes, the state's key becomes ch_lanes
        // and numberToReach 20.
        var label = B.Text("Challenge_" + key, hud, text);
        label.enabled = false;
        c._cState = new challengeImplementation.challengeState
        {
            challengeKey = "ch_" + key,
            numberToReach = number,
            rewardValue = reward,
            Anim = new challengeImplementation.challengeAnimator { challengesAnimator = anim },
            Sounds = new challengeImplementation.challengeSounds(),
            challengeCanvasText = label,
        };
        return c;
    }
}
